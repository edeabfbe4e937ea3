using System;
using System.Linq;
using SlimDX.Direct3D9;
using System.Windows.Forms;
using FWSim;
using System.Diagnostics;
using System.Drawing;
using SlimDX;

namespace SlimEngine
{
    /// <summary>
    /// Graphic Cards work in  different modes, e.g., Windowed or full screen. Each mode has its own capabilities. Thus, when loading
    /// resources such as Textures into memory, not all graphic cards support all modes. This class creates a wrapper around SlimDX's
    /// Direct3D device and checks which modes are supported. Furthermore, 
    /// some compatibility tweaks are included in this class.
    /// </summary>
    public class MyDevice : Device
    {
        /// <summary>
        /// Direct3D object shared by all devices
        /// </summary>
        public static Direct3D Direct3D { get; set; }

        public PresentParameters PresentParameters { get; private set; }

        /// <summary>
        /// Vertex Format of the last vertex format set
        /// </summary>
        public new VertexFormat VertexFormat
        {
            get { return base.VertexFormat; }
            set
            {
                // The call to the device is skipped when the format is unchanged. This cache can
                // become stale if the state is changed elsewhere; ResetAllRedundancyChecksHack
                // clears it.
                if (value != this.currentVertexFormat)
                {
                    base.VertexFormat = value;
                    currentVertexFormat = value;
                }
            }
        }

        /// <summary>
        /// Vertex declaration of the last vertex declaration set
        /// </summary>
        public new VertexDeclaration VertexDeclaration
        {
            set
            {
                // Declarations are compared by their element arrays, not by reference, so an equal
                // layout from a different declaration object is not set again.
                if (!Utility.ArrayEquals(currentVertexElements, value.Elements))
                {
                    base.VertexDeclaration = value;
                    currentVertexElements = value.Elements;
                }
            }
        }

        /// <summary>
        /// Starts as an empty declaration so that the first real declaration always counts as
        /// different.
        /// </summary>
        VertexElement[] currentVertexElements = new VertexElement[] { VertexElement.VertexDeclarationEnd };

        public Control TargetControl
        {
            get
            {
                return targetControl;
            }
            set
            {
                targetControl = value;
            }
        }

        public bool MultisamplingActive
        {
            get { return this.PresentParameters.Multisample != MultisampleType.None; }
        }

        internal MyDevice(int adapter, DeviceType deviceType, Control controlHandle, CreateFlags createFlags,
            PresentParameters presentParameters)
            : base(MyDevice.Direct3D, adapter, deviceType, controlHandle.Handle,
                createFlags | CreateFlags.FpuPreserve, presentParameters)
        {
            // The enum values are not contiguous, so the cache arrays are sized by the largest
            // value, which lets any RenderState be used directly as an index.
            int maxKeyValue = 0;
            foreach (RenderState renderState in Enum.GetValues(typeof(RenderState)))
            {
                maxKeyValue = Math.Max((int)renderState, maxKeyValue);
            }

            this.rsBoolValues = new bool[maxKeyValue + 1];
            this.rsFloatValues = new float[maxKeyValue + 1];
            this.rsIntValues = new int[maxKeyValue + 1];
            // Every state begins uncached, so its first set always reaches the device.
            this.rsNotYetInitialized = new bool[maxKeyValue + 1];

            for (int i = 0; i < this.rsNotYetInitialized.Length; i++)
            {
                this.rsNotYetInitialized[i] = true;
            }

            this.MaxPrimitiveCount = Capabilities.MaxPrimitiveCount;
            this.TargetControl = controlHandle;
            this.PresentParameters = presentParameters;
            this.BackBuffer = new BackBuffer(this);
        }

        /// <summary>
        /// Always D24S8, even when CreateDefault falls back to a D16 auto depth-stencil.
        /// </summary>
        const Format depthStencilFormat = Format.D24S8;
        VertexFormat currentVertexFormat;
        Control targetControl;
        public readonly int MaxPrimitiveCount;

        public bool HasDepthStencilSurface
        {
            get
            {
                return PresentParameters.EnableAutoDepthStencil;
            }
        }

        public IRenderTarget CurrentRenderTarget
        {
            get;
            private set;
        }

        public Size CurrentRenderTargetSize
        {
            get
            {
                return CurrentRenderTarget.Size;
            }
        }

        internal void SetRenderTarget(int nr, IRenderTarget renderTarget)
        {
            // Comparison is by reference. The nr argument is ignored and slot 0 is always set.
            if (renderTarget != CurrentRenderTarget)
            {
                this.CurrentRenderTarget = renderTarget;
                base.SetRenderTarget(0, renderTarget.Surface);
            }
        }

