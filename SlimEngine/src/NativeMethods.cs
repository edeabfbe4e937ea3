using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

namespace SlimEngine
{
	internal static class NativeMethods
	{
		#region Methods

		/// <summary>
		/// The flags argument selects whether PeekMessage removes the message from the queue. The
		/// bool result reports whether a message was available.
		/// </summary>
		[DllImport("User32.dll", CharSet = CharSet.Auto, EntryPoint = "PeekMessage")]
		static extern bool PeekMessageUser32(out Message msg, IntPtr hWnd, uint messageFilterMin, uint messageFilterMax, uint flags);

		static bool lookedOnce;

		/// <summary>
		/// Without user32 (Mono off Windows): Mono raises Idle each time its own queue is empty, so
		/// the queue is reported empty on the first look and a message waiting on the next; the
		/// idle loop then renders one frame per Idle event.
		/// </summary>
		public static bool PeekMessage(out Message msg, IntPtr hWnd, uint messageFilterMin, uint messageFilterMax, uint flags)
		{
			msg = default(Message);
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				return PeekMessageUser32(out msg, hWnd, messageFilterMin, messageFilterMax, flags);
			}
			lookedOnce = !lookedOnce;
			return !lookedOnce;
		}

		#region Structs

		/// <summary>
		/// Field order and types must match the native MSG layout, because PeekMessage writes into
		/// this struct directly.
		/// </summary>
		public struct Message
		{
			public IntPtr hWnd;

			/// <summary>
			/// The message id, a 32-bit UINT in the native layout. Changing its type changes the
			/// struct layout.
			/// </summary>
			public uint msg;

			public IntPtr wParam;

			public IntPtr lParam;

			public uint time;

			public Point p;
		}
		#endregion

		#endregion
	}
}
