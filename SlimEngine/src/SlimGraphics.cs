/*
 * Sets up the Direct3D 9 engine for one output control. It initializes the device layer and
 * creates the device, then the renderer with its camera, then the resource pool and the geometry
 * factory, each built from the ones before. It also tracks frames per second and resizes the back
 * buffer by unloading and reloading pooled resources around a device reset. Dispose releases the
 * pool and the renderer.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using System.Windows.Forms;
using SlimDXConfiguration = SlimDX.Configuration;


namespace SlimEngine
{
    /// <summary>
    /// SlimGraphics initializes and wraps the engine.([SlimDX/SlimEngine]Configuration initialization added
    /// </summary>
    public class SlimGraphics : IDisposable
    {
        private int framesSinceLastCheck;
        private double timeSinceLastCheck;
        /// <summary>
        /// Seconds of frames to collect before FramesPerSecond is updated.
        /// </summary>
        private float fpsCheckInterval = 1;

        /// <summary>
        /// Writeable so that Device can be default constructed and inited later.
        /// </summary>
        public MyDevice Device { get; set; }

        public Renderer Renderer { get; set; }

        public ResourcePool Pool { get; set; }

        public GeometryFactory Factory { get; set; }

        /// <summary>
        /// Gets or sets the output window or control.
        /// </summary>
        public Control RenderingControl
        {
            get;
            private set;
        }

        public float FramesPerSecond
        {
            get;
            private set;
        }

        public bool LockableBackbuffer
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes and wraps the engine.([SlimDX/SlimEngine]Configuration initialization added
        /// </summary>
        public SlimGraphics(Control controlForOutput, bool windowed, bool multiSampling, bool vSync,
            Vector3 cameraPosition, Vector3 cameraLookAtTarget, bool depthStencil, bool LockableBackbuffer, Size bbSize)
        {
            this.RenderingControl = controlForOutput;
            this.LockableBackbuffer = LockableBackbuffer;

            // MyMath is not involved here; MyDevice.Init runs before CreateDefault builds the
            // device.
            Initialize();

            // Device-lost and still-drawing results are registered to be ignored rather than
            // reported.
            SlimDXConfiguration.AddResultWatch(ResultCode.DeviceLost, ResultWatchFlags.AlwaysIgnore);
            SlimDXConfiguration.AddResultWatch(ResultCode.WasStillDrawing, ResultWatchFlags.AlwaysIgnore);

            Device = MyDevice.CreateDefault(controlForOutput, windowed, multiSampling, vSync, depthStencil, bbSize);

            // The renderer needs the device, the pool needs the renderer, and the factory needs
            // both pool and device, which fixes this order.
            Renderer = new Renderer(Device, controlForOutput, new Camera(cameraPosition, cameraLookAtTarget));
            Pool = new ResourcePool(Renderer);
            Factory = new GeometryFactory(Pool, Device);

            // From here on SlimDX neither tracks objects nor throws on failed calls, so failures
            // must be detected from results, as FileTexture does with a null texture.
            SlimDXConfiguration.EnableObjectTracking = false;
            SlimDXConfiguration.ThrowOnError = false;
        }

        protected void Frame(double frameTime)
        {
            framesSinceLastCheck++;
            timeSinceLastCheck += frameTime;

            // FramesPerSecond is averaged over at least one interval: for example, 65 frames over
            // 1.02 s give about 63.7, and then both counters restart.
            if (timeSinceLastCheck > fpsCheckInterval)
            {
                FramesPerSecond = framesSinceLastCheck / (float)timeSinceLastCheck;
                framesSinceLastCheck = 0;
                timeSinceLastCheck = 0;
            }
        }

        /// <summary>
        /// Resets all resources and their states(!).
        /// </summary>
        public void ResetDevice(int newBBWidth, int newBBHeight)
        {
            // A clone of the current present parameters keeps every setting except the new back
            // buffer size.
            PresentParameters @params = this.Device.PresentParameters.Clone();
            @params.BackBufferWidth = newBBWidth;
            @params.BackBufferHeight = newBBHeight;

            // Resources are unloaded before Reset and reloaded after it, since Direct3D 9 cannot
            // reset while default-pool resources still exist.
            Pool.UnloadAllResources();
            Device.Reset(@params);
            Pool.ReloadAllResources();
        }

        public void SetTargetControl(Control target)
        {
            Device.TargetControl = target;
            // The back buffer takes the new control's client size, and the camera is applied again
            // after the reset.
            ResetDevice(target.ClientRectangle.Width, target.ClientRectangle.Height);
            Renderer.ApplyCamera();
        }

        private static void Initialize()
        {
            MyDevice.Init();
        }

        public static void Shutdown()
        {
            MyDevice.Shutdown();
        }

        private static void TerminateGlobal()
        {
        }

        /// <summary>
        /// Removes all resources.
        /// </summary>
        public virtual void Dispose()
        {
            // Only the pool and the renderer are disposed here; device-layer teardown is left to
            // the static Shutdown.
            Pool.Dispose();
            Renderer.Dispose();
        }
    }
}
