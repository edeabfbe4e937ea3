/*
 * Wraps the device and caches the world, view and projection matrices, the material and the
 * point-sprite state, so setters skip device calls when nothing changed. Setting the camera pushes
 * its view and projection through those setters. Begin opens a scene and reapplies the camera.
 * EndWithoutPresent closes the scene, and End also presents it. The Reset…Hack methods clear the
 * material cache and the device's own checks, so the next value set reaches the device again.
 */
using System;
using System.Drawing;
using SlimDX;
using System.Windows.Forms;
using SlimDX.Direct3D9;

namespace SlimEngine {
    public class Renderer : IDisposable {
        public MyDevice Device => device;

        /// <summary>
        /// The current active camera.
        /// </summary>
        public Camera CurrentCamera {
            get { return currentCamera; }
            set {
                currentCamera = value;
                ApplyCamera();
            }
        }
        private readonly MyDevice device;
        public BackBuffer BackBuffer => device.BackBuffer;
        public Control Control { get; private set; }
        public bool AutoDepthStencilEnabled => device.PresentParameters.EnableAutoDepthStencil;
        private Camera currentCamera;

        // device state
        PointSpriteState currentPointSpriteState = PointSpriteState.None;
        AlphaBlendState currentAlphaState = AlphaBlendState.None;

        SlimDX.Matrix view = SlimDX.Matrix.Identity;
        SlimDX.Matrix projection = SlimDX.Matrix.Identity;
        SlimDX.Matrix world = SlimDX.Matrix.Identity;
        ComplexMaterial material = ComplexMaterial.Null;

        /// <summary>
        /// Initializes rendering.
        /// </summary>
        public Renderer(MyDevice device, Control control, Camera camera) {
            if (device == null) throw new ArgumentNullException("Renderer with null device");
            this.Control = control;
            this.device = device;
            // Going through the property runs ApplyCamera, which reads device.Viewport, so the
            // device field must be assigned first. A null camera fails at this point.
            this.CurrentCamera = camera;
        }

        /// <summary>
        /// Applies current camera.
        /// </summary>
        public void ApplyCamera() {
            // The projection is built from the viewport's width and height. Both matrices go
            // through their property setters, so a matrix equal to the cached one is not sent
            // again.
            this.View = CurrentCamera.GetView();
            this.Projection = CurrentCamera.GetProjection(device.Viewport.Width, device.Viewport.Height);
        }

        public void SetState(LightingState state) {
            device.SetRenderState(RenderState.Lighting, state.Enabled);
            device.SetRenderState(RenderState.Ambient, new Color4(state.AmbientColor).ToArgb());
            device.SetRenderState(RenderState.SpecularEnable, state.SpecularEnable);
            if (state.Enabled) {
                throw new NotImplementedException();
            }
        }

        public void SetState(PointSpriteState state) {
            // A state equal to the cached one returns without any device call.
            if (currentPointSpriteState.Equals(state)) {
                currentPointSpriteState = state;
                return;
            }
            // The enable flag is sent only when it differs from the cached state.
            if (currentPointSpriteState.Enabled != state.Enabled) {
                device.SetRenderState(RenderState.PointSpriteEnable, state.Enabled);
            }
            // Sizes and the scale flag are sent only while sprites are enabled. For example, going
            // from None to new PointSpriteState(true) sends enable, size 1, min 1, max 64 and
            // scale off.
            if (state.Enabled) {
                // following work only when Enabled = true
                device.SetRenderState(RenderState.PointSize, state.PointSize);
                device.SetRenderState(RenderState.PointSizeMin, state.PointSizeMin);
                device.SetRenderState(RenderState.PointSizeMax, state.PointSizeMax);
                device.SetRenderState(RenderState.PointScaleEnable, state.Scale);
                // The A, B and C factors are sent only when Scale is also on.
                if (state.Scale) {
                    device.SetRenderState(RenderState.PointScaleA, state.PointScaleA);
                    device.SetRenderState(RenderState.PointScaleB, state.PointScaleB);
                    device.SetRenderState(RenderState.PointScaleC, state.PointScaleC);
                }
            }
            currentPointSpriteState = state;
        }

        public void SetState(AlphaBlendState alpha) {
            // A zero check field marks a state made without a real constructor, and such a state
            // is rejected before anything reaches the device.
            if (alpha.NotInitializedCheck == 0) {
                throw new ArgumentException("Do not call the parameterless constructor on AlphaBlendState.");
            }

            // Unlike the point-sprite path, this is not compared with currentAlphaState, so every
            // call writes to the device. Blend and stage-0 alpha settings are sent only when
            // blending is on, so turning it off leaves the earlier values on the device.
            device.SetRenderState(RenderState.AlphaBlendEnable, alpha.AlphaBlendEnable);
            if (alpha.AlphaBlendEnable) {
                device.SetRenderState(RenderState.DestinationBlend, alpha.DestBlend);
                device.SetRenderState(RenderState.SourceBlend, alpha.SourceBlend);
                device.SetRenderState(RenderState.BlendFactor, alpha.BlendFactor.ToArgb());

                device.SetTextureStageState(0, TextureStage.AlphaArg1, alpha.AlphaArg1);
                device.SetTextureStageState(0, TextureStage.AlphaArg2, alpha.AlphaArg2);
                device.SetTextureStageState(0, TextureStage.AlphaOperation, alpha.AlphaOperation);

            }

            currentAlphaState = alpha;
        }