        public BackBuffer BackBuffer {
            get;
            private set;
        }

        readonly static MultisampleType[] multisampleTypes = new MultisampleType[] {
            MultisampleType.None,
            MultisampleType.TwoSamples,
            MultisampleType.FourSamples,
            MultisampleType.SixSamples,
            MultisampleType.EightSamples,
            MultisampleType.TenSamples,
            MultisampleType.TwelveSamples
        };

        /// <summary>
        /// Returns the highest level of MultisampleLevel supported by the device and 
        /// the graphic card configuration. The lowest achievable value is no antialiasing,
        /// the highest value is twelve samples.
        /// </summary>
        /// <returns>highest supported multisample type</returns>
        public static MultisampleType GetMaximumMultisampleLevel(int adapter,
            DeviceType deviceType,
            PresentParameters presentParameters)
        {
            // Starts at index 1 because None is always available. Returns the level just below the
            // first unsupported one, so support is assumed to be monotonic; a gap stops the
            // search.
            for (int i = 1; i < multisampleTypes.Length; ++i)
            {
                bool s = Direct3D.CheckDeviceMultisampleType(adapter,
                    deviceType,
                    presentParameters.BackBufferFormat,
                    presentParameters.Windowed, multisampleTypes[i]);

                if (!s)
                {
                    // MultisampleQuality is not checked here.
                    return multisampleTypes[i - 1];
                }
            }

            return multisampleTypes[multisampleTypes.Length - 1];
        }

        #region Init

        public static MyDevice Create(int adapter, DeviceType deviceType, Control controlHandle, CreateFlags createFlags,
            PresentParameters presentParameters)
        {
            return new MyDevice(adapter, deviceType, controlHandle, createFlags, presentParameters);
        }

        /// <summary>
        /// Initialize the Graphics Subsystem
        /// </summary>
        public static void Init()
        {
            if (MyDevice.Direct3D == null)
            {
                MyDevice.Direct3D = new Direct3D();
            }
        }

        /// <summary>
        /// Shuts the Graphic Subsystem this off
        /// </summary>
        public static void Shutdown()
        {
            if (MyDevice.Direct3D != null)
            {
                MyDevice.Direct3D.Dispose();
                MyDevice.Direct3D = null;
            }
        }

        #endregion

        public Size BackBufferSize
        {
            get
            {
                return this.BackBuffer.Size;
            }
        }

        public Format BackBufferFormat
        {
            get
            {
                return this.GetBackBuffer(0, 0).Description.Format;
            }
        }

        /// <summary>
        /// Current depth stencil format
        /// </summary>
        public Format DepthStencilFormat
        {
            get { return PresentParameters.AutoDepthStencilFormat; }
        }

        public static bool CheckFormat(Format format)
        {
            // Only checks adapter 0 against the hardware device and its current display mode.
            DisplayMode mode = Direct3D.GetAdapterDisplayMode(0);
            return Direct3D.CheckDeviceFormat(0, DeviceType.Hardware, mode.Format, Usage.None,
                ResourceType.Surface, format);
        }

