/*
 * Holds a direction and a distance as two angles in radians plus a radius. Each read of Vector
 * converts them to a Cartesian Vector3 through MyMath.PolarToCartesian, so changing a field
 * changes the next result.
 */
using SlimDX;

namespace SlimEngine
{
    public struct PolarCoordinates
    {
        public float HorizontalAngle;
        public float VerticalAngle;
        public float Radius;


        public PolarCoordinates(float horizontalAngleInRad, float verticalAngleInRad, float radius)
        {
            this.HorizontalAngle = horizontalAngleInRad;
            this.VerticalAngle = verticalAngleInRad;
            this.Radius = radius;
        }

        public Vector3 Vector
        {
            get
            {
                Vector3 pos;
                MyMath.PolarToCartesian(HorizontalAngle, VerticalAngle, Radius, out pos);
                return pos;
            }
        }

    }
}
