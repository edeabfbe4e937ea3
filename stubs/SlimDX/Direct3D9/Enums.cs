// Stand-in for the SlimDX.Direct3D9 enumerations: only the members that callers name, with
// Direct3D 9's own values.
using System;

namespace SlimDX.Direct3D9
{
	/// <summary>
	/// Most enums here hold only a few of SlimDX's members, with Direct3D 9's values, so naming any
	/// other member fails to compile against this stub.
	/// </summary>
	public enum DeviceType { Hardware = 1, Software = 3 }

	[Flags]
	public enum CreateFlags { FpuPreserve = 0x2, SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }

	public enum Format
	{
		Unknown = 0, A8R8G8B8 = 21, X8R8G8B8 = 22, D24S8 = 75, D24X4S4 = 79, D16 = 80, D24SingleS8 = 83,
		Dxt1 = 0x31545844
	}

	public enum MultisampleType
	{
		None = 0, TwoSamples = 2, FourSamples = 4, SixSamples = 6, EightSamples = 8, TenSamples = 10, TwelveSamples = 12
	}

	[Flags]
	public enum Usage { None = 0, RenderTarget = 0x1, DepthStencil = 0x2, WriteOnly = 0x8, Dynamic = 0x200 }

	public enum ResourceType { Surface = 1 }

	public enum SwapEffect { Discard = 1 }

	public enum PresentInterval { Default = 0, Immediate = unchecked((int)0x80000000) }

	/// <summary>
	/// PresentFlags has no members in this stub, unlike SlimDX, which names the presentation flags.
	/// </summary>
	[Flags]
	public enum PresentFlags { }

	public enum Pool { Default = 0, Managed = 1, SystemMemory = 2 }

	public enum RenderState
	{
		ZEnable = 7, ZWriteEnable = 14, SourceBlend = 19, DestinationBlend = 20, CullMode = 22,
		AlphaBlendEnable = 27, SpecularEnable = 29, Lighting = 137, Ambient = 139, PointSize = 154,
		PointSizeMin = 155, PointSpriteEnable = 156, PointScaleEnable = 157, PointScaleA = 158,
		PointScaleB = 159, PointScaleC = 160, PointSizeMax = 166, BlendFactor = 193
	}

	public enum TextureStage { AlphaOperation = 4, AlphaArg1 = 5, AlphaArg2 = 6 }

	public enum TextureArgument { Diffuse = 0, Texture = 2 }

	public enum TextureOperation { SelectArg1 = 2 }

	public enum Blend { One = 2 }

	/// <summary>
	/// BlendCaps has no members in this stub, unlike SlimDX, which names one flag per blend factor.
	/// </summary>
	[Flags]
	public enum BlendCaps { }

	[Flags]
	public enum FilterCaps { MinLinear = 0x200, MagLinear = 0x2000000, MipLinear = 0x20000 }

	[Flags]
	public enum TextureCaps { SquareOnly = 0x20 }

	public enum SamplerState { AddressU = 1, AddressV = 2, BorderColor = 4, MagFilter = 5, MinFilter = 6, MipFilter = 7 }

	public enum TextureFilter { None = 0, Linear = 2 }

	public enum TextureAddress { Clamp = 3 }

	[Flags]
	public enum ClearFlags { Target = 1, ZBuffer = 2, Stencil = 4 }

	public enum TransformState { View = 2, Projection = 3, World = 256 }

	public enum Cull { None = 1, Counterclockwise = 3 }

	[Flags]
	public enum VertexFormat { None = 0, Position = 0x2, PositionRhw = 0x4, PositionNormal = 0x12, Diffuse = 0x40, Texture1 = 0x100 }

	public enum PrimitiveType { PointList = 1, LineList = 2, LineStrip = 3, TriangleList = 4, TriangleStrip = 5, TriangleFan = 6 }

	[Flags]
	public enum LockFlags { None = 0 }

	public enum DeclarationType { Float2 = 1, Float3 = 2, Float4 = 3, Color = 4, Unused = 17 }

	public enum DeclarationMethod { Default = 0 }

	public enum DeclarationUsage { Position = 0, Normal = 3, TextureCoordinate = 5, PositionTransformed = 9, Color = 10 }

	[Flags]
	public enum FX { DoNotSaveSamplerState = 0x4 }

	[Flags]
	public enum ShaderFlags { None = 0, OptimizationLevel3 = 0x8000 }

	public enum Filter { Default = -1, Point = 2, Linear = 3, Triangle = 4 }

	public enum ImageFileFormat { Png = 3 }

	[Flags]
	public enum MeshFlags { Use32Bit = 0x1, Managed = 0x220 }

	[Flags]
	public enum MeshOptimizeFlags { AttributeSort = 0x2000000 }

	[Flags]
	public enum SpriteFlags { AlphaBlend = 0x10 }

	public enum FontWeight { Normal = 400 }

	public enum CharacterSet { Default = 1 }

	public enum Precision { Default = 0 }

	public enum FontQuality { ClearType = 5 }

	public enum PitchAndFamily { Default = 0 }
}
