using System;
using System.Reflection;
using System.Windows.Forms;
using Nostalgia.Enumerations;
using Nostalgia.Resources;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using Xunit;
using ShaderResources = Nostalgia.Properties.ShaderResources;

public class ShaderTests
{
	/// <summary>
	/// A Nostalgia window gives the GL context and the Cg context with the engine's error handler.
	/// </summary>
	private static Nostalgia.Windows.Window NewWindow()
	{
		return new Nostalgia.Windows.Window(64, 64, GraphicsMode.Default, "ShaderTests", GameWindowFlags.Default, VSyncMode.Off);
	}

	/// <summary>
	/// Runs the action, closing the error box it shows; returns the box's caption and text, or null.
	/// </summary>
	private static string ErrorBox(Action action, out Exception thrown)
	{
		string box = null;
		thrown = null;
		using (Timer timer = new Timer { Interval = 50 })
		{
			timer.Tick += (sender, e) =>
			{
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
				{
					// Mono's message box keeps its text in this field.
					FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					if (text != null)
					{
						box = form.Text + ": " + text.GetValue(form);
						form.Close();
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			catch (Exception exception)
			{
				thrown = exception;
			}
		}
		return box;
	}

	[Fact]
	public void ShippedShaderSourceHoldsTheEntriesTheCodeAsksFor()
	{
		using (var window = NewWindow())
		{
			Shader shader = new Shader(window.CgContext)
			{
				VertexShaderSource = ShaderResources.PassThroughShader,
				VertexShaderEntryFunction = "PassThroughVertexShader",
				FragmentShaderSource = ShaderResources.PassThroughShader,
				FragmentShaderEntryFunction = "PassThroughFragmentShader"
			};
			Exception thrown;

			Assert.Null(ErrorBox(() => shader.Load(), out thrown));
			Assert.True(shader.Loaded);
		}
	}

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

			string box = ErrorBox(() => shader.Load(), out thrown);

			Assert.IsType<ApplicationException>(thrown);
			Assert.StartsWith("Cg error: CompilerError", box);
			Assert.Contains("NoSuchVertexShader", box);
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
			Assert.True(shader.Load());
			Exception thrown;

			string box = ErrorBox(() => shader.Set(ShaderType.FragmentShader, "noSuchParameter", 1.0f, ignoreMismatch), out thrown);

			if (ignoreMismatch)
			{
				// Silent, and the miss stays cached: a later strict lookup is silent too.
				Assert.Null(box);
				Assert.Null(thrown);
				Assert.Null(shader.GetFragmentShaderParameter("noSuchParameter"));
			}
			else
			{
				Assert.IsType<ApplicationException>(thrown);
				Assert.Contains("The parameter noSuchParameter is unknown.", box);
			}
			Assert.NotNull(shader.GetFragmentShaderParameter("colorCube"));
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

			Assert.True(material.Load());

			Assert.Equal(2, shader.GetVertexShaderParameter("shaderSurfaceMode").Value);
			Assert.Equal(3.0f, shader.GetTessellationControlShaderParameter("innerTessellationLevels").Value);
			Assert.Equal(5.0f, shader.GetTessellationControlShaderParameter("edgeTessellationLevels").Value);
			Assert.Equal(new Vector2(2.0f, 4.0f), shader.GetTessellationEvaluationShaderParameter("textureScaleFactor").Value);
			material.Unload();
		}
	}
}
