// Stand-in for SlimDX.Direct3D9.Effect and its handles and descriptions: an effect has the
// techniques, passes and parameters its source declares, keeps the values set on its parameters
// and checks the Begin/BeginPass order; it runs no shader code.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SlimDX.Direct3D9
{
	public class Effect : ComObject
	{
		internal static readonly Result CompileFailure = new Result(unchecked((int)0x80004005), "E_FAIL", "The effect or shader could not be compiled.");
		static readonly Regex declaration = new Regex(@"^(?:(?:uniform|extern|shared|const|volatile|row_major|column_major)\s+)*(\w+)\s+(\w+)\s*(?:\[\s*(\d+)\s*\])?\s*(?::\s*(\w+))?");

		readonly List<ParameterDescription> parameters = new List<ParameterDescription>();
		readonly List<TechniqueDescription> techniques = new List<TechniqueDescription>();
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		int passesInBegin = -1;
		bool inPass;

		public EffectHandle Technique { get; set; }

		/// <summary>
		/// Reads the top-level declarations of the source: each technique with its passes, and each
		/// global variable (not static) as a parameter with its semantic, rows and array size.
		/// </summary>
		public static Effect FromString(Device device, string sourceData, Macro[] preprocessorDefines, object includeFile, string skipConstants, ShaderFlags flags, object pool, out string compilationErrors)
		{
			compilationErrors = null;
			string source = ShaderBytecode.StripComments(sourceData);
			Effect effect = new Effect();
			StringBuilder statement = new StringBuilder();
			int depth = 0, blockStart = 0;
			string header = null;
			for (int i = 0; i < source.Length; i++)
			{
				char c = source[i];
				if (c == '{' && depth++ == 0 && !statement.ToString().Contains("="))
				{
					header = statement.ToString().Trim();
					blockStart = i + 1;
				}
				else if (c == '}' && --depth == 0 && header != null)
				{
					if (Regex.IsMatch(header, @"^technique\w*\s"))
						effect.techniques.Add(new TechniqueDescription { Name = header.Split()[1], Passes = Regex.Matches(source.Substring(blockStart, i - blockStart), @"\bpass\b").Count });
					header = null;
					statement.Clear();
					continue;
				}
				if (depth < 0)
					break;
				if (header != null || depth > 0)
					continue;
				if (c == ';')
				{
					effect.AddParameter(statement.ToString().Trim());
					statement.Clear();
				}
				else
					statement.Append(c);
			}
			if (depth != 0)
			{
				compilationErrors = "unbalanced braces in effect source";
				if (Configuration.ThrowOnShaderCompileError)
					throw new Direct3D9Exception(CompileFailure);
				Result.Record(CompileFailure);
				return null;
			}
			Result.Record(ResultCode.Success);
			return effect;
		}

		void AddParameter(string text)
		{
			Match m = declaration.Match(text);
			if (!m.Success || text.StartsWith("static") || text.StartsWith("struct") || text.StartsWith("typedef"))
				return;
			Match matrix = Regex.Match(m.Groups[1].Value, @"(\d)x\d$");
			parameters.Add(new ParameterDescription
			{
				Name = m.Groups[2].Value,
				Semantic = m.Groups[4].Value,
				Rows = matrix.Success ? int.Parse(matrix.Groups[1].Value) : 1,
				Elements = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0
			});
		}

		public EffectHandle GetParameter(EffectHandle parameter, string name)
		{
			return parameters.Exists(p => p.Name == name) ? new EffectHandle(name) : null;
		}

		/// <summary>
		/// Semantics compare without regard to case, as in HLSL.
		/// </summary>
		public EffectHandle GetParameterBySemantic(EffectHandle parameter, string semantic)
		{
			int index = parameters.FindIndex(p => string.Equals(p.Semantic, semantic, StringComparison.OrdinalIgnoreCase));
			return index < 0 ? null : new EffectHandle(parameters[index].Name);
		}

		public ParameterDescription GetParameterDescription(EffectHandle parameter)
		{
			return parameters.Find(p => p.Name == parameter.Name);
		}

		public EffectHandle GetTechnique(string name)
		{
			return techniques.Exists(t => t.Name == name) ? new EffectHandle(name) : null;
		}

		public EffectHandle GetTechnique(int index)
		{
			return index >= 0 && index < techniques.Count ? new EffectHandle(techniques[index].Name) : null;
		}

		public TechniqueDescription GetTechniqueDescription(EffectHandle technique)
		{
			return techniques.Find(t => t.Name == technique.Name);
		}

		/// <summary>
		/// Starts the current technique (the first one until another is set) and returns its
		/// number of passes.
		/// </summary>
		public int Begin(FX flags)
		{
			if (passesInBegin >= 0 || techniques.Count == 0)
			{
				Result.Record(ResultCode.InvalidCall);
				return 0;
			}
			passesInBegin = GetTechniqueDescription(Technique ?? GetTechnique(0)).Passes;
			Result.Record(ResultCode.Success);
			return passesInBegin;
		}

		public Result BeginPass(int pass)
		{
			if (inPass || pass < 0 || pass >= passesInBegin)
				return Result.Record(ResultCode.InvalidCall);
			inPass = true;
			return Result.Record(ResultCode.Success);
		}

		public Result EndPass()
		{
			if (!inPass)
				return Result.Record(ResultCode.InvalidCall);
			inPass = false;
			return Result.Record(ResultCode.Success);
		}

		public Result End()
		{
			if (passesInBegin < 0 || inPass)
				return Result.Record(ResultCode.InvalidCall);
			passesInBegin = -1;
			return Result.Record(ResultCode.Success);
		}

		public Result CommitChanges()
		{
			return Result.Record(inPass ? ResultCode.Success : ResultCode.InvalidCall);
		}

		public Result SetValue<T>(EffectHandle parameter, T value) where T : struct
		{
			return Store(parameter, value);
		}

		public Result SetValue<T>(EffectHandle parameter, T[] values) where T : struct
		{
			return Store(parameter, values.Clone());
		}

		public Result SetTexture(EffectHandle parameter, Texture texture)
		{
			return Store(parameter, texture);
		}

		Result Store(EffectHandle parameter, object value)
		{
			if (parameter == null || !parameters.Exists(p => p.Name == parameter.Name))
				return Result.Record(ResultCode.InvalidCall);
			values[parameter.Name] = value;
			return Result.Record(ResultCode.Success);
		}

		public T GetValue<T>(EffectHandle parameter) where T : struct
		{
			object value;
			return values.TryGetValue(parameter.Name, out value) ? (T)value : default(T);
		}
	}

	/// <summary>
	/// Names a parameter or technique of an effect.
	/// </summary>
	public class EffectHandle : IDisposable
	{
		internal EffectHandle(string name)
		{
			Name = name;
		}

		internal string Name { get; private set; }

		public void Dispose()
		{
		}
	}

	public struct ParameterDescription
	{
		public string Name;
		public string Semantic;
		public int Rows;
		public int Elements;
	}

	public struct TechniqueDescription
	{
		public string Name;
		public int Passes;
	}

	/// <summary>
	/// A preprocessor definition; the callers pass none, so it carries nothing.
	/// </summary>
	public struct Macro
	{
	}

	/// <summary>
	/// Shader code compiled for a profile; compiling checks that the entry point exists and that
	/// the profile is a vertex or pixel shader profile.
	/// </summary>
	public class ShaderBytecode : ComObject
	{
		ShaderBytecode(string profile)
		{
			Profile = profile;
		}

		internal string Profile { get; private set; }

		public static ShaderBytecode Compile(string shaderSource, Macro[] defines, object includeFile, string functionName, string profile, ShaderFlags flags, out string compilationErrors)
		{
			compilationErrors = null;
			if (!Regex.IsMatch(StripComments(shaderSource), @"\b" + Regex.Escape(functionName) + @"\s*\("))
				compilationErrors = "entry point '" + functionName + "' not found";
			else if (!Regex.IsMatch(profile, @"^(vs|ps)_\d_(\d|x|sw)$"))
				compilationErrors = "invalid profile '" + profile + "'";
			if (compilationErrors == null)
				return new ShaderBytecode(profile);
			if (Configuration.ThrowOnShaderCompileError)
				throw new Direct3D9Exception(Effect.CompileFailure);
			Result.Record(Effect.CompileFailure);
			return null;
		}

		internal static string StripComments(string source)
		{
			return Regex.Replace(source, @"//[^\n]*|/\*.*?\*/|^\s*#[^\n]*", "", RegexOptions.Singleline | RegexOptions.Multiline);
		}
	}

	public class VertexShader : ComObject
	{
		/// <summary>
		/// Only code compiled for a vertex shader profile is accepted.
		/// </summary>
		public VertexShader(Device device, ShaderBytecode function)
		{
			Result.Record(function.Profile.StartsWith("vs_") ? ResultCode.Success : ResultCode.InvalidCall);
		}
	}
}
