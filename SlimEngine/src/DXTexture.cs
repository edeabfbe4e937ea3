using System;

using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SlimEngine {
	/// <summary>
	/// Wrapper class for D3D texture. Supports on-fly-loading
	/// </summary>
	public class DXTexture : Resource, IDisposable {
		Texture dxtex;
		/// <summary>
		/// D3D texture
		/// </summary>
		public Texture Texture {
			get { return dxtex; }
			set {
				// The surface of the texture set before is released with it.
				if(Surface != null) Surface.Dispose();
				dxtex = value;
				if(value == null) {
					// Size keeps its last value when the texture is cleared; only Surface is
					// reset.
					Surface = null;
					return;
				}
				// Surface and Size are refreshed on every non-null assignment, so they always
				// describe the texture last set.
				Surface = dxtex.GetSurfaceLevel(0);
				Size = new Size(dxtex.GetLevelDescription(0).Width,
	 			dxtex.GetLevelDescription(0).Height);
			}
		}

		/// <summary>
		/// Surface of a top mipmap level, for RenderTargetable textures in particular,
		/// or null otherwise.
		/// </summary>
		protected Surface Surface { get; private set; }
		internal DXTexture(MyDevice device, string name) : base(name) {
		}
		internal DXTexture(MyDevice device, string name, Texture internalTex) : base(name) {
			Texture = internalTex;
		}
		/// <summary>
		/// Implicit texture conversion. If applied to null returns null. 
		/// </summary>
		public static implicit operator Texture(DXTexture dxtex) {
			if(dxtex == null) return null;
			return dxtex.Texture;
		}
		public override void Dispose() {
			// The D3D texture is owned here and released before the reference is dropped; base
			// then disposes the children.
			if(Texture != null) Texture.Dispose();
			Texture = null;
			base.Dispose();
		}

		/// <summary>
		/// Only visible for RenderTargets when it really has a backing surface, originally
		/// only used by RT.
		/// </summary>
		internal Surface GetOnlySurface() {
			if(Surface == null) return null;
			return Surface;
		}

		/// <summary>
		/// Gives the size of the texture's top mipmap level, in pixels.
		/// </summary>
		public Size Size { get; private set; }

		/// <summary>
		/// Used with atlases to preserve an original image's size, otherwise
		/// the same as Size
		/// </summary>
		public Size SourceImageSize { get; internal set; }
	}
}
