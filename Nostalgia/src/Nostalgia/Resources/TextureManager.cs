using System.Collections.Generic;
using OpenTK.Graphics.OpenGL;

namespace Nostalgia.Resources
{
    /// <summary>
    /// Creates, loads and owns the textures of a window; Remove and Unload both unload and drop
    /// them. With Debug on, Next and Previous step through the 2D textures that the texture
    /// debug view shows.
    /// </summary>
    public class TextureManager
    {
        private readonly List<Texture> textures = new List<Texture>();
        private readonly List<Texture2D> textures2D = new List<Texture2D>();
        private bool debug;
        private int debugIndex;

        #region Properties

        public bool Debug
        {
            get { return debug; }
            set { debug = value; }
        }

        /// <summary>
        /// The 2D texture the debug view shows, or null when there is none.
        /// </summary>
        public Texture2D DebugTexture
        {
            get { return textures2D.Count == 0 ? null : textures2D[debugIndex % textures2D.Count]; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each call creates and loads a new texture: from the file, or empty at width × height
        /// when fileName is null.
        /// </summary>
        public Texture2D GetTexture2D(string fileName = null, string name = "", int width = 0, int height = 0,
            bool setParameters = true, bool generateMipmaps = false, bool repeat = false,
            PixelInternalFormat internalformat = PixelInternalFormat.Rgba, PixelFormat format = PixelFormat.Bgra,
            PixelType type = PixelType.UnsignedByte, bool shadowMap = false, bool framebufferTexture = false, int multisampling = 0)
        {
            Texture2D result = new Texture2D(fileName, name, width, height, setParameters, generateMipmaps, repeat,
                internalformat, format, type, shadowMap, framebufferTexture, multisampling);
            result.Load();
            textures.Add(result);
            textures2D.Add(result);
            return result;
        }

        public Texture1D GetTexture1D(string fileName, string name, bool generateMipmaps = false,
            PixelInternalFormat internalformat = PixelInternalFormat.Rgba, PixelFormat format = PixelFormat.Bgra,
            PixelType type = PixelType.UnsignedByte)
        {
            Texture1D result = new Texture1D(fileName, name, generateMipmaps, internalformat, format, type);
            result.Load();
            textures.Add(result);
            return result;
        }

        /// <summary>
        /// The faces stay textures of their own.
        /// </summary>
        public TextureCube GetTextureCube(Texture2D[] faces, string name)
        {
            TextureCube result = new TextureCube(faces, name);
            result.Load();
            textures.Add(result);
            return result;
        }

        /// <summary>
        /// Steps the debug view to the next 2D texture, after the last back to the first.
        /// </summary>
        public void Next()
        {
            if (textures2D.Count > 0)
            {
                debugIndex = (debugIndex % textures2D.Count + 1) % textures2D.Count;
            }
        }

        public void Previous()
        {
            if (textures2D.Count > 0)
            {
                debugIndex = (debugIndex % textures2D.Count + textures2D.Count - 1) % textures2D.Count;
            }
        }

        /// <summary>
        /// Only a texture held by this manager is unloaded; null or foreign ones are ignored.
        /// </summary>
        public void Remove(Texture texture)
        {
            if (texture != null && textures.Remove(texture))
            {
                texture.Unload();
                textures2D.Remove(texture as Texture2D);
            }
        }

        public void Unload()
        {
            for (int i = textures.Count - 1; i >= 0; i--)
            {
                Remove(textures[i]);
            }
        }

        #endregion
    }
}
