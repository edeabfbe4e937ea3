using System;
using System.Collections.Generic;
using SlimDX.Direct3D9;
using SlimDX;

namespace SlimEngine {
	/// <summary>
	/// Base class for all resources.
	/// Resources support chains of automatic reload on whole-device reinitialization.
	/// </summary>
	public abstract class Resource : IDisposable {
		readonly string name;
		public string Name{ get { return name; }}

		/// <summary>
		/// Resources that must be reloaded/disposed when this resource is reloaded/disposed.
		/// </summary>
		protected List<Resource> childResources = new List<Resource>();

		/// <summary>
		/// Initializes the resource specifying a name.
		/// </summary>
		/// <param name="name">Unique name of the resource</param>
		public Resource(string name) {
			this.name = name;
		}
		/// <summary>
		/// Initializes the resource using the type name as the resource name.
		/// </summary>
		public Resource() {
			name = this.GetType().Name;
		}

		/// <summary>
		/// Allocate device resources, or return from it.
		/// </summary>
		internal virtual void Load(MyDevice device) {
			// Children load after nothing of their own here; subclasses that call base.Load last
			// get their own device objects created before the children's.
			foreach(Resource r in childResources)
				r.Load(device);
		}
		
		/// <summary>
		/// Release all device-allocated resources.
		/// </summary>
		public virtual void Dispose() {
			// Children are disposed in list order; a child listed twice would be disposed twice.
			foreach(Resource r in childResources)
				r.Dispose();
		}

		public override string ToString() {
			return name;
		}

		/* shortcut */ public void Reload(MyDevice dev) { Dispose(); Load(dev); }
	}
}
