/*
 * Pairs a render target with an in-use flag; Free clears the flag, and only this assembly can set
 * it.
 */
namespace SlimEngine {
	public class PPRenderTarget {
		public RenderTarget RT { get; private set; }

		bool inUse;
		public bool InUse {
			get { return inUse; }
			internal set { inUse = value; }
		}

		public PPRenderTarget(RenderTarget rt) {
			RT = rt;
		}

		public void Free() {
			InUse = false;
		}

		public override string ToString() {
			return RT.ToString();
		}
	}
}
