// Stand-in for SlimDX.Direct3D9.Direct3D: the adapter queries of a headless device with one adapter
// in a 32-bit display mode; it answers the format and multisample checks by Direct3D 9's rules.
using System;

namespace SlimDX.Direct3D9
{
	public class Direct3D : ComObject
	{
		/// <summary>
		/// Multisample types the adapter offers; like most Direct3D 9 hardware, the even counts
		/// between them (6, 10, 12) are missing.
		/// </summary>
		static readonly MultisampleType[] multisampleTypes = { MultisampleType.None, MultisampleType.TwoSamples, MultisampleType.FourSamples, MultisampleType.EightSamples };

		public DisplayMode GetAdapterDisplayMode(int adapter)
		{
			return new DisplayMode { Format = Format.X8R8G8B8 };
		}

		public bool CheckDeviceFormat(int adapter, DeviceType deviceType, Format adapterFormat, Usage usage, ResourceType resourceType, Format checkFormat)
		{
			Result result;
			return CheckDeviceFormat(adapter, deviceType, adapterFormat, usage, resourceType, checkFormat, out result);
		}

		/// <summary>
		/// Depth formats are supported for depth-stencil use only, all other known formats for
		/// everything else.
		/// </summary>
		public bool CheckDeviceFormat(int adapter, DeviceType deviceType, Format adapterFormat, Usage usage, ResourceType resourceType, Format checkFormat, out Result result)
		{
			bool supported = adapter == 0 && checkFormat != Format.Unknown && IsDepthFormat(checkFormat) == ((usage & Usage.DepthStencil) != 0);
			result = supported ? ResultCode.Success : ResultCode.NotAvailable;
			return supported;
		}

		public bool CheckDepthStencilMatch(int adapter, DeviceType deviceType, Format adapterFormat, Format renderTargetFormat, Format depthStencilFormat)
		{
			return adapter == 0 && IsDepthFormat(depthStencilFormat);
		}

		public bool CheckDeviceMultisampleType(int adapter, DeviceType deviceType, Format surfaceFormat, bool windowed, MultisampleType multisampleType)
		{
			return adapter == 0 && surfaceFormat != Format.Unknown && Array.IndexOf(multisampleTypes, multisampleType) >= 0;
		}

		internal static bool IsDepthFormat(Format format)
		{
			return format == Format.D16 || format == Format.D24S8 || format == Format.D24X4S4 || format == Format.D24SingleS8;
		}
	}

	public struct DisplayMode
	{
		public Format Format;
	}
}
