using System;

namespace Lighthouse.Window
{
	/// <summary>
	/// Starts the demo: DemoWindow does everything from its constructor.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			new DemoWindow();
		}
	}
}
