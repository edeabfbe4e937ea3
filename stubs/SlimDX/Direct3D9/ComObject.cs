// Stand-in for the ComObject base of the Direct3D 9 objects; here it only tracks disposal.
using System;

namespace SlimDX.Direct3D9
{
	public abstract class ComObject : IDisposable
	{
		public bool Disposed { get; private set; }

		public virtual void Dispose()
		{
			Disposed = true;
		}
	}
}
