/*
 * Holds effect source for a pixel shader that multiplies each texel by the Color constant, in one
 * technique with one ps_2_0 pass.
 */
using SlimDX.Direct3D9;
using SlimDX;
using System.Drawing;

namespace SlimEngine
{
    public class ColoringPixelShader 
    {
        public const string Code =
@"
sampler Texture;
float4 Color;
float4 Coloring( float2 Tex : TEXCOORD0 ) : COLOR0
{
	return Color*tex2D(Texture,Tex);
}

technique TColoring
{
	pass P0
	{   
		pixelshader = compile ps_2_0 Coloring();
	}
}";
    }
}
