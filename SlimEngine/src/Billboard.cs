/*
 * Draws a scene object whose world transformation is rebuilt on every Render from its position,
 * scaling, rotation and alignment mode, and then tints it with a colour sent to the coloring
 * shader. The constructor requires that shader and makes it the object's effect. Render computes
 * the transformation, sets the colour parameter, and only then hands over to the base SceneObject
 * render.
 */
using System;
using System.Linq;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace SlimEngine
{
    public class Billboard:SceneObject
    {
        public BillboardAlignment Alignment
        {
            get;
            set;
        }

        public Vector3 Position;
        public Matrix Rotation;
        public Matrix Scaling;

        /// <summary>
        /// Gets the bounding box of the billboard.
        /// </summary>
        public BoundingBox BoundingBox
        {
            get;
            private set;
        }

        EffectShader coloringShader;
        ShaderParameter<Color4> ColorParameter;

        private Color color;
        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
            }
        }

        public void SetColor(int r, int g, int b)
        {
            // Each channel is clamped to 0..255 because Color.FromArgb rejects values outside that
            // range; for example, 300 becomes 255 and -5 becomes 0, with alpha 255.
            r = Math.Max(0, Math.Min(255, r));
            g = Math.Max(0, Math.Min(255, g));
            b = Math.Max(0, Math.Min(255, b));

            Color = Color.FromArgb(r,g,b);
        }

        public void SetGrayColor(float amount)
        {
            if (amount > 1)
                amount = 1;
            else if (amount < 0)
                amount = 0;

            // amount is clamped to 0..1, scaled and truncated, so 0.5 gives 127 in every channel.
            Color = Color.FromArgb(255, (int)(amount * 255), (int)(amount * 255), (int)(amount * 255));
        }

        internal Billboard(IRenderable child, ComplexMaterial material, Color color, EffectShader coloringShader, ShaderParameter<Color4> colorParameter, BoundingBox boundingBox)
            : base(child, material)
        {
            // New billboards turn about their Y axis toward the camera, with identity scaling and
            // rotation.
            this.Alignment = BillboardAlignment.YAxisAligned;
            this.Scaling = this.Rotation = Matrix.Identity;

            if (coloringShader == null)
            {
                throw new Exception("Billboard received no Shader.");
            }
            this.coloringShader = coloringShader;

            this.Effect = coloringShader;

            this.ColorParameter = colorParameter;

            this.Color = color;

            this.BoundingBox = boundingBox;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: value fields such as Position are copied, while
        /// the shader and colour parameter references are shared with the original.
        /// </summary>
        public Billboard Clone()
        {
            return (Billboard)this.MemberwiseClone();
        }

        public override void Render(Renderer renderer)
        {
            switch(Alignment)
            {
                case BillboardAlignment.YAxisAligned:

                    Matrix rot = Matrix.Identity;
                    // The billboard's up axis is world Y turned by Rotation, and diff runs from
                    // the camera to the billboard. Their cross product gives the right axis, so
                    // the object keeps its up axis while turning to face the camera.
                    Vector3 up = new Vector3(0, 1, 0);
                    Vector3.TransformCoordinate(ref up, ref Rotation, out up);

                    Vector3 diff = this.Position - renderer.CurrentCamera.Position;
                    Vector3 crossYn = Vector3.Cross(up, diff);

                    diff.Normalize();
                    up.Normalize();
                    crossYn.Normalize();

                    // The three normalized axes become the rows of the rotation: right, up and
                    // forward.
                    MyMath.Rotation(ref crossYn, ref up, ref diff, out rot);

                    // In row-vector order the object is scaled first, then oriented, then moved to
                    // Position.
                    Matrix yT = this.Scaling * rot * Matrix.Translation(this.Position);
                    this.SetTransformation(yT);
                    break;
                case BillboardAlignment.CameraAligned:

                    Matrix invQ;
                    Matrix camView = renderer.CurrentCamera.GetView();
                    MyMath.GetRotationComponent(ref camView, out camView);
                    // The view's rotation part is orthonormal, so its transpose is its inverse;
                    // applying it undoes the camera's turn and leaves the billboard parallel to
                    // the view plane.
                    Matrix.Transpose(ref camView, out invQ);

                    invQ = this.Scaling * invQ * Matrix.Translation(this.Position);
                    this.SetTransformation(invQ);
                    break;
                case BillboardAlignment.None:
                    // Without alignment, the stored Rotation is used as it is.
                    this.SetTransformation(Scaling * Rotation * Matrix.Translation(this.Position));
                    break;
                default:
                    throw new NotImplementedException("Billboard alignment " + Alignment + " is not implemented.");
            }

            // The colour is set just before the base render, so the shader draws with this
            // billboard's current colour.
            ColorParameter.Set((Color4)this.Color);
            base.Render(renderer);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
