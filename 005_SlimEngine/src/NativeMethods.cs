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
		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		public static extern bool PeekMessage(out Message msg, IntPtr hWnd, uint messageFilterMin, uint messageFilterMax, uint flags);

		#region Structs

		/// <summary>
		/// Field order and types must match the native MSG layout, because PeekMessage writes into
		/// this struct directly.
		/// </summary>
		public struct Message
		{
			public IntPtr hWnd;

			/// <summary>
			/// Sits in the message-id slot of the native layout. Changing its type changes the
			/// struct layout.
			/// </summary>
			public System.Windows.Forms.Message msg;

			public IntPtr wParam;

			public IntPtr lParam;

			public uint time;

			public Point p;
		}
		#endregion

		#endregion
	}
}
