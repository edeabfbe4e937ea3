/*
 * Turns a set of surface parameters and texture maps into shader state for drawing. Properties are
 * set first, then Load loads the shader and packs the scalar and enum values into a
 * MaterialStruct. It copies that struct into unmanaged memory, builds a Cg buffer from it and
 * calls BindOnce to wire the buffer, tessellation values and texture samplers into the shader.
 * Each draw then brackets its work with BindMaterial and Unbind, and Unload disposes the buffer
 * and the shader. Values are copied into the buffer only during Load, so coefficient changes made
 * afterwards never reach the shader's material block.
 */
using System;
using System.Runtime.InteropServices;

using CgNet;
using CgNet.GL;

using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

using Nostalgia.Extensions;
using Nostalgia.Enumerations;
using Nostalgia.Tools;

namespace Nostalgia.Resources
{
	public class Material : IResource
	{
		/// <summary>
		/// Stays null until Load succeeds, is passed to the shader as the fragment block "material"
		/// in BindOnce, and is disposed in Unload.
		/// </summary>
		private CgNet.Buffer ubo;
		private float fresnelBias;
		private float fresnelPower;
		private float fresnelScale;
		/// <summary>
		/// These four defaults land in LightCoefficients in the order ke, ka, kd, ks, giving (0,
		/// 0.5, 1, 0.1) when none is changed.
		/// </summary>
		private float ke = 0;
		private float ka = 0.5f;
		private float kd = 1;
		private float ks = 0.1f;
		private LightingMode lightingMode;
		/// <summary>
		/// Rebuilt from the current field values on every Load call, then marshalled into the
		/// buffer.
		/// </summary>
		private MaterialStruct materialStruct;

		private MaterialType materialType;

		private float parallaxBias = 0.5f;

		private float parallaxScale = 0.01f;
		private Shader shader;

		private float shininess = 1.0f;
		private float displacementBias = -0.5f;
		private float displacementStrength = 1.0f;

		/// <summary>
		/// Copied unchanged into MaterialStruct.SolidColor, so its four components keep their
		/// order.
		/// </summary>
		private Vector4 solidColor = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
		private ShaderSpecularMode shaderSpecularMode;
		private ShaderSurfaceMode shaderSurfaceMode;
		private float tessellationEdge = 1.0f;
		private float tessellationInner = 1.0f;
		private int tessellationPatchSize = 3;

		private Vector2 textureScaleFactor = new Vector2(1.0f, 1.0f);

		/*
		 * Texture maps
		 */
		private Texture2D colorMap;
		/// <summary>
		/// Each map stays null until assigned; BindMaterial, BindOnce and Unbind skip a null map
		/// entirely.
		/// </summary>
		private Texture2D heightMap;
		private Texture2D normalMap;
		private Texture2D specularMap;
		private TextureCube colorCube;
		private TextureCube diffuseLightingCube;
		private TextureCube specularLightingCube;

		public TextureCube ColorCube
		{
			get { return colorCube; }
			set
			{
				// Like the other texture map setters, this rejects null, so a map can be replaced
				// once assigned but never cleared.
				if (value == null)
				{
					throw new ApplicationException(
						"The cube map of a material must not be set null.");
				}

				colorCube = value;
			}
		}

		public Texture2D ColorMap
		{
			get { return colorMap; }
			set
			{
				if (value == null)
				{
					throw new ApplicationException(
						"The color map of a material must not be set null.");
				}

				colorMap = value;
			}
		}

		/// <summary>
		/// Unlike the map setters, both lighting cubes accept null; skybox binding then simply does
		/// not happen, because it needs both cubes.
		/// </summary>
		public TextureCube DiffuseLightingCube
		{
			get { return diffuseLightingCube; }
			set { diffuseLightingCube = value; }
		}

		public float DisplacementBias
		{
			get { return displacementBias; }
			set { displacementBias = value; }
		}

		public float DisplacementStrength
		{
			get { return displacementStrength; }
			set { displacementStrength = value; }
		}

