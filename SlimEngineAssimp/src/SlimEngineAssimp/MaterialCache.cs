/*
 * Dictionary from a string key to a Direct3D9 extended material, with no added behaviour.
 */
using System.Collections.Generic;
using SlimDX.Direct3D9;

namespace SlimEngineAssimp
{
	internal class MaterialCache : Dictionary<string, ExtendedMaterial>
	{
	}
}
