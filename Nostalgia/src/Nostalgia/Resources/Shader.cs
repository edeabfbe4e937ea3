/*
 * Wraps up to four Cg programs (vertex, fragment, tessellation control and tessellation
 * evaluation) that are compiled in one Cg context and driven through OpenGL. Callers set each
 * stage's source and entry function, call Load to compile every stage that has source, call Bind
 * before use and Unbind after, and call Unload to unbind and dispose the programs. Parameters are
 * looked up by name in one stage at a time, and each stage keeps its own cache of results. Every
 * setter goes through those cached lookups and writes through the shared temporaryWriteParameter
 * field. Errors are shown through MessageHandler.ErrorMessage, and the failing call then returns
 * null or false or does nothing.
 */
using CgNet;
using CgNet.GL;
using Nostalgia.Tools;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;

namespace Nostalgia.Resources
{
    /// <summary>
    /// Keeps four parallel sets of fields, one per stage: source, entry function, profile, compiled
    /// program, parameter cache and bound flag. A stage takes part only if its source was set
    /// before Load ran. Use follows the order Load, then Bind and Unbind around each use, then
    /// Unload.
    /// </summary>
    public class Shader : IResource
    {
        /// <summary>
        /// Cg context in which Load creates every program. The caller supplies it, and this class
        /// only reads it, through the CgContext property.
        /// </summary>
        private readonly CgNet.Context cgContext;
        /// <summary>
        /// Bind sets a stage's flag only for a stage it actually bound, and Unbind clears it. This
        /// lets Unbind touch only the stages that were enabled. The four flags are independent of
        /// each other.
        /// </summary>
        private bool boundFragmentProgram;
        private bool boundTessellationControlProgram;
        private bool boundTessellationEvaluationProgram;
        private bool boundVertexProgram;
        /// <summary>
        /// Becomes true only when Load gets through every stage that has source without a failure.
        /// While it is false, Bind and all four parameter getters refuse to work and show an error
        /// instead.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Per-stage caches that map a parameter name to the Cg parameter found in that stage's
        /// program. An entry added under ignoreMismatch may hold null.
        /// </summary>
        private Dictionary<string, Parameter> fragmentShaderParameters = new Dictionary<string, Parameter>();
        private Dictionary<string, Parameter> tessellationControlShaderParameters = new Dictionary<string, Parameter>();
        private Dictionary<string, Parameter> tessellationEvaluationShaderParameters = new Dictionary<string, Parameter>();
        private Dictionary<string, Parameter> vertexShaderParameters = new Dictionary<string, Parameter>();
        /// <summary>
        /// Scratch slot shared by the single-parameter setters. Each setter stores its lookup
        /// result here and then writes through it, so the slot holds whatever parameter the most
        /// recent setter looked up, or null.
        /// </summary>
        private Parameter temporaryWriteParameter;
        /// <summary>
        /// Each profile stays Unknown until Load picks the latest profile for that stage. Bind,
        /// Unbind and Load all pass these values to CgGL.
        /// </summary>
        private ProfileType fragmentShaderProfile = ProfileType.Unknown;
        /// <summary>
        /// Each program stays null until Load creates it. Bind, the getters and Unload treat null
        /// as meaning the stage is not present.
        /// </summary>
        private CgNet.Program fragmentShaderProgram;
        private ProfileType tessellationControlShaderProfile = ProfileType.Unknown;
        private CgNet.Program tessellationControlShaderProgram;
        private ProfileType tessellationEvaluationShaderProfile = ProfileType.Unknown;
        private CgNet.Program tessellationEvaluationShaderProgram;
        private ProfileType vertexShaderProfile = ProfileType.Unknown;
        private CgNet.Program vertexShaderProgram;
        /// <summary>
        /// Source text and entry-function name for each stage. They are written through the
        /// write-only properties below and read only by Load. A null source makes Load skip that
        /// stage.
        /// </summary>
        private string fragmentShaderEntryFunction;
        private string fragmentShaderSource;
        private string tessellationControlShaderEntryFunction;
        private string tessellationControlShaderSource;
        private string tessellationEvaluationShaderEntryFunction;
        private string tessellationEvaluationShaderSource;
        private string vertexShaderSource;
        private string vertexShaderEntryFunction;

        /// <summary>
        /// Only stores the context. Nothing is compiled until Load runs.
        /// </summary>
        public Shader(CgNet.Context cgContext)
        {
            this.cgContext = cgContext;
        }

        /// <summary>
        /// Load reads the context through this property each time it creates a program.
        /// </summary>
        public CgNet.Context CgContext
        {
            get
            {
                return cgContext;
            }
        }