		public float FresnelBias
		{
			get { return fresnelBias; }
			set { fresnelBias = value; }
		}

		public float FresnelPower
		{
			get { return fresnelPower; }
			set { fresnelPower = value; }
		}

		public float FresnelScale
		{
			get { return fresnelScale; }
			set { fresnelScale = value; }
		}

		public Texture2D HeightMap
		{
			get { return heightMap; }
			set
			{
				if (value == null)
				{
					throw new ApplicationException(
						"The displacement map of a material must not be set null.");
				}

				heightMap = value;
			}
		}

		public float Ka
		{
			get { return ka; }
			set { ka = value; }
		}

		public float Kd
		{
			get { return kd; }
			set { kd = value; }
		}

		public float Ke
		{
			get { return ke; }
			set { ke = value; }
		}

		public float Ks
		{
			get { return ks; }
			set { ks = value; }
		}

		public LightingMode LightingMode
		{
			get { return lightingMode; }
			set { lightingMode = value; }
		}

		public MaterialType MaterialType
		{
			get { return materialType; }
			set { materialType = value; }
		}

		public Texture2D NormalMap
		{
			get { return normalMap; }
			set
			{
				if (value == null)
				{
					throw new ApplicationException(
						"The normal map of a material must not be set null.");
				}

				normalMap = value;
			}
		}

		public float ParallaxBias
		{
			get { return parallaxBias; }
			set { parallaxBias = value; }
		}

		public float ParallaxScale
		{
			get { return parallaxScale; }
			set { parallaxScale = value; }
		}

		/// <summary>
		/// The setter rejects null, but a failed Load writes the field directly and leaves it null
		/// afterwards.
		/// </summary>
		public Shader Shader
		{
			get { return shader; }
			set
			{
				if (value == null)
				{
					throw new ApplicationException(
						"The shader of a material must not be null.");
				}

				shader = value;
			}
		}

		public ShaderSpecularMode ShaderSpecularMode
		{
			get { return shaderSpecularMode; }
			set { shaderSpecularMode = value; }
		}

		public ShaderSurfaceMode ShaderSurfaceMode
		{
			get { return shaderSurfaceMode; }
			set { shaderSurfaceMode = value; }
		}

		public float Shininess
		{
			get { return shininess; }
			set { shininess = value; }
		}

		public Vector4 SolidColor
		{
			get { return solidColor; }
			set { solidColor = value; }
		}

		public TextureCube SpecularLightingCube
		{
			get { return specularLightingCube; }
			set { specularLightingCube = value; }
		}

		public Texture2D SpecularMap
		{
			get { return specularMap; }
			set
			{
				if (value == null)
				{
					throw new ApplicationException(
						"The specular map of a material must not be set null.");
				}

				specularMap = value;
			}
		}

		public float TessellationEdge
		{
			get { return tessellationEdge; }
			set { tessellationEdge = value; }
		}

		public float TessellationInner
		{
			get { return tessellationInner; }
			set { tessellationInner = value; }
		}

		public int TessellationPatchSize
		{
			get { return tessellationPatchSize; }
			set { tessellationPatchSize = value; }
		}

		public Vector2 TextureScaleFactor
		{
			get { return textureScaleFactor; }
			set { textureScaleFactor = value; }
		}

		public void BindMaterial()
		{
			BindMaterial(this.shader);
		}

		/// <summary>
		/// Binds the textures for one draw; materialType selects either the 2D color map or the
		/// color cube, never both. The normal, specular and height maps are bound whenever they are
		/// present.
		/// </summary>
		public void BindMaterial(Shader shader)
		{
			if (materialType == MaterialType.Texture2D && colorMap != null)
			{
				ColorMap.Bind();
			}
			else if (materialType == MaterialType.TextureCube && colorCube != null)
			{
				colorCube.Bind();
			}

			if (normalMap != null)
			{
				normalMap.Bind();
			}

			if (specularMap != null)
			{
				specularMap.Bind();
			}

			if (heightMap != null)
			{
				heightMap.Bind();
			}

			// Tests only the Skybox bit, so a mode that combines Skybox with other flags still
			// passes; the two cubes go to the fixed units 0 and 1.
			if ((lightingMode & LightingMode.Skybox) == LightingMode.Skybox &&
			    specularLightingCube != null && diffuseLightingCube != null)
			{
				specularLightingCube.Bind(TextureUnit.Texture0);
				diffuseLightingCube.Bind(TextureUnit.Texture1);
			}
		}

