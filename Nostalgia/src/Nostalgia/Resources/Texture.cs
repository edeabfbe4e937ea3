using OpenTK.Graphics.OpenGL;

namespace Nostalgia.Resources
{
    /// <summary>
    /// What the 1D, 2D and cube textures share: an OpenGL texture object bound to a texture unit.
    /// Index -1 means not loaded; Load creates the object and Unload deletes it.
    /// </summary>
    public abstract class Texture : IResource
    {
        /// <summary>
        /// The unit of the last Bind, which Unbind clears.
        /// </summary>
        private TextureUnit boundUnit = TextureUnit.Texture0;
        private string name;
        private TextureUnit textureBindIndex = TextureUnit.Texture0;
        protected int textureIndex = -1;

        protected Texture(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Name of the texture, shown by the texture debug view.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// The unit that Bind without an argument binds to.
        /// </summary>
        public TextureUnit TextureBindIndex
        {
            get { return this.textureBindIndex; }
            set { this.textureBindIndex = value; }
        }

        /// <summary>
        /// OpenGL name of the texture object.
        /// </summary>
        public int TextureIndex
        {
            get { return this.textureIndex; }
        }

        /// <summary>
        /// The OpenGL target the texture is bound to.
        /// </summary>
        public abstract TextureTarget Target { get; }

        public void Bind()
        {
            Bind(this.textureBindIndex);
        }

        public void Bind(TextureUnit unit)
        {
            this.boundUnit = unit;
            GL.ActiveTexture(unit);
            GL.BindTexture(this.Target, this.textureIndex);
        }

        /// <summary>
        /// Clears the unit of the last Bind and leaves unit 0 active.
        /// </summary>
        public void Unbind()
        {
            GL.ActiveTexture(this.boundUnit);
            GL.BindTexture(this.Target, 0);
            GL.ActiveTexture(TextureUnit.Texture0);
        }

        public abstract bool Load();

        public virtual void Unload()
        {
            if (this.textureIndex != -1)
            {
                GL.DeleteTextures(1, ref this.textureIndex);
                this.textureIndex = -1;
            }
        }

        /// <summary>
        /// Sets linear filtering, with mipmaps when asked for, and repeat or clamp-to-edge wrapping
        /// on the bound texture.
        /// </summary>
        protected void SetParameters(bool mipmaps, bool repeat)
        {
            GL.TexParameter(this.Target, TextureParameterName.TextureMinFilter, (int)(mipmaps ? TextureMinFilter.LinearMipmapLinear : TextureMinFilter.Linear));
            GL.TexParameter(this.Target, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            int wrap = (int)(repeat ? TextureWrapMode.Repeat : TextureWrapMode.ClampToEdge);
            GL.TexParameter(this.Target, TextureParameterName.TextureWrapS, wrap);
            GL.TexParameter(this.Target, TextureParameterName.TextureWrapT, wrap);
            GL.TexParameter(this.Target, TextureParameterName.TextureWrapR, wrap);
        }

        /// <summary>
        /// Turns a path written with backslashes into one that System.Drawing opens here.
        /// </summary>
        protected static string LocalPath(string fileName)
        {
            return fileName.Replace('\\', System.IO.Path.DirectorySeparatorChar);
        }
    }
}