        /// <summary>
        /// Write-only. Load reads the value only when it creates the fragment program, so a change
        /// made afterwards has no effect until Load runs again.
        /// </summary>
        public string FragmentShaderEntryFunction
        {
            set
            {
                fragmentShaderEntryFunction = value;
            }
        }

        /// <summary>
        /// Setting a non-null value here is what makes Load build a fragment stage.
        /// </summary>
        public string FragmentShaderSource
        {
            set
            {
                fragmentShaderSource = value;
            }
        }

        /// <summary>
        /// True only after a Load call in which every stage with source passed its checks.
        /// </summary>
        public bool Loaded
        {
            get
            {
                return loaded;
            }
        }

        /// <summary>
        /// Read only by Load, when it creates the tessellation control program.
        /// </summary>
        public string TessellationControlShaderEntryFunction
        {
            set
            {
                tessellationControlShaderEntryFunction = value;
            }
        }

        /// <summary>
        /// A non-null value makes Load build a tessellation control stage with the
        /// TessellationControl profile class.
        /// </summary>
        public string TessellationControlShaderSource
        {
            set
            {
                tessellationControlShaderSource = value;
            }
        }

        /// <summary>
        /// Read only by Load, when it creates the tessellation evaluation program.
        /// </summary>
        public string TessellationEvaluationShaderEntryFunction
        {
            set
            {
                tessellationEvaluationShaderEntryFunction = value;
            }
        }

        /// <summary>
        /// A non-null value makes Load build a tessellation evaluation stage.
        /// </summary>
        public string TessellationEvaluationShaderSource
        {
            set
            {
                tessellationEvaluationShaderSource = value;
            }
        }

        /// <summary>
        /// True once Load has assigned either tessellation program. Load assigns the field before
        /// its compile check, so a tessellation stage that failed to compile still makes this true.
        /// </summary>
        public bool UsesTessellation
        {
            get
            {
                return tessellationControlShaderProgram != null || tessellationEvaluationShaderProgram != null;
            }
        }

        /// <summary>
        /// Read only by Load, when it creates the vertex program.
        /// </summary>
        public string VertexShaderEntryFunction
        {
            set
            {
                vertexShaderEntryFunction = value;
            }
        }

        /// <summary>
        /// A non-null value makes Load build a vertex stage, which Load handles first.
        /// </summary>
        public string VertexShaderSource
        {
            set
            {
                vertexShaderSource = value;
            }
        }

        /// <summary>
        /// Binds each stage that Load created and enables that stage's profile. The order is
        /// vertex, fragment, tessellation control, then tessellation evaluation, and stages with no
        /// program are left alone. If the shader is not loaded, nothing is bound and only an error
        /// message is shown.
        /// </summary>
        public void Bind()
        {
            if (loaded)
            {
                if (vertexShaderProgram != null)
                {
                    // The program is bound before its profile is enabled. The flag is set right
                    // away so that Unbind will undo this stage.
                    CgGLProgram.Bind(vertexShaderProgram);
                    boundVertexProgram = true;
                    CgGL.EnableProfile(vertexShaderProfile);
                }
                // The fragment stage is handled on its own, so a shader with only fragment source
                // still binds that one program.
                if (fragmentShaderProgram != null)
                {
                    CgGLProgram.Bind(fragmentShaderProgram);
                    boundFragmentProgram = true;
                    CgGL.EnableProfile(fragmentShaderProfile);
                }

                // Tessellation stages are bound the same way, after the vertex and fragment
                // stages.
                if (tessellationControlShaderProgram != null)
                {
                    CgGLProgram.Bind(tessellationControlShaderProgram);
                    boundTessellationControlProgram = true;
                    CgGL.EnableProfile(tessellationControlShaderProfile);
                }
                if (tessellationEvaluationShaderProgram != null)
                {
                    CgGLProgram.Bind(tessellationEvaluationShaderProgram);
                    boundTessellationEvaluationProgram = true;
                    CgGL.EnableProfile(tessellationEvaluationShaderProfile);
                }
            }
            else
            {
                // No bound flag is set on this path.
                MessageHandler.ErrorMessage("Error binding a shader", "The shader to bind is not yet loaded.");
            }
        }