		public void BindOnce()
		{
			BindOnce(shader);
		}

		/// <summary>
		/// Pushes the buffer, tessellation levels, surface mode and sampler indices into the given
		/// shader. It needs ubo, so it must run after the buffer has been created in Load.
		/// </summary>
		public void BindOnce(Shader shader)
		{
			shader.SetBuffer(ShaderType.FragmentShader, "material", ubo, true);

			// Tessellation values are sent only to shaders that report tessellation stages; other
			// shaders receive none of the three.
			if (shader.UsesTessellation == true)
			{
				shader.Set(ShaderType.TessEvaluationShader, "textureScaleFactor",
				           textureScaleFactor, true);
				shader.Set(ShaderType.TessControlShader, "innerTessellationLevels",
				           TessellationInner, true);
				shader.Set(ShaderType.TessControlShader, "edgeTessellationLevels",
				           TessellationEdge, true);
			}

			// The enum is sent as its integer value because the shader parameter is numeric.
			shader.Set(ShaderType.VertexShader, "shaderSurfaceMode",
			           Convert.ToInt32(shaderSurfaceMode), true);

			// Mirrors the choice made in BindMaterial, so the sampler name set here matches the
			// texture that was bound.
			if (materialType == MaterialType.Texture2D && colorMap != null)
			{
				shader.SetTexture(ShaderType.FragmentShader, "colorMap", colorMap.TextureIndex, true);
			}
			else if (MaterialType == MaterialType.TextureCube && colorCube != null)
			{
				shader.SetTexture(ShaderType.FragmentShader, "colorCube", colorCube.TextureIndex, true);
			}

			if (normalMap != null)
			{
				shader.SetTexture(ShaderType.FragmentShader, "normalMap", normalMap.TextureIndex, true);

				// In displacement mode the tessellation evaluation stage also samples the normal
				// map, so the same texture index is set for both stages.
				if (shaderSurfaceMode == ShaderSurfaceMode.Displacement)
				{
					shader.SetTexture(ShaderType.TessEvaluationShader, "normalMap", normalMap.TextureIndex, true);
				}
			}

			if (specularMap != null)
			{
				shader.SetTexture(ShaderType.FragmentShader, "specularMap", specularMap.TextureIndex, true);
			}

			// The height map is routed by surface mode: in Displacement it goes to tessellation
			// evaluation together with bias and strength, and in ParallaxMapping it goes to the
			// fragment stage. In any other mode it is not set.
			if (heightMap != null)
			{
				if (shaderSurfaceMode == ShaderSurfaceMode.Displacement)
				{
					shader.SetTexture(ShaderType.TessEvaluationShader, "heightMap", heightMap.TextureIndex, true);
					shader.Set(ShaderType.TessEvaluationShader, "displacementBias",
					           displacementBias, true);
					shader.Set(ShaderType.TessEvaluationShader, "displacementStrength",
					           displacementStrength, true);
				}

				if (shaderSurfaceMode == ShaderSurfaceMode.ParallaxMapping)
				{
					shader.SetTexture(ShaderType.FragmentShader, "heightMap", heightMap.TextureIndex, true);
				}
			}
		}

