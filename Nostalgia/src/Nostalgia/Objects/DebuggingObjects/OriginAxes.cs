using OpenTK;
using Nostalgia.Drawing;

namespace Nostalgia.Objects.DebuggingObjects
{
    /// <summary>
    /// Debug object showing an object's axes: X red, Y green and Z blue, each of the given length
    /// from the object's origin.
    /// </summary>
    public class OriginAxes
    {
        private Line[] axes;

        public OriginAxes(float length)
        {
            Vector4 origin = new Vector4(0, 0, 0, 1);
            axes = new Line[]
            {
                new Line(origin, new Vector4(length, 0, 0, 1)) { Color = new Vector4(1, 0, 0, 1) },
                new Line(origin, new Vector4(0, length, 0, 1)) { Color = new Vector4(0, 1, 0, 1) },
                new Line(origin, new Vector4(0, 0, length, 1)) { Color = new Vector4(0, 0, 1, 1) }
            };
        }

        public void Draw(ref Matrix4 modelViewProjectionMatrix)
        {
            foreach (Line axis in axes)
            {
                axis.Draw(ref modelViewProjectionMatrix);
            }
        }
    }
}
