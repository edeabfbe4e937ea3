/*
 * Pairs the depth-test switch with the depth-write switch; the presets cover both on, both off,
 * and testing without writing.
 */
namespace SlimEngine {
	public struct DepthBufferState {
		public bool ZEnable;
		public bool ZWriteEnable;
		public DepthBufferState(bool zenable, bool zwriteenable) {
			ZEnable = zenable;
			ZWriteEnable = zwriteenable;
		}

		public static DepthBufferState ReadWrite = new DepthBufferState(true, true);
		public static DepthBufferState None = new DepthBufferState(false, false);
		public static DepthBufferState Read = new DepthBufferState(true, false);
	}
}