        public void SetState(DepthBufferState state) {
            // Not cached: both values are sent on every call.
            device.SetRenderState(RenderState.ZEnable, state.ZEnable);
            device.SetRenderState(RenderState.ZWriteEnable, state.ZWriteEnable);
        }

        /// <summary>
        /// The matrix defined as world * View * Projection.
        /// Use this to transform a vector from world to device coords.
        /// </summary>
        public Matrix WorldViewProjection => ((World * View) * Projection);

        public Matrix View {
            get { return view; }
            set {
                // Sends and caches only a changed matrix. This setter alone also skips the update
                // when there is no device.
                if (!Matrix.Equals(ref value, ref view) && device != null) {
                    device.SetTransform(TransformState.View, value);
                    view = value;
                }
            }
        }

        public Matrix Projection {
            get { return projection; }
            set {
                // Same pattern as View: only a changed matrix reaches the device.
                if (!Matrix.Equals(ref projection, ref value)) {
                    device.SetTransform(TransformState.Projection, value);
                    projection = value;
                }
            }
        }

        public Matrix World {
            get { return world; }
            set {
                // Same pattern: only a changed world matrix reaches the device.
                if (!Matrix.Equals(ref world, ref value)) {
                    device.SetTransform(TransformState.World, value);
                    world = value;
                }
            }
        }

        public void SetMaterial(ComplexMaterial material) {
            if (material == null) {
                // Null applies the null material and caches it, so the next non-null material is
                // applied again.
                this.material = ComplexMaterial.Null;
                ComplexMaterial.Null.Apply(this);
                return;
            }

            // The check compares references, so a different instance with equal content is still
            // applied. Changes made inside the same instance are not applied again until
            // ResetMaterialHack clears the cache.
            if (!Object.ReferenceEquals(this.material, material)) {
                this.material = material;
                material.Apply(this);
            }
        }

        public void SetTexture(int index, DXTexture texture) {
            device.SetTexture(index, (Texture)texture);
        }

        /// <summary>
        /// Begins rendering to backbuffer.
        /// </summary>
        public void Begin() {
            // Both checks return without BeginScene, so the scene stays unopened.
            if (device == null) {
                MessageBox.Show("device null");
                return;
            }
            if (device.Disposed) {
                MessageBox.Show("device disposed");
                return;
            }
            device.BeginScene();
            // Reapplied each frame so camera changes made since the last frame reach the device.
            // Unchanged matrices are filtered out by the setters.
            ApplyCamera();
        }

        /// <summary>
        /// Clears the backbuffer and z-buffer.
        /// </summary>
        public void Clear(ClearFlags flags, System.Drawing.Color color) {
            // Depth is cleared to 1.0 and stencil to 0.
            device.Clear(flags, (Color4)color, 1.0f, 0); // set clear color
        }

        /// <summary>
        /// Ends rendering without presenting
        /// </summary>
        public void EndWithoutPresent() {
            device.EndScene();
        }

        /// <summary>
        /// Ends rendering and presents to the screen.
        /// </summary>
        public void End() {
            EndWithoutPresent();
            device.Present();
        }

        public static int GetVertexSize<VertexType>()
            where VertexType : IVertexType {
            // Uses the marshalled size. For PositionVertex that is 12 bytes, three floats.
            return System.Runtime.InteropServices.Marshal.SizeOf(typeof(VertexType));
        }

        public Size GetBackbufferSize() {
            return BackBuffer.Size;
        }

        public int BackBufferWidth => GetBackbufferSize().Width;

        public int BackBufferHeight => GetBackbufferSize().Height;

        public void Dispose() {
            if (device != null) {
                device.Dispose();
            }
        }

        public void SetState(CullState cullState) {
            Device.SetRenderState(RenderState.CullMode, cullState.Mode);
        }


        public SlimDX.Vector3 Unproject(SlimDX.Vector3 vector3) {
            // Maps a screen point back to world space using the current viewport and the camera's
            // view-projection for the back-buffer size. A z equal to MinZ gives a point on the
            // near plane and MaxZ one on the far plane.
            return SlimDX.Vector3.Unproject(vector3, Device.Viewport.X, Device.Viewport.Y, Device.Viewport.Width, Device.Viewport.Height,
                Device.Viewport.MinZ, Device.Viewport.MaxZ, CurrentCamera.GetViewProjection(BackBufferWidth, BackBufferHeight));
        }

        public void ResetMaterialHack() {
            // A null cache makes the next SetMaterial reference check fail for any non-null
            // material, so that material is applied again.
            this.material = null;
        }

        public void ResetAllRedundancyChecksHack() {
            ResetMaterialHack();
            // Clears this class's material cache and then the device's own caches.
            device.ResetAllRedundancyChecksHack();
        }

        public void ResetAlphaRedundancyCheck() {
        }
    }
}
