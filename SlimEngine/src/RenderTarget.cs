using System;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SlimEngine {
	/// <summary>
	/// Render targets are surfaces you can render to.
	/// Rendertargets can be multisampled. This includes targets that also serve as original
	/// render targets for effects.
	/// </summary>
	public class RenderTarget : Resource, IRenderTarget {
		/// <summary>
		/// Activate this RT.
		/// </summary>
		public void Activate() {
			// Skipping the switch when this target is already current avoids redundant device
			// calls; the depth surface is only rebound when the target changes.
			if(device.CurrentRenderTarget != this) {
				device.SetRenderTarget(0, this);
				if(DepthStencil == null) device.DepthStencilSurface = null;
				else device.DepthStencilSurface = DepthStencil;
			}
		}

		public void ActivateAndClear(Color clearColor) {
			Activate();
			ClearFlags cf = ClearFlags.Target;
			if(HasZBuffer)  cf |= ClearFlags.ZBuffer;
			// The depth buffer is cleared to 1.0, the far plane, and only when a depth surface
			// exists; the stencil value passed is 0.
			device.Clear(cf, clearColor.ToArgb(), 1.0f, 0);
		}

		/// <summary>
		/// Returns some info about the RT
		/// </summary>
		public override string ToString() {
			if(Texture != null && Texture.GetOnlySurface() != null) {
				return "RT " + Texture.Size.Width + " * " + Texture.Size.Height;
			} else return "RT";
		}
		/// <summary>
		/// Gets a D3D texture from the RT. Applicable if it is a texture RT.
		/// </summary>
		public DXTexture Texture { get; set; }

		/// <summary>
		/// Depth/stencil surface.
		/// </summary>
		internal Surface DepthStencil { get; set; }

		public bool IsMultisampled {
			get { return false; }
		}

		bool HasZBuffer { get { return DepthStencil != null; } }

		readonly MyDevice device;
		readonly int width, height;
		readonly Usage usage;
		readonly Format format;
		readonly Pool pool;
		/// <summary>
		/// The usage and pool arguments are stored but Load always creates a Default-pool
		/// render-target texture.
		/// </summary>
		internal RenderTarget(MyDevice device, int width, int height, Usage usage, Format format, Pool pool, Surface depthSurface) : base("RT") {
			this.width = width;
			this.height = height;
			this.usage = usage;
			this.format = format;
			this.pool = pool;
			DepthStencil = depthSurface;

			// Load runs before the null check, so a null device reaches texture creation first.
			Load(device);
			if(device == null) throw new Exception("Cannot create an RT with null device.");

			this.device = device;
		}

		internal override void Load(MyDevice device) {
			// A fresh EmptyTexture is created on each Load; Dispose must run first or the previous
			// one is left unreleased.
			Texture = new EmptyTexture(device, "Empty Texture", width, height, Usage.RenderTarget, format, Pool.Default);
			Size = Texture.Size;
		}

		/// <summary>
		/// Disposes Texture and the contained D3D Texture.
		/// Do not use an RT after disposing it.
		/// </summary>
		public override void Dispose() {
			if(Texture != null) Texture.Dispose();
			Texture = null;
		}
		/// <summary>
		/// Size of the RT.
		/// </summary>
		public Size Size { get; private set; }

		public Format Format { get { return Surface.Description.Format; }}

		/// <summary>
		/// Throws if Texture is null, e.g. after Dispose and before Load.
		/// </summary>
		public Surface Surface { get { return Texture.GetOnlySurface(); } }
	}
}
