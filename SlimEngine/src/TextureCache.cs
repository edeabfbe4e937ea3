using System.Collections.Generic;

namespace SlimEngine {
    /// <summary>
    /// Caches textures using the filenames.
    /// </summary>
    public class TextureCache : Dictionary<string, DXTexture> {
        /// <summary>
        /// Keys are the filenames and use the dictionary's default case-sensitive comparison.
        /// </summary>
        public TextureCache() { }
    }
}