        /// <summary>
        /// Looks a name up in the fragment program and caches the result. On the first request for
        /// a name: if the program is null, it reports an error and returns null without caching.
        /// Otherwise it asks Cg, caches a parameter that was found, and reports an unknown name.
        /// With ignoreMismatch true, the result is cached even when it is null. Example: requesting
        /// "fogColor" from a program that lacks it returns null silently. Every later request for
        /// "fogColor" then returns the cached null with no error, even a request made with
        /// ignoreMismatch false.
        /// </summary>
        public Parameter GetFragmentShaderParameter(string parameterName, bool ignoreMismatch = false)
        {
            Parameter ret = null;

            if (loaded)
            {
                // A null parameterName makes this Dictionary call throw ArgumentNullException. A
                // name counts as known only once a lookup below has stored it, so a miss that was
                // reported is looked up and reported again on the next request.
                if (!fragmentShaderParameters.ContainsKey(parameterName))
                {
                    // Reached when Load ran without fragment source. The name is not cached, so
                    // the error repeats on every request.
                    if (fragmentShaderProgram == null)
                    {
                        MessageHandler.ErrorMessage("Error retrieving parameter", "Error retrieving a parameter from the fragment shader: " +
                            "The fragment shader program is null.");

                        return null;
                    }

                    // The named lookup goes to Cg only on a cache miss. Later requests for the
                    // same name are answered from the dictionary.
                    ret = fragmentShaderProgram.GetNamedParameter(parameterName);

                    // Caching null here is what keeps later requests for a missing name quiet.
                    if (ignoreMismatch)
                    {
                        fragmentShaderParameters.Add(parameterName, ret);
                    }
                    else if (ret != null)
                    {
                        // A parameter that was found is cached whatever ignoreMismatch was.
                        fragmentShaderParameters.Add(parameterName, ret);
                    }
                    else
                    {
                        // Nothing is cached here, and ret stays null.
                        MessageHandler.ErrorMessage("Error retrieving parameter", "Error retrieving a parameter from the fragment shader: " +
                            "The parameter " + parameterName + " is unknown.");
                    }
                }
                else
                {
                    // Cache hit. This may return a null that was stored under ignoreMismatch.
                    fragmentShaderParameters.TryGetValue(parameterName, out ret);
                }
            }
            else
            {
                // ret is still null here, so a getter called before Load always returns null.
                MessageHandler.ErrorMessage("Error retrieving parameter", "Error retrieving a parameter from the fragment shader: " +
                    "The fragment shader is not yet loaded.");
            }

            return ret;
        }

        /// <summary>
        /// Same lookup-and-cache steps as the fragment getter, run against the tessellation control
        /// program and its own cache. The same name can therefore map to different parameters in
        /// different stages.
        /// </summary>
        public Parameter GetTessellationControlShaderParameter(string parameterName, bool ignoreMismatch = false)
        {
            Parameter ret = null;

            if (loaded)
            {
                if (!tessellationControlShaderParameters.ContainsKey(parameterName))
                {
                    // Null when Load had no tessellation control source. Nothing is cached, so the
                    // error repeats on each request.
                    if (tessellationControlShaderProgram == null)
                    {
                        MessageHandler.ErrorMessage("Error retrieving parameter", "Error retrieving a parameter from the tessellation control shader: " +
                            "The tessellation control shader program is null.");

                        return null;
                    }

                    // Asked only when the tessellation control cache has no entry for the name.
                    ret = tessellationControlShaderProgram.GetNamedParameter(parameterName);

                    // With ignoreMismatch, a missing name is cached as null and is not reported
                    // again.
                    if (ignoreMismatch)
                    {
                        tessellationControlShaderParameters.Add(parameterName, ret);
                    }
                    else if (ret != null)
                    {
                        tessellationControlShaderParameters.Add(parameterName, ret);
                    }
                    else
                    {
                        // An unknown name is reported and is not cached.
                        MessageHandler.ErrorMessage("Error retrieving parameter", "Error retrieving a parameter from the tessellation control shader: " +
                            "The parameter " + parameterName + " is unknown.");
                    }
                }
                else
                {
                    // A hit may return a cached null.
                    tessellationControlShaderParameters.TryGetValue(parameterName, out ret);
                }
            }
            else
            {
                // Returns null while the shader is not loaded.
                MessageHandler.ErrorMessage("Error retrieving parameter", "Error retrieving a parameter from the tessellation control shader: " +
                    "The tessellation control shader is not yet loaded.");
            }

            return ret;
        }

