/*
 * Exercises Shader on a live Cg context from NewWindow with the engine's bundled shader sources.
 * The cases are a missing entry point, a parameter the program lacks, binding and unbinding a
 * fragment-only shader, and the values a Material pushes into vertex and tessellation parameters.
 * Error paths run inside ErrorBox, which closes the engine's message boxes and returns their text.
 * Each test can then check both that no exception escaped and what was reported.
 */
using System;
using Nostalgia.Enumerations;
using Nostalgia.Resources;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Xunit;
using static NostalgiaHelpers;
using ShaderResources = Nostalgia.Properties.ShaderResources;

public class ShaderTests
{
	[Fact]
	public void AMissingEntryTakesTheCgErrorPathNamingTheEntry()
	{
		using (var window = NewWindow())
		{
			Shader shader = new Shader(window.CgContext)
			{
				VertexShaderSource = ShaderResources.SkyboxShader,
				VertexShaderEntryFunction = "NoSuchVertexShader"
			};
			Exception thrown;
			// loaded starts true, so only a false return from Load can pass the check below.
			bool loaded = true;

			// Load runs inside ErrorBox so its boxes are closed and their captions and texts
			// collected, one per line.
			string box = ErrorBox(() => loaded = shader.Load(), out thrown);

			// The error boxes return, and Load reports the failure.
			Assert.Null(thrown);
			Assert.False(loaded);
			// The first line starts with the Cg compiler error, and the last ends with the
			// engine's own message about the vertex program.
			Assert.StartsWith("Cg error: CompilerError", box);
			Assert.Contains("NoSuchVertexShader", box);
			Assert.EndsWith("The vertex shader program could not be created.", box);
			Assert.False(shader.Loaded);
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AParameterTheSourceLacksTakesTheMismatchPath(bool ignoreMismatch)
	{
		using (var window = NewWindow())
		{
			Shader shader = new Shader(window.CgContext)
			{
				FragmentShaderSource = ShaderResources.SkyboxShader,
				FragmentShaderEntryFunction = "SkyboxFragmentShader"
			};
			// The fragment program has to load, so that a lookup miss is the only failure left.
			Assert.True(shader.Load());
			Exception thrown;

			// ignoreMismatch decides whether the unknown name shows a box.
			string box = ErrorBox(() => shader.Set(ShaderType.FragmentShader, "noSuchParameter", 1.0f, ignoreMismatch), out thrown);

			Assert.Null(thrown);
			if (ignoreMismatch)
			{
				// Silent, and the miss stays cached: a later strict lookup is silent too.
				Assert.Null(box);
				Assert.Null(shader.GetFragmentShaderParameter("noSuchParameter"));
			}
			else
			{
				Assert.Contains("The parameter noSuchParameter is unknown.", box);
			}
			// A parameter the source does declare, colorCube, is still found after the miss.
			Assert.NotNull(shader.GetFragmentShaderParameter("colorCube"));
		}
	}

	[Fact]
	public void AFragmentOnlyShaderUnbindsItsStage()
	{
		using (var window = NewWindow())
		{
			Shader shader = new Shader(window.CgContext)
			{
				FragmentShaderSource = ShaderResources.SkyboxShader,
				FragmentShaderEntryFunction = "SkyboxFragmentShader"
			};
			Assert.True(shader.Load());

			shader.Bind();
			// The private boundFragmentProgram flag records the bound stage. Unbind must clear it
			// for a shader that has only a fragment program.
			Assert.True(TestReflection.Field<bool>(shader, "boundFragmentProgram"));
			shader.Unbind();

			Assert.False(TestReflection.Field<bool>(shader, "boundFragmentProgram"));
		}
	}

	[Fact]
	public void ValuesTheMaterialSetsReachTheProgramsParameters()
	{
		using (var window = NewWindow())
		{
			Shader shader = new Shader(window.CgContext)
			{
				VertexShaderSource = ShaderResources.DefaultMeshShader,
				VertexShaderEntryFunction = "DefaultMeshVertexShader",
				TessellationControlShaderSource = ShaderResources.MeshTessellationShader,
				TessellationControlShaderEntryFunction = "DefaultMeshTessellationControlShader",
				TessellationEvaluationShaderSource = ShaderResources.MeshTessellationShader,
				TessellationEvaluationShaderEntryFunction = "DisplacementMeshTessellationEvaluationShader",
				FragmentShaderSource = ShaderResources.DefaultMeshShader,
				FragmentShaderEntryFunction = "OpaqueMeshFragmentShader"
			};
			Material material = new Material
			{
				Shader = shader,
				ShaderSurfaceMode = ShaderSurfaceMode.Displacement,
				TessellationInner = 3.0f,
				TessellationEdge = 5.0f,
				TextureScaleFactor = new Vector2(2.0f, 4.0f)
			};

			// Loading the material loads its shader and writes the material's values into the
			// program parameters.
			Assert.True(material.Load());

			// Displacement surface mode reaches the vertex program as the value 2.
			Assert.Equal(2, shader.GetVertexShaderParameter("shaderSurfaceMode").Value);
			Assert.Equal(3.0f, shader.GetTessellationControlShaderParameter("innerTessellationLevels").Value);
			Assert.Equal(5.0f, shader.GetTessellationControlShaderParameter("edgeTessellationLevels").Value);
			Assert.Equal(new Vector2(2.0f, 4.0f), shader.GetTessellationEvaluationShaderParameter("textureScaleFactor").Value);
			material.Unload();
		}
	}
}
