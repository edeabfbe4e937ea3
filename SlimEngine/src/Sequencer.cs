/*
 * Holds the timer given at construction in a private field.
 */
namespace SlimEngine {
	public class Sequencer {
		ITimer timer;
		public Sequencer(ITimer timer) {
			this.timer = timer;
		}
	}
}
