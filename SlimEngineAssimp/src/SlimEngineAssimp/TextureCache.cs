/*
 * Maps texture names to loaded textures; AssimpModel keys it by the name written in each material.
 */
using System.Collections.Generic;
using SlimEngine;

namespace SlimEngineAssimp
{
	public class TextureCache : Dictionary<string, DXTexture>
	{
	}
}
