using System;

namespace SlimEngine
{
	/// <summary>
	/// An exception to indicate that a requested operation isn't supported.
	/// </summary>
	[Serializable]
	public class SlimNotSupportedException : SlimException
	{
		#region Constructors
		/// <summary>
		/// Creates a new instance of the <see cref="SlimNotSupportedException">SlimNotSupportedException</see> class.
		/// </summary>
		public SlimNotSupportedException()
		{

		}

		/// <summary>
		/// Creates a new instance of the <see cref="SlimNotSupportedException">SlimNotSupportedException</see> class.
		/// </summary>
		/// <param name="message">A reason of why the exception occurred.</param>
		public SlimNotSupportedException(string message)
			: base(message)
		{

		}

		/// <summary>
		/// Creates a new instance of the <see cref="SlimNotSupportedException">SlimNotSupportedException</see> class.
		/// </summary>
		/// <param name="message">A reason of why the exception occurred.</param>
		/// <param name="inner">The inner exception.</param>
		public SlimNotSupportedException(string message, Exception inner)
			: base(message, inner)
		{

		}

		/// <summary>
		/// Creates a new instance of the <see cref="SlimNotSupportedException">SlimNotSupportedException</see> class.
		/// </summary>
		/// <param name="info">A <see cref="System.Runtime.Serialization.SerializationInfo">SerializationInfo</see> object that contains the data needed to serialize or deserialize this exception.</param>
		/// <param name="context">A <see cref="System.Runtime.Serialization.StreamingContext">StreamingContext</see> object that provides context for the current operation.</param>
		protected SlimNotSupportedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
