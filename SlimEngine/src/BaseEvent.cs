using System;

namespace SlimEngine {
	/// <summary>
	/// Subclasses decide timing through ShouldExecute; Execute only runs the action.
	/// </summary>
	public abstract class BaseEvent {
		/// <summary>
		/// Associated action to be performed.
		/// </summary>
		Action action;
		/// <summary>
		/// Checks whether the event should occur now and turns off the event if it should (unless this is a looped event).
		/// </summary>
		/// <param name="currentTime">Time.</param>
		public abstract bool ShouldExecute(float currentTime);
		public BaseEvent(Action action) {
			this.action = action;
		}
		/// <summary>
		/// Executes the event and the action.
		/// </summary>
		/// <param name="currentTime">Time.</param>
		public virtual void Execute(float currentTime) {
			// Throws if the action given was null.
			action();
		}
	}
}
