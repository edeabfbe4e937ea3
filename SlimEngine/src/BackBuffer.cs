/*
 * Wraps the device's back buffer and its depth/stencil surface as a render target. The constructor
 * records whether multisampling is active, then calls Load to fetch both surfaces and the size.
 * Activate and ActivateAndClear bind these surfaces to render target slot 0, and the clear flags
 * follow which surfaces exist.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace SlimEngine {
	public class BackBuffer : Resource, IRenderTarget {
		MyDevice device;

		internal BackBuffer(MyDevice device) : base("Backbuffer") {
			this.device = device;
			isMultisampled = device.MultisamplingActive;
			Load(device);
			// The stencil check reads the depth surface from Load; a device without one has no
			// stencil.
			HasStencil = DepthStencilSurface != null && SlimUtility.HasFormatStencil(DepthStencilSurface.Description.Format);
		}
		public Surface DepthStencilSurface;
		/// <summary>
		/// The back buffer has no texture, so reading this always throws NotSupportedException.
		/// </summary>
		public DXTexture Texture { get { throw new NotSupportedException(); } }
		public void Activate() {
			Set();
		}
		private void Set() {
			// Binding is skipped when this is already the current target, so the depth surface is
			// swapped only when the render target changes.
			if(device.CurrentRenderTarget != this) {
				device.SetRenderTarget(0, this);
					device.DepthStencilSurface = DepthStencilSurface;
			}
		}

		public void ActivateAndClear(Color backgroundColor) {
			Set();
			ClearFlags cf = ClearFlags.Target;
			if(DepthStencilSurface != null)  cf |= ClearFlags.ZBuffer;
			// For example, a depth surface in a stencil format gives Target, ZBuffer and Stencil;
			// depth clears to 1.0 and stencil to 0.
			if(HasStencil) cf |= ClearFlags.Stencil;
			device.Clear(cf, (Color4)backgroundColor, 1.0f, 0);
		}
		public Size Size {
			get; private set;
		}

		public override void Dispose() {
			if(DepthStencilSurface != null) DepthStencilSurface.Dispose();
			if(backBufferSurface != null) backBufferSurface.Dispose();
			DepthStencilSurface = null;
			backBufferSurface = null;
		}

		Surface backBufferSurface;
		bool isMultisampled;

		public readonly bool HasStencil;

		public Surface Surface { get { return backBufferSurface; }}
		public Format Format { get { return backBufferSurface.Description.Format; }}
		public bool IsMultisampled { get { return isMultisampled; } }
		internal override void Load(MyDevice device) {
			 backBufferSurface = device.GetBackBuffer(0, 0);
			if(device.HasDepthStencilSurface) {
				DepthStencilSurface = device.DepthStencilSurface;
			} else DepthStencilSurface = null;
			Size = new Size(backBufferSurface.Description.Width, backBufferSurface.Description.Height);
			base.Load(device);
		}
	}
}
