/*
 * Holds a camera's eye position, look-at target and world up vector, and turns them into
 * left-handed Direct3D view and perspective projection matrices. The projection uses a vertical
 * field of view, the viewport aspect ratio, a near clip of 2 and a far clip that defaults to
 * 10000.
 */
using System;
using System.Linq;

using SlimDX;
using SlimDX.Direct3D9;
namespace SlimEngine
{
    public class Camera
    {
        public Vector3 position = new Vector3(0, 0, 0);
        public Vector3 Position
        {
            get { return position; }
            private set { position = value; }
        }

        public Vector3 Direction
        {
            get 
            {
                // Points from the target back toward the camera, the reverse of ForwardVector, and
                // unlike ForwardVector it is normalized.
                Vector3 dir = Position - target;
                dir.Normalize();
                return dir;
            }
        }

        Vector3 target = new Vector3(0, 0, 0);
        public Vector3 LookAtTarget
        {
            get
            {
                return target;
            }
        }

        public Vector3 WorldUpVector = new Vector3(0, 1, 0);

        /// <summary>
        /// Defines the distance where the camera ceases rendering things. This creates the effect that things disappear in the distance.
        /// </summary>
        public float farClip = 10000;

        /// <summary>
        /// 27 degrees, converted to radians.
        /// </summary>
        public static float DefaultVerticalFOV = MyMath.DegreeToRad(27);
        internal Camera(Vector3 position, Vector3 lookAtTarget)
        {
            SetParameters(position, lookAtTarget);
        }

        /// <summary>
        /// Set resting position of camera
        /// </summary>
        /// <param name="position"></param>
        public void SetParameters(Vector3 position, Vector3 lookTarget)
        {
            this.Position = position;
            this.target = lookTarget;
        }

        public Matrix GetView()
        {
            return Matrix.LookAtLH(Position, target, this.WorldUpVector);
        }

        public Matrix GetProjection(int viewportWidth, int viewportHeight)
        {
            // A zero height would make the aspect ratio divide by zero, so identity is returned
            // instead.
            if (viewportHeight == 0)
                return Matrix.Identity;
            return Matrix.PerspectiveFovLH(fov, (float)viewportWidth/(float)viewportHeight, nearClip, farClip);
        }

        public Vector3 ForwardVector
        {
            get
            {
                return this.LookAtTarget - this.Position;
            }
        }

        float nearClip = 2;
        float fov = DefaultVerticalFOV;
        public float VerticalFov
        {
            get { return fov; }
            set { fov = value; }
        }

        internal Matrix GetViewProjection(int screenWidth, int screenHeight)
        {
            // View times projection, the order that Direct3D's row vectors require.
            return this.GetView() * GetProjection(screenWidth, screenHeight);
        }

        public void EnsureFOV(float minXFov, float minYFov, float screenWidth, float screenHeight)
        {
            // Picks a vertical angle that meets both the vertical minimum and the horizontal
            // minimum scaled by height/width. With minX 1.0, minY 0.5 and 800x600, 1.0*0.75 = 0.75
            // exceeds 0.5, so VerticalFov becomes 0.75.
            VerticalFov = Math.Max(minYFov, minXFov * (screenHeight / screenWidth));
        }
    }
}
