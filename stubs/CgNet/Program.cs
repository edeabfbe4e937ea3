// Stand-in for a Cg program (CgNet.Program): plain, it compiles and runs nothing. It reads from the
// source the names the program declares: the entry function's parameters and the declarations
// outside any function, struct members reached by dots ("uniforms.lights[0].color").
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace CgNet
{
    public class Program : IDisposable
    {
        /// <summary>
        /// One declaration: qualifiers, type, name, optional array size and optional semantic such as
        /// ATTR0, TEXUNIT2 or BUFFER[0].
        /// </summary>
        private static readonly Regex declaration = new Regex(
            @"^\s*(?:(?:in|out|inout|uniform|const|static)\s+)*(\w+)\s+(\w+)\s*(?:\[\s*\d*\s*\])?\s*(?::\s*([A-Za-z_]+)(\d*)\s*(?:\[\s*(\d+)\s*\])?)?");

        private readonly Dictionary<string, Match> declarations = new Dictionary<string, Match>();
        private readonly Dictionary<string, Dictionary<string, Match>> structs = new Dictionary<string, Dictionary<string, Match>>();
        private readonly Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();
        private readonly bool compiled;
        private bool disposed;

        internal Program(string source, string entry)
        {
            string text = Regex.Replace(source, @"//[^\n]*|/\*.*?\*/", " ", RegexOptions.Singleline);
            foreach (Match s in Regex.Matches(text, @"\bstruct\s+(\w+)\s*\{([^{}]*)\}"))
            {
                structs[s.Groups[1].Value] = ReadDeclarations(s.Groups[2].Value.Split(';'), new Dictionary<string, Match>());
            }

            // Declarations outside any braces, with each closed block ending a statement.
            StringBuilder outside = new StringBuilder();
            int depth = 0;
            foreach (char c in text)
            {
                if (c == '{')
                {
                    depth++;
                }
                else if (c == '}')
                {
                    if (--depth == 0)
                    {
                        outside.Append(';');
                    }
                }
                else if (depth == 0)
                {
                    outside.Append(c);
                }
            }
            List<string> statements = new List<string>();
            foreach (string statement in outside.ToString().Split(';'))
            {
                if (statement.IndexOf('(') < 0 && !Regex.IsMatch(statement, @"^\s*struct\b"))
                {
                    statements.Add(statement);
                }
            }
            ReadDeclarations(statements.ToArray(), declarations);

            Match function = Regex.Match(text, @"\b\w+\s+" + Regex.Escape(entry) + @"\s*\(([^)]*)\)\s*(?::\s*\w+\s*)?\{");
            compiled = function.Success;
            if (compiled)
            {
                ReadDeclarations(function.Groups[1].Value.Split(','), declarations);
            }
        }

        public bool IsCompiled
        {
            get { return compiled && !disposed; }
        }

        public bool IsProgram
        {
            get { return !disposed; }
        }

        /// <summary>
        /// The same name gives the same parameter; a name the program does not declare gives null.
        /// </summary>
        public Parameter GetNamedParameter(string name)
        {
            Parameter parameter;
            if (parameters.TryGetValue(name, out parameter))
            {
                return parameter;
            }

            // An element of an array ("lights[0]") is looked up by the array's name.
            string[] path = Regex.Replace(name, @"\[\d+\]", string.Empty).Split('.');
            Match found;
            if (!declarations.TryGetValue(path[0], out found))
            {
                return null;
            }
            for (int i = 1; i < path.Length; i++)
            {
                Dictionary<string, Match> members;
                if (!structs.TryGetValue(found.Groups[1].Value, out members) || !members.TryGetValue(path[i], out found))
                {
                    return null;
                }
            }

            string semantic = found.Groups[3].Value.ToUpperInvariant();
            int index = found.Groups[4].Value.Length > 0 ? int.Parse(found.Groups[4].Value) : 0;
            parameter = new Parameter(
                semantic == "ATTR" || semantic == "TEXUNIT" ? index : -1,
                semantic == "BUFFER" && found.Groups[5].Value.Length > 0 ? int.Parse(found.Groups[5].Value) : -1);
            parameters.Add(name, parameter);

            return parameter;
        }

        /// <summary>
        /// The stand-in runs no program that could read the buffer, so nothing is attached.
        /// </summary>
        public void SetProgramBuffer(int index, Buffer buffer)
        {
        }

        public void Dispose()
        {
            disposed = true;
            parameters.Clear();
        }

        private static Dictionary<string, Match> ReadDeclarations(string[] statements, Dictionary<string, Match> into)
        {
            foreach (string statement in statements)
            {
                Match m = declaration.Match(statement);
                if (m.Success)
                {
                    into[m.Groups[2].Value] = m;
                }
            }

            return into;
        }
    }
}