        /// <summary>
        /// Same steps again, for the tessellation evaluation program and its cache.
        /// </summary>
        public Parameter GetTessellationEvaluationShaderParameter(string parameterName, bool ignoreMismatch = false)
        {
            Parameter ret = null;

            if (loaded)
            {
                if (!tessellationEvaluationShaderParameters.ContainsKey(parameterName))
                {
                    // Null when Load had no tessellation evaluation source.
                    if (tessellationEvaluationShaderProgram == null)
                    {
                        MessageHandler.ErrorMessage("Error retrieving parameter", "Error retrieving a parameter from the tessellation evaluation shader: " +
                            "The tessellation evaluation shader program is null.");

                        return null;
                    }

                    // Asked only on a cache miss for this stage.
                    ret = tessellationEvaluationShaderProgram.GetNamedParameter(parameterName);

                    // A null result is cached only when ignoreMismatch is true.
                    if (ignoreMismatch)
                    {
                        tessellationEvaluationShaderParameters.Add(parameterName, ret);
                    }
                    else if (ret != null)
                    {
                        tessellationEvaluationShaderParameters.Add(parameterName, ret);
                    }
                    else
                    {
                        // The name stays uncached, so the next request repeats both the lookup and
                        // this message.
                        MessageHandler.ErrorMessage("Error retrieving parameter", "Error retrieving a parameter from the tessellation evaluation shader: " +
                            "The parameter " + parameterName + " is unknown.");
                    }
                }
                else
                {
                    // Cache hit, possibly null.
                    tessellationEvaluationShaderParameters.TryGetValue(parameterName, out ret);
                }
            }
            else
            {
                // Returns null while the shader is not loaded.
                MessageHandler.ErrorMessage("Error retrieving parameter", "Error retrieving a parameter from the tessellation evaluation shader: " +
                    "The tessellation evaluation shader is not yet loaded.");
            }

            return ret;
        }

        /// <summary>
        /// Same steps, for the vertex program. This is also the only getter that
        /// SetAndBindPointer2f, SetAndBindPointer3f and SetAndBindPointer4f use.
        /// </summary>
        public Parameter GetVertexShaderParameter(string parameterName, bool ignoreMismatch = false)
        {
            Parameter ret = null;

            if (loaded)
            {
                if (!vertexShaderParameters.ContainsKey(parameterName))
                {
                    // Null when Load had no vertex source. The error repeats on each request
                    // because nothing is cached.
                    if (vertexShaderProgram == null)
                    {
                        MessageHandler.ErrorMessage("Error retrieving parameter", "Error retrieving a parameter from the vertex shader: " +
                            "The vertex shader program is null.");

                        return null;
                    }

                    // Asked only on a vertex cache miss.
                    ret = vertexShaderProgram.GetNamedParameter(parameterName);

                    // With ignoreMismatch, a missing attribute or uniform is cached as null, so
                    // later pointer and value setters skip it without a message.
                    if (ignoreMismatch)
                    {
                        vertexShaderParameters.Add(parameterName, ret);
                    }
                    else if (ret != null)
                    {
                        vertexShaderParameters.Add(parameterName, ret);
                    }
                    else
                    {
                        // An unknown name is reported and is not cached.
                        MessageHandler.ErrorMessage("Error retrieving parameter", "Error retrieving a parameter from the vertex shader: " +
                            "The parameter " + parameterName + " is unknown.");
                    }
                }
                else
                {
                    // Cache hit, possibly null.
                    vertexShaderParameters.TryGetValue(parameterName, out ret);
                }
            }
            else
            {
                // Returns null while the shader is not loaded.
                MessageHandler.ErrorMessage("Error retrieving parameter", "Error retrieving a parameter from the vertex shader: " +
                    "The vertex shader is not yet loaded.");
            }

            return ret;
        }

