/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace SlimEngine {
	class PostprocessingChain {
		public PostprocessingChain() {
		}
	}
}
