// Stand-in for SlimDX.Direct3D9.Device: a plain headless device. It keeps the render states,
// transforms, render target and vertex stream set on it (texture and sampler states are not kept),
// owns a back buffer and depth surface of the presented size, clears and copies surfaces, follows
// Direct3D 9's rules for the calls it checks, and draws nothing.
using System;
using System.Collections.Generic;

namespace SlimDX.Direct3D9
{
	public class Device : ComObject
	{
		/// <summary>
		/// Video memory of the headless adapter; a single allocation larger than this fails with
		/// OutOfVideoMemory.
		/// </summary>
		internal const long VideoMemory = 512L * 1024 * 1024;

		readonly Dictionary<RenderState, object> renderStates = new Dictionary<RenderState, object>();
		readonly Dictionary<TransformState, Matrix> transforms = new Dictionary<TransformState, Matrix>();
		Surface backBuffer;
		Surface renderTarget;
		VertexBuffer streamSource;
		bool inScene;

		public Capabilities Capabilities { get; private set; }
		public Viewport Viewport { get; private set; }
		public VertexFormat VertexFormat { get; set; }
		public VertexDeclaration VertexDeclaration { get; set; }
		public Material Material { get; set; }
		public Surface DepthStencilSurface { get; set; }

		/// <summary>
		/// Fails when the Direct3D object is gone, the window handle is null, the device type is
		/// not the hardware one, a full-screen back buffer has no format, or the back buffer does
		/// not fit in video memory.
		/// </summary>
		public Device(Direct3D direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle, CreateFlags createFlags, PresentParameters presentParameters)
		{
			Capabilities = new Capabilities();
			if (direct3D == null || direct3D.Disposed || adapter != 0 || controlHandle == IntPtr.Zero)
				Result.Record(ResultCode.InvalidCall);
			else if (deviceType != DeviceType.Hardware)
				Result.Record(ResultCode.NotAvailable);
			else
				Reset(presentParameters);
		}

		/// <summary>
		/// Makes new back buffer and depth surfaces for the parameters; a back buffer format of
		/// Unknown takes the display format, in windowed mode only.
		/// </summary>
		public Result Reset(PresentParameters presentParameters)
		{
			int width = presentParameters.BackBufferWidth, height = presentParameters.BackBufferHeight;
			if (!presentParameters.Windowed && presentParameters.BackBufferFormat == Format.Unknown)
				return Result.Record(ResultCode.InvalidCall);
			if ((long)width * height * 8 > VideoMemory)
				return Result.Record(ResultCode.OutOfVideoMemory);
			Format format = presentParameters.BackBufferFormat == Format.Unknown ? Format.X8R8G8B8 : presentParameters.BackBufferFormat;
			backBuffer = new Surface(width, height, format, Pool.Default);
			Surface autoDepthStencil = presentParameters.EnableAutoDepthStencil ? new Surface(width, height, presentParameters.AutoDepthStencilFormat, Pool.Default) : null;
			DepthStencilSurface = autoDepthStencil;
			SetRenderTarget(0, backBuffer);
			return Result.Record(ResultCode.Success);
		}

		public Result TestCooperativeLevel()
		{
			return Result.Record(ResultCode.Success);
		}

		public Surface GetBackBuffer(int swapChain, int backBuffer)
		{
			return this.backBuffer;
		}

		/// <summary>
		/// Setting render target 0 also sets the viewport to the whole target, as Direct3D does.
		/// </summary>
		public Result SetRenderTarget(int targetIndex, Surface target)
		{
			if (targetIndex != 0 || target == null)
				return Result.Record(ResultCode.InvalidCall);
			renderTarget = target;
			Viewport = new Viewport { X = 0, Y = 0, Width = target.Description.Width, Height = target.Description.Height, MinZ = 0, MaxZ = 1 };
			return Result.Record(ResultCode.Success);
		}

		public Result BeginScene()
		{
			if (inScene)
				return Result.Record(ResultCode.InvalidCall);
			inScene = true;
			return Result.Record(ResultCode.Success);
		}

		public Result EndScene()
		{
			if (!inScene)
				return Result.Record(ResultCode.InvalidCall);
			inScene = false;
			return Result.Record(ResultCode.Success);
		}

		public Result Present()
		{
			return Result.Record(ResultCode.Success);
		}

		public Result Clear(ClearFlags clearFlags, Color4 color, float zdepth, int stencil)
		{
			return Clear(clearFlags, color.ToArgb(), zdepth, stencil);
		}