        /// <summary>
        /// Creates a standard device configuration, contains many options for the device configuration
        /// </summary>
        /// <param name="control">Rendering Window</param>
        /// <param name="windowed"></param>
        /// <param name="multiSampling"></param>
        /// <param name="vSync">Use Vertical Synchronization</param>
        /// <returns></returns>
        public static MyDevice CreateDefault(Control control, bool windowed, bool multiSampling, bool vSync, bool depthStencil, Size backbufferSize)
        {
            const DeviceType deviceType = DeviceType.Hardware;

            int defaultAdapter = 0;

            PresentParameters presentParameters = new PresentParameters();
            presentParameters.Windowed = windowed;
            presentParameters.SwapEffect = SwapEffect.Discard;
            presentParameters.BackBufferCount = 1;

            // Windowed mode uses the size passed in; full screen uses the primary screen's bounds.
            if (windowed)
            {
                presentParameters.BackBufferWidth = backbufferSize.Width;
                presentParameters.BackBufferHeight = backbufferSize.Height;
            }
            else
            {
                Rectangle resolution = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                presentParameters.BackBufferWidth = resolution.Width;
                presentParameters.BackBufferHeight = resolution.Height;
            }

            //create device with stencil for shadows
            Format dispFormat = MyDevice.Direct3D.GetAdapterDisplayMode(defaultAdapter).Format;
            SlimDX.Result result;

            // Check for Supporting Stencil formats
            bool hasStencil = Direct3D.CheckDeviceFormat(defaultAdapter, deviceType,
                                                      dispFormat, Usage.DepthStencil,
                                                      ResourceType.Surface, Format.D24S8,
                                                      out result);
            // D24S8 is used only if the format is supported and also compatible with the display
            // format. Otherwise D16 is chosen, which has no stencil bits.
            if (hasStencil && Direct3D.CheckDepthStencilMatch(defaultAdapter, deviceType,
                                          dispFormat, dispFormat,
                                          Format.D24S8))
            {
                presentParameters.AutoDepthStencilFormat = Format.D24S8;
            }
            else
            {
                presentParameters.AutoDepthStencilFormat = Format.D16;
            }

            presentParameters.EnableAutoDepthStencil = depthStencil;

            // Only vSync if asked, we do not want tearing.
            if (vSync)
            {
                // Default waits for the vertical retrace; Immediate presents at once, which allows
                // tearing.
                presentParameters.PresentationInterval = PresentInterval.Default;

            }
            else
            {
                presentParameters.PresentationInterval = PresentInterval.Immediate; 
            }

            // Full screen needs a concrete format, and so does the multisample check below; the
            // display format serves both. Windowed mode switches to Unknown after the check.
            presentParameters.BackBufferFormat = dispFormat;

            // Multisampling activated?
            if (multiSampling)
            {
                // Runs after BackBufferFormat is set, because the multisample check reads that
                // format.
                presentParameters.Multisample = MyDevice.GetMaximumMultisampleLevel(defaultAdapter, deviceType, presentParameters);
            }

            if (windowed)
            {
                presentParameters.BackBufferFormat = Format.Unknown;
            }

            // Create Device with hardware vertex processing
            bool hwVPError = false;
            string hwVPErrorMessage = string.Empty;
            MyDevice device = null;
            try
            {
                device = Create(defaultAdapter, deviceType, control,
                CreateFlags.HardwareVertexProcessing | CreateFlags.FpuPreserve,
                presentParameters);
            }
            catch (Exception exc)
            {
                Trace.WriteLine("Hardware vertex processing not available. Trying software...");
                hwVPError = true;
                hwVPErrorMessage = exc.Message;
            }

            if (hwVPError)
            {
                hwVPError = false;
                try
                {
                    device = Create(defaultAdapter, DeviceType.Hardware, control, CreateFlags.SoftwareVertexProcessing | CreateFlags.FpuPreserve,
                        presentParameters);
                }
                catch (Direct3D9Exception)
                {
                    hwVPError = true;
                }

                // Result.Last picks up failures that were reported without throwing when
                // ThrowOnError is off.
                if (hwVPError || Result.Last.IsFailure)
                {
                    // These extra attempts only record which setup would have worked, for the
                    // error message. The exception is always thrown afterwards, and any device
                    // they create is disposed at once.
                    bool worksWithSoftProcessing = true;
                    try
                    {
                        Create(defaultAdapter, DeviceType.Software, control, CreateFlags.SoftwareVertexProcessing | CreateFlags.FpuPreserve,
                        presentParameters).Dispose();
                    }
                    catch (Direct3D9Exception)
                    {
                        worksWithSoftProcessing = false;
                    }

                    bool worksWithoutFPUPreserve = true;
                    try
                    {
                        Create(defaultAdapter, DeviceType.Hardware, control,
                            CreateFlags.SoftwareVertexProcessing, presentParameters).Dispose();
                    }
                    catch (Direct3D9Exception)
                    {
                        worksWithoutFPUPreserve = false;
                    }

                    throw new SlimException("Cannot initialize Graphics Card. " + hwVPErrorMessage +
                        Environment.NewLine +
                        PPToString(presentParameters) + Environment.NewLine +
                        "Current Display Format: " + dispFormat + ", " +
                        "software processing would work: " + worksWithSoftProcessing +
                        ", without fpupreserve (with swprocess) would work: " + worksWithoutFPUPreserve);
                }
            }

            // set the mag filter only if it is supported on the device
            if ((device.Capabilities.TextureFilterCaps & FilterCaps.MagLinear) == FilterCaps.MagLinear)
            {
                device.SetSamplerState(0, SamplerState.MagFilter, TextureFilter.Linear);
            }
            // set the min filter only if it is supported on the device
            if ((device.Capabilities.TextureFilterCaps & FilterCaps.MinLinear) == FilterCaps.MinLinear)
            {
                device.SetSamplerState(0, SamplerState.MinFilter, TextureFilter.Linear);
            }

            // set the mip filter only if it is supported on the device
            if ((device.Capabilities.TextureFilterCaps & FilterCaps.MipLinear) == FilterCaps.MipLinear)
            {
                device.SetSamplerState(0, SamplerState.MipFilter, TextureFilter.Linear);
            }

            // Clamping stops textures from wrapping at the edges. The border colour takes effect
            // only in Border address mode.
            device.SetSamplerState(0, SamplerState.AddressU, TextureAddress.Clamp);
            device.SetSamplerState(0, SamplerState.AddressV, TextureAddress.Clamp);
            device.SetSamplerState(0, SamplerState.BorderColor, 0);
            return device;
        }