        /// <summary>
        /// Compiles each stage whose source is set, in the order vertex, fragment, tessellation
        /// control, then tessellation evaluation. For each stage it takes the latest profile CgGL
        /// reports for that stage's class and applies that profile's optimal options. It then
        /// creates the program from source with the stage's entry function and no extra compiler
        /// arguments, loads it into GL, and checks that it both compiled and is a program. The
        /// first failure shows a message and returns false at once, so later stages are not built
        /// and loaded stays false. With no source set at all, it returns true and creates no
        /// programs.
        /// </summary>
        public bool Load()
        {
            if (vertexShaderSource != null)
            {
                // The profile must be chosen first, because both SetOptimalOptions and
                // CreateProgram take it.
                vertexShaderProfile = CgGL.GetLatestProfile(ProfileClass.Vertex);
                CgGL.SetOptimalOptions(vertexShaderProfile);
                // The field is assigned before the check below, so a program that failed the check
                // stays in the field, where Unload will still dispose it.
                vertexShaderProgram = CgContext.CreateProgram(ProgramType.Source, vertexShaderSource, vertexShaderProfile,
                    vertexShaderEntryFunction, null);
                // Loading into GL happens before the check, so the check sees the state after both
                // compiling and loading.
                CgGLProgram.Load(vertexShaderProgram);

                // The program must pass both tests. If either fails, Load stops here and leaves
                // the fragment and tessellation stages unbuilt.
                if (!vertexShaderProgram.IsCompiled || !vertexShaderProgram.IsProgram)
                {
                    MessageHandler.ErrorMessage("Error creating a shader", "The vertex shader program could not be created.");
                    return false;
                }
            }

            // Reaching the fragment stage means the vertex stage either passed or had no source.
            if (fragmentShaderSource != null)
            {
                // The fragment profile is chosen independently of the vertex profile.
                fragmentShaderProfile = CgGL.GetLatestProfile(ProfileClass.Fragment);
                CgGL.SetOptimalOptions(fragmentShaderProfile);
                fragmentShaderProgram = CgContext.CreateProgram(ProgramType.Source, fragmentShaderSource, fragmentShaderProfile,
                    fragmentShaderEntryFunction, null);
                CgGLProgram.Load(fragmentShaderProgram);

                if (!fragmentShaderProgram.IsCompiled || !fragmentShaderProgram.IsProgram)
                {
                    MessageHandler.ErrorMessage("Error creating a shader", "The fragment shader program could not be created.");
                    return false;
                }
            }

            // The tessellation stages use the TessellationControl and TessellationEvaluation
            // profile classes. Assigning either program makes UsesTessellation true.
            if (tessellationControlShaderSource != null)
            {
                tessellationControlShaderProfile = CgGL.GetLatestProfile(ProfileClass.TessellationControl);
                CgGL.SetOptimalOptions(tessellationControlShaderProfile);
                tessellationControlShaderProgram = CgContext.CreateProgram(ProgramType.Source, tessellationControlShaderSource,
                    tessellationControlShaderProfile, tessellationControlShaderEntryFunction, null);
                CgGLProgram.Load(tessellationControlShaderProgram);

                // A failure here leaves the vertex and fragment programs already created while
                // loaded stays false.
                if (!tessellationControlShaderProgram.IsCompiled || !tessellationControlShaderProgram.IsProgram)
                {
                    MessageHandler.ErrorMessage("Error creating a shader",
                        "The tessellation control shader program could not be created.");
                    return false;
                }
            }

            if (tessellationEvaluationShaderSource != null)
            {
                // The last stage, so a pass here leads straight to setting loaded.
                tessellationEvaluationShaderProfile = CgGL.GetLatestProfile(ProfileClass.TessellationEvaluation);
                CgGL.SetOptimalOptions(tessellationEvaluationShaderProfile);
                tessellationEvaluationShaderProgram = CgContext.CreateProgram(ProgramType.Source, tessellationEvaluationShaderSource,
                    tessellationEvaluationShaderProfile, tessellationEvaluationShaderEntryFunction, null);
                CgGLProgram.Load(tessellationEvaluationShaderProgram);

                if (!tessellationEvaluationShaderProgram.IsCompiled || !tessellationEvaluationShaderProgram.IsProgram)
                {
                    MessageHandler.ErrorMessage("Error creating a shader",
                        "The tessellation evaluation shader program could not be created.");
                    return false;
                }
            }

            // Reached only when every stage that had source passed both checks.
            loaded = true;

            return true;
        }

        /// <summary>
        /// Looks up the name in the stage chosen by shaderType, through that stage's cached getter,
        /// then writes the float through Cg. Only the vertex, fragment and two tessellation values
        /// are handled. A null from the getter skips the write; the getter returns null when the
        /// shader is not loaded, when the stage has no program, or when the name is unknown.
        /// </summary>
        public void Set(ShaderType shaderType, string parameterName, float x, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            // The null test covers every failure the getters report, so no write is attempted
            // after an error message.
            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.Set(x);
            }
        }

