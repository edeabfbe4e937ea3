// Stand-in for SlimDX.Direct3D9.ResultCode and Direct3D9Exception: Direct3D 9's result codes, and
// the exception a failed call throws.
using System;

namespace SlimDX.Direct3D9
{
	public static class ResultCode
	{
		public static readonly Result Success = new Result(0, "S_OK", "The operation succeeded.");
		public static readonly Result DeviceLost = new Result(unchecked((int)0x88760868), "D3DERR_DEVICELOST", "The device has been lost.");
		public static readonly Result DeviceNotReset = new Result(unchecked((int)0x88760869), "D3DERR_DEVICENOTRESET", "The device has been lost but can be reset.");
		/// <summary>
		/// NotAvailable and InvalidCall are internal in this stub, unlike SlimDX, where these
		/// result codes are public.
		/// </summary>
		internal static readonly Result NotAvailable = new Result(unchecked((int)0x8876086A), "D3DERR_NOTAVAILABLE", "The queried technique is not supported.");
		internal static readonly Result InvalidCall = new Result(unchecked((int)0x8876086C), "D3DERR_INVALIDCALL", "The method call is invalid.");
		public static readonly Result WasStillDrawing = new Result(unchecked((int)0x8876021C), "D3DERR_WASSTILLDRAWING", "The device was still drawing.");
		public static readonly Result OutOfVideoMemory = new Result(unchecked((int)0x8876017C), "D3DERR_OUTOFVIDEOMEMORY", "There is not enough video memory.");
	}

	[Serializable]
	public class Direct3D9Exception : Exception
	{
		public Direct3D9Exception(Result result)
			: base(result.Name + ": " + result.Description)
		{
		}
	}
}