        private static string PPToString(PresentParameters parameters)
        {
            return "DepthStencil: " + parameters.EnableAutoDepthStencil + ", " + parameters.AutoDepthStencilFormat + Environment.NewLine +
                "Multisampling: " + parameters.Multisample + " Quality " + parameters.MultisampleQuality + Environment.NewLine +
                "Present Flags: " + parameters.PresentFlags + Environment.NewLine +
                "Backbuffer format: " + parameters.BackBufferFormat;
        }

        public static MyDevice CreateDefaultWindowed(Control control, bool multiSampling, bool depthStencil)
        {
            // Always uses vSync and sizes the back buffer to the control's current size.
            return CreateDefault(control, true, multiSampling, true, depthStencil, control.Size);
        }

        #region Device Lost
        /// <summary>
        /// Presents the back buffer, but only if the target control has been created.
        /// </summary>
        public new void Present()
        {
            // Presenting before the window handle exists would fail, so the frame is skipped in
            // that case.
            if (TargetControl.Created)
            {
                base.Present();
            }
        }
        #endregion

        #region Render States (especially for Bool)

        private float[] rsFloatValues;
        private bool[] rsBoolValues;
        private int[] rsIntValues;
        private bool[] rsNotYetInitialized;

        /// <summary>
        /// Modified overload of setRenderState avoids setting the same state twice
        /// </summary>
        public void SetRenderState(RenderState state, float value)
        {
            // The value is sent to the device only the first time or when it changes. Float and
            // int values share one initialized flag per state but are cached in separate arrays.
            if (this.rsNotYetInitialized[(int)state] || this.rsFloatValues[(int)state] != value)
            {
                base.SetRenderState(state, value);
            }

            this.rsFloatValues[(int)state] = value;
            this.rsNotYetInitialized[(int)state] = false;
        }

        public void SetRenderState(RenderState state, bool value)
        {
            // Bool values are always sent to the device with no caching, so rsBoolValues is never
            // used.
            base.SetRenderState(state, value);
        }

        public void SetRenderState(RenderState state, int value)
        {
            if (rsNotYetInitialized[(int)state] || rsIntValues[(int)state] != value)
            {
                base.SetRenderState(state, value);
            }

            rsIntValues[(int)state] = value;
            rsNotYetInitialized[(int)state] = false;
        }

        public bool SupportsAlphaBlending(BlendCaps source, BlendCaps destination)
        {
            return (Capabilities.SourceBlendCaps & source) == source
                && (Capabilities.DestinationBlendCaps & destination) == destination;
        }

        public bool SupportsPixelShader(int version)
        {
            // Compares only the major version, so version 2 accepts 2.0, 2.a and 2.b.
            return Capabilities.PixelShaderVersion.Major >= version;
        }

        #endregion

        #region change device

        public bool IsLost()
        {
            return TestCooperativeLevel().Code == ResultCode.DeviceLost.Code;
        }

        /// <summary>
        /// Tests the cooperative mode of the device and returns a flag indicating whether the device can be reset.
        /// If the cooperative mode of the device cannot be reset, a flag is returned which indicates that the device
        /// is not available for resetting and the user should try again later.
        /// </summary>
        public bool DeviceCanBeReset()
        {
            int code = TestCooperativeLevel().Code;
            // Success counts as resettable as well, so true does not mean that a reset is needed.
            return code == ResultCode.DeviceNotReset.Code || code == ResultCode.Success.Code;
        }

        /// <summary>
        /// Clears only the vertex format and declaration caches. The render-state caches are kept.
        /// </summary>
        public void ResetAllRedundancyChecksHack()
        {
            this.currentVertexFormat = VertexFormat.None;
            this.currentVertexElements = new VertexElement[] { VertexElement.VertexDeclarationEnd };
        }

        #endregion

        public bool SupportsTextureSize(int width, int height)
        {
            return width <= Capabilities.MaxTextureWidth && height <= Capabilities.MaxTextureHeight;
        }
    }
}