		/// <summary>
		/// Fills the render target with the colour; clearing depth or stencil without a depth
		/// surface is an invalid call.
		/// </summary>
		public Result Clear(ClearFlags clearFlags, int color, float zdepth, int stencil)
		{
			if ((clearFlags & (ClearFlags.ZBuffer | ClearFlags.Stencil)) != 0 && DepthStencilSurface == null)
				return Result.Record(ResultCode.InvalidCall);
			if ((clearFlags & ClearFlags.Target) != 0)
				renderTarget.Fill(color);
			return Result.Record(ResultCode.Success);
		}

		/// <summary>
		/// Copies a render target into a system-memory surface of the same size and format.
		/// </summary>
		public Result GetRenderTargetData(Surface renderTarget, Surface destinationSurface)
		{
			SurfaceDescription s = renderTarget.Description, d = destinationSurface.Description;
			if (destinationSurface.Pool != Pool.SystemMemory || s.Width != d.Width || s.Height != d.Height || s.Format != d.Format)
				return Result.Record(ResultCode.InvalidCall);
			Array.Copy(renderTarget.Pixels, destinationSurface.Pixels, s.Width * s.Height);
			return Result.Record(ResultCode.Success);
		}

		public Result SetRenderState(RenderState state, int value) { return SetRenderState<int>(state, value); }
		public Result SetRenderState(RenderState state, float value) { return SetRenderState<float>(state, value); }
		public Result SetRenderState(RenderState state, bool value) { return SetRenderState<bool>(state, value); }

		public Result SetRenderState<T>(RenderState state, T value) where T : struct
		{
			renderStates[state] = value;
			return Result.Record(ResultCode.Success);
		}

		public T GetRenderState<T>(RenderState state) where T : struct
		{
			object value;
			return renderStates.TryGetValue(state, out value) ? (T)value : default(T);
		}

		public Result SetTextureStageState<T>(int stage, TextureStage type, T value) where T : struct
		{
			return Result.Record(ResultCode.Success);
		}

		public Result SetSamplerState<T>(int sampler, SamplerState type, T value) where T : struct
		{
			return Result.Record(ResultCode.Success);
		}

		public Result SetTransform(TransformState state, Matrix value)
		{
			transforms[state] = value;
			return Result.Record(ResultCode.Success);
		}

		public Matrix GetTransform(TransformState state)
		{
			Matrix value;
			return transforms.TryGetValue(state, out value) ? value : Matrix.Identity;
		}

		public Result SetTexture(int sampler, Texture texture)
		{
			return Result.Record(ResultCode.Success);
		}

		public Result SetStreamSource(int stream, VertexBuffer streamData, int offsetInBytes, int stride)
		{
			streamSource = streamData;
			return Result.Record(ResultCode.Success);
		}

		/// <summary>
		/// Draws nothing; drawing outside BeginScene/EndScene or without a vertex stream is an
		/// invalid call.
		/// </summary>
		public Result DrawPrimitives(PrimitiveType primitiveType, int startIndex, int primitiveCount)
		{
			return Result.Record(inScene && streamSource != null ? ResultCode.Success : ResultCode.InvalidCall);
		}
	}

	public class PresentParameters
	{
		public bool Windowed { get; set; }
		public SwapEffect SwapEffect { get; set; }
		public int BackBufferCount { get; set; }
		public int BackBufferWidth { get; set; }
		public int BackBufferHeight { get; set; }
		public Format BackBufferFormat { get; set; }
		public bool EnableAutoDepthStencil { get; set; }
		public Format AutoDepthStencilFormat { get; set; }
		public PresentInterval PresentationInterval { get; set; }
		public MultisampleType Multisample { get; set; }
		public int MultisampleQuality { get; set; }
		public PresentFlags PresentFlags { get; set; }

		public PresentParameters Clone()
		{
			return (PresentParameters)MemberwiseClone();
		}
	}

	/// <summary>
	/// The capabilities of the headless adapter, those of a common Direct3D 9 card with shader
	/// model 3.
	/// </summary>
	public class Capabilities
	{
		public int MaxPrimitiveCount { get { return 0xFFFFF; } }
		public int MaxTextureWidth { get { return 8192; } }
		public int MaxTextureHeight { get { return 8192; } }
		public int MaxTextureAspectRatio { get { return 8192; } }
		public TextureCaps TextureCaps { get { return 0; } }
		public FilterCaps TextureFilterCaps { get { return FilterCaps.MinLinear | FilterCaps.MagLinear | FilterCaps.MipLinear; } }
		public BlendCaps SourceBlendCaps { get { return (BlendCaps)0x3FFF; } }
		public BlendCaps DestinationBlendCaps { get { return (BlendCaps)0x3FFF; } }
		public Version PixelShaderVersion { get { return new Version(3, 0); } }
	}

	public struct Viewport
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;
		public float MinZ;
		public float MaxZ;
	}
}