		/// <summary>
		/// Returns false without creating a buffer if the shader fails to load. On success it packs
		/// the fields, uploads them and runs BindOnce.
		/// </summary>
		public bool Load()
		{
			// On failure the shader is unloaded and the field is nulled directly, bypassing the
			// setter's null check.
			if (Shader.Load() == false)
			{
				Shader.Unload();
				shader = null;

				return false;
			}

			materialStruct = new MaterialStruct();

			materialStruct.FresnelCoefficients =
				new Vector4(fresnelBias, fresnelPower, fresnelScale, 0.0f);

			materialStruct.LightCoefficients =
				new Vector4(ke, ka, kd, ks);

			// Enum values are widened to four ints with three zero fills; for example an enum
			// whose integer value is 2 becomes (2, 0, 0, 0).
			materialStruct.LightingMode =
				new Vector4i(Convert.ToInt32(lightingMode), 0, 0, 0);

			materialStruct.MaterialType =
				new Vector4i(Convert.ToInt32(materialType), 0, 0, 0);

			materialStruct.ParallaxCoefficients =
				new Vector4(parallaxBias, parallaxScale, 0.0f, 0.0f);

			materialStruct.ShaderSurfaceMode =
				new Vector4i(Convert.ToInt32(shaderSurfaceMode), 0, 0, 0);

			materialStruct.ShaderSpecularMode =
				new Vector4i(Convert.ToInt32(shaderSpecularMode), 0, 0, 0);

			materialStruct.Shininess =
				new Vector4(shininess, 0.0f, 0.0f, 0.0f);

			materialStruct.SolidColor = solidColor;

			// Only X and Y carry data; the last two components are zero padding.
			materialStruct.TextureScaleFactor =
				new Vector4(textureScaleFactor.X, textureScaleFactor.Y, 0.0f, 0.0f);

			// The block is sized exactly to the struct; the finally frees it whether buffer
			// creation or BindOnce succeeds or throws.
			IntPtr unmanagedMaterial =
				Marshal.AllocHGlobal(Marshal.SizeOf(materialStruct));

			try
			{
				Marshal.StructureToPtr(materialStruct, unmanagedMaterial, false);

				// The buffer is created in the shader's Cg context from the marshalled bytes, with
				// a static-draw usage hint.
				ubo = CgNet.Buffer.Create(Shader.CgContext,
				                    Marshal.SizeOf(materialStruct), unmanagedMaterial,
				                    BufferUsage.StaticDraw);

				BindOnce();
			}
			finally
			{
				Marshal.FreeHGlobal(unmanagedMaterial);
			}

			return true;
		}

		/// <summary>
		/// Releases textures in the reverse order of BindMaterial, using the same null and Skybox
		/// conditions. It then clears the uniform buffer binding point.
		/// </summary>
		public void Unbind()
		{
			if ((lightingMode & LightingMode.Skybox) == LightingMode.Skybox &&
			    specularLightingCube != null && diffuseLightingCube != null)
			{
				specularLightingCube.Unbind();
				diffuseLightingCube.Unbind();
			}

			if (heightMap != null)
			{
				heightMap.Unbind();
			}

			if (specularMap != null)
			{
				specularMap.Unbind();
			}

			if (normalMap != null)
			{
				normalMap.Unbind();
			}

			if (materialType == MaterialType.Texture2D && colorMap != null)
			{
				colorMap.Unbind();
			}
			else if (materialType == MaterialType.TextureCube && colorCube != null)
			{
				colorCube.Unbind();
			}

			GL.BindBuffer(BufferTarget.UniformBuffer, 0);
		}

		/// <summary>
		/// Disposes the buffer before unloading the shader that references it.
		/// </summary>
		public void Unload()
		{
			ubo.Dispose();
			Shader.Unload();
		}

		/// <summary>
		/// Field order fixes the byte layout that StructureToPtr writes, so it must match the
		/// shader's material block declaration. Every member is a four-component vector, and
		/// scalars and enums fill only the first component.
		/// </summary>
		public struct MaterialStruct
		{
			public Vector4 FresnelCoefficients;
			public Vector4 LightCoefficients;
			public Vector4 ParallaxCoefficients;
			public Vector4 Shininess;
			public Vector4 SolidColor;
			public Vector4 TextureScaleFactor;
			public Vector4i LightingMode;
			public Vector4i MaterialType;
			public Vector4i ShaderSurfaceMode;
			public Vector4i ShaderSpecularMode;
		}
	}
}