        /// <summary>
        /// Same dispatch as the float overload; the double overload of Parameter.Set receives the
        /// value.
        /// </summary>
        public void Set(ShaderType shaderType, string parameterName, double x, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.Set(x);
            }
        }

        /// <summary>
        /// Same dispatch; the int overload of Parameter.Set receives the value.
        /// </summary>
        public void Set(ShaderType shaderType, string parameterName, int x, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.Set(x);
            }
        }

        /// <summary>
        /// Passes the caller's own vector by reference to Parameter.Set, so the struct is not
        /// copied for the call.
        /// </summary>
        public void Set(ShaderType shaderType, string parameterName, ref Vector2 vector, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            // Skipped when the lookup failed; the caller's vector is then never handed on.
            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.Set(ref vector);
            }
        }

        /// <summary>
        /// By-value overload. Because vector is already a copy, passing it on by ref means nothing
        /// Parameter.Set does to it can reach the caller.
        /// </summary>
        public void Set(ShaderType shaderType, string parameterName, Vector2 vector, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.Set(ref vector);
            }
        }

        /// <summary>
        /// Three-component form of the ref overload, with the same lookup and null skip.
        /// </summary>
        public void Set(ShaderType shaderType, string parameterName, ref Vector3 vector, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.Set(ref vector);
            }
        }

        /// <summary>
        /// By-value Vector3 form; only the local copy is passed by ref.
        /// </summary>
        public void Set(ShaderType shaderType, string parameterName, Vector3 vector, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.Set(ref vector);
            }
        }

        /// <summary>
        /// Four-component form of the ref overload.
        /// </summary>
        public void Set(ShaderType shaderType, string parameterName, ref Vector4 vector, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.Set(ref vector);
            }
        }

        /// <summary>
        /// By-value Vector4 form; only the local copy is passed by ref.
        /// </summary>
        public void Set(ShaderType shaderType, string parameterName, Vector4 vector, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.Set(ref vector);
            }
        }

        /// <summary>
        /// Feeds a vertex attribute from a GL buffer, searching only the vertex program. It binds
        /// buffer to ArrayBuffer and leaves it bound afterwards. It then points the parameter's
        /// attribute slot at tightly packed pairs of floats that start at offset 0. With
        /// Vector2.SizeInBytes at 8, the stride is 8, so vertex n is read from byte 8n.
        /// </summary>
        public void SetAndBindPointer2f(string parameterName, int buffer, bool ignoreMismatch = false)
        {
            temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);

            if (temporaryWriteParameter != null)
            {
                // The binding must come first, because VertexAttribPointer records whichever
                // buffer is bound to ArrayBuffer as the attribute's source.
                GL.BindBuffer(BufferTarget.ArrayBuffer, buffer);
                GL.EnableVertexAttribArray(temporaryWriteParameter.ResourceIndex);
                // The Cg parameter's ResourceIndex serves as the GL attribute index. The attribute
                // has 2 float components and is not normalized.
                GL.VertexAttribPointer(temporaryWriteParameter.ResourceIndex, 2, VertexAttribPointerType.Float, false,
                    Vector2.SizeInBytes, 0);
                // The same layout is then given to Cg for this parameter; IntPtr.Zero is taken as
                // offset 0 into the bound buffer.
                CgGLParameter.EnableClientState(temporaryWriteParameter);
                CgGLParameter.SetPointer(temporaryWriteParameter, 2, CgNet.DataType.Float, Vector2.SizeInBytes, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Same as SetAndBindPointer2f, with three floats per vertex. The stride is
        /// Vector3.SizeInBytes, 12, so vertex n starts at byte 12n.
        /// </summary>
        public void SetAndBindPointer3f(string parameterName, int buffer, bool ignoreMismatch = false)
        {
            temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);

            if (temporaryWriteParameter != null)
            {
                GL.BindBuffer(BufferTarget.ArrayBuffer, buffer);
                GL.EnableVertexAttribArray(temporaryWriteParameter.ResourceIndex);
                GL.VertexAttribPointer(temporaryWriteParameter.ResourceIndex, 3, VertexAttribPointerType.Float, false,
                    Vector3.SizeInBytes, 0);
                CgGLParameter.EnableClientState(temporaryWriteParameter);
                CgGLParameter.SetPointer(temporaryWriteParameter, 3, CgNet.DataType.Float, Vector3.SizeInBytes, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Same again, with four floats per vertex. The stride is Vector4.SizeInBytes, 16, so
        /// vertex n starts at byte 16n.
        /// </summary>
        public void SetAndBindPointer4f(string parameterName, int buffer, bool ignoreMismatch = false)
        {
            temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);

            if (temporaryWriteParameter != null)
            {
                GL.BindBuffer(BufferTarget.ArrayBuffer, buffer);
                GL.EnableVertexAttribArray(temporaryWriteParameter.ResourceIndex);
                GL.VertexAttribPointer(temporaryWriteParameter.ResourceIndex, 4, VertexAttribPointerType.Float, false,
                    Vector4.SizeInBytes, 0);
                CgGLParameter.EnableClientState(temporaryWriteParameter);
                CgGLParameter.SetPointer(temporaryWriteParameter, 4, CgNet.DataType.Float, Vector4.SizeInBytes, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Attaches a Cg buffer to the slot in the program given by the parameter's BufferIndex.
        /// Only the vertex and fragment stages are handled; any other shaderType does nothing.
        /// </summary>
        public void SetBuffer(ShaderType shaderType, string parameterName, CgNet.Buffer buffer, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);

                int index;
                if (temporaryWriteParameter != null)
                {
                    index = temporaryWriteParameter.BufferIndex;
                    // An index of -1 leaves the program's buffers unchanged.
                    if (index != -1)
                    {
                        // The buffer is set on the program at that slot, not on the parameter
                        // itself.
                        vertexShaderProgram.SetProgramBuffer(index, buffer);
                    }
                }
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                // The fragment branch follows the same steps against the fragment program.
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);

                int index;
                if (temporaryWriteParameter != null)
                {
                    index = temporaryWriteParameter.BufferIndex;
                    if (index != -1)
                    {
                        fragmentShaderProgram.SetProgramBuffer(index, buffer);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a 4x4 matrix to the looked-up parameter, passing the caller's matrix by
        /// reference.
        /// </summary>
        public void SetMatrix(ShaderType shaderType, string parameterName, ref Matrix4 matrix, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            // A failed lookup skips the write, as in the other setters.
            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.SetMatrix(ref matrix);
            }
        }

        /// <summary>
        /// By-value overload. The local copy is what gets passed by ref.
        /// </summary>
        public void SetMatrix(ShaderType shaderType, string parameterName, Matrix4 matrix, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.SetMatrix(ref matrix);
            }
        }

        /// <summary>
        /// Hands a Matrix4 to Parameter.SetMatrix3x3 for a 3x3 parameter. How the 4x4 is reduced is
        /// decided by that method.
        /// </summary>
        public void SetMatrix3x3(ShaderType shaderType, string parameterName, ref Matrix4 matrix, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.SetMatrix3x3(ref matrix);
            }
        }

        /// <summary>
        /// By-value form of SetMatrix3x3; only the local copy is passed by ref.
        /// </summary>
        public void SetMatrix3x3(ShaderType shaderType, string parameterName, Matrix4 matrix, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                temporaryWriteParameter.SetMatrix3x3(ref matrix);
            }
        }

        /// <summary>
        /// Writes length matrices from matrices, in the given Order, into the array parameter
        /// starting at element offset. Unlike the other setters, it takes no ignoreMismatch, so
        /// each getter runs with it false and reports unknown names. It also does not use
        /// temporaryWriteParameter. Any shaderType other than the four stages does nothing.
        /// </summary>
        public void SetMatrixArray(ShaderType shaderType, string parameterName, int offset, int length,
            ref Matrix4[] matrices, Order order)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                // The parameter is looked up inline and goes straight into
                // CgGLParameter.SetMatrixArray.
                CgGLParameter.SetMatrixArray(GetVertexShaderParameter(parameterName), offset, length, ref matrices,
                    order);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                CgGLParameter.SetMatrixArray(GetFragmentShaderParameter(parameterName), offset, length, ref matrices,
                    order);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                CgGLParameter.SetMatrixArray(GetTessellationControlShaderParameter(parameterName), offset, length,
                    ref matrices, order);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                CgGLParameter.SetMatrixArray(GetTessellationEvaluationShaderParameter(parameterName), offset, length,
                    ref matrices, order);
            }
        }

        /// <summary>
        /// The array reference is the only by-value part. Its elements are shared with the caller,
        /// and if SetMatrixArray reassigned the reference, that change would stay local.
        /// </summary>
        public void SetMatrixArray(ShaderType shaderType, string parameterName, int offset, int length, Matrix4[] matrices,
            Order order)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                CgGLParameter.SetMatrixArray(GetVertexShaderParameter(parameterName), offset, length, ref matrices,
                    order);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                CgGLParameter.SetMatrixArray(GetFragmentShaderParameter(parameterName), offset, length, ref matrices,
                    order);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                CgGLParameter.SetMatrixArray(GetTessellationControlShaderParameter(parameterName), offset, length,
                    ref matrices, order);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                CgGLParameter.SetMatrixArray(GetTessellationEvaluationShaderParameter(parameterName), offset, length,
                    ref matrices, order);
            }
        }

        /// <summary>
        /// Like SetAndBindPointer2f, but it binds no buffer and can search any of the four stages.
        /// The attribute reads pairs of floats, stride 8, from offset 0 of whatever buffer is bound
        /// to ArrayBuffer when this runs, so the caller binds that buffer first.
        /// </summary>
        public void SetPointer2f(ShaderType shaderType, string parameterName, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                // The attribute slot comes from the parameter's ResourceIndex, as in the binding
                // variants.
                GL.EnableVertexAttribArray(temporaryWriteParameter.ResourceIndex);
                GL.VertexAttribPointer(temporaryWriteParameter.ResourceIndex, 2, VertexAttribPointerType.Float, false,
                    Vector2.SizeInBytes, 0);
                CgGLParameter.EnableClientState(temporaryWriteParameter);
                CgGLParameter.SetPointer(temporaryWriteParameter, 2, CgNet.DataType.Float, Vector2.SizeInBytes, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Three-float form: stride 12, reading from whichever buffer is currently bound to
        /// ArrayBuffer.
        /// </summary>
        public void SetPointer3f(ShaderType shaderType, string parameterName, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                GL.EnableVertexAttribArray(temporaryWriteParameter.ResourceIndex);
                GL.VertexAttribPointer(temporaryWriteParameter.ResourceIndex, 3, VertexAttribPointerType.Float, false,
                    Vector3.SizeInBytes, 0);
                CgGLParameter.EnableClientState(temporaryWriteParameter);
                CgGLParameter.SetPointer(temporaryWriteParameter, 3, CgNet.DataType.Float, Vector3.SizeInBytes, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Four-float form: stride 16, reading from whichever buffer is currently bound to
        /// ArrayBuffer.
        /// </summary>
        public void SetPointer4f(ShaderType shaderType, string parameterName, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                GL.EnableVertexAttribArray(temporaryWriteParameter.ResourceIndex);
                GL.VertexAttribPointer(temporaryWriteParameter.ResourceIndex, 4, VertexAttribPointerType.Float, false,
                    Vector4.SizeInBytes, 0);
                CgGLParameter.EnableClientState(temporaryWriteParameter);
                CgGLParameter.SetPointer(temporaryWriteParameter, 4, CgNet.DataType.Float, Vector4.SizeInBytes, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Associates the GL texture object name texobj with the sampler parameter through CgGL. A
        /// failed lookup skips the call.
        /// </summary>
        public void SetTexture(ShaderType shaderType, string parameterName, int texobj, bool ignoreMismatch = false)
        {
            if (shaderType == ShaderType.VertexShader)
            {
                temporaryWriteParameter = GetVertexShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.FragmentShader)
            {
                temporaryWriteParameter = GetFragmentShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessControlShader)
            {
                temporaryWriteParameter = GetTessellationControlShaderParameter(parameterName, ignoreMismatch);
            }
            else if (shaderType == ShaderType.TessEvaluationShader)
            {
                temporaryWriteParameter = GetTessellationEvaluationShaderParameter(parameterName, ignoreMismatch);
            }

            if (temporaryWriteParameter != null)
            {
                CgGLParameter.SetTexture(temporaryWriteParameter, texobj);
            }
        }

        /// <summary>
        /// Undoes Bind for each stage whose flag is set: it unbinds that profile's program,
        /// disables the profile, and clears the flag. Because the flags are cleared, a second call,
        /// or a call before any Bind, does nothing.
        /// </summary>
        public void Unbind()
        {
            // Each stage is checked on its own, in the same order that Bind used.
            if (boundVertexProgram)
            {
                // Unbinding is keyed by profile rather than by program, so the profile field must
                // still hold the value that Bind enabled.
                CgGL.UnbindProgram(vertexShaderProfile);
                CgGL.DisableProfile(vertexShaderProfile);
                boundVertexProgram = false;
            }
            if (boundFragmentProgram)
            {
                CgGL.UnbindProgram(fragmentShaderProfile);
                CgGL.DisableProfile(fragmentShaderProfile);
                boundFragmentProgram = false;
            }
            if (boundTessellationControlProgram)
            {
                CgGL.UnbindProgram(tessellationControlShaderProfile);
                CgGL.DisableProfile(tessellationControlShaderProfile);
                boundTessellationControlProgram = false;
            }
            if (boundTessellationEvaluationProgram)
            {
                CgGL.UnbindProgram(tessellationEvaluationShaderProfile);
                CgGL.DisableProfile(tessellationEvaluationShaderProfile);
                boundTessellationEvaluationProgram = false;
            }
        }

        /// <summary>
        /// Unbinds first so that no program is still bound when it is disposed, then disposes each
        /// program that Load created, including one that failed its compile check. The program
        /// fields, the loaded flag and the parameter caches are left as they are.
        /// </summary>
        public void Unload()
        {
            Unbind();
            if (vertexShaderProgram != null)
            {
                vertexShaderProgram.Dispose();
            }
            if (fragmentShaderProgram != null)
            {
                fragmentShaderProgram.Dispose();
            }
            if (tessellationControlShaderProgram != null)
            {
                tessellationControlShaderProgram.Dispose();
            }
            if (tessellationEvaluationShaderProgram != null)
            {
                tessellationEvaluationShaderProgram.Dispose();
            }
        }
    }
}
