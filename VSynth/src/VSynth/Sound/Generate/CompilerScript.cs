/*
 * Wraps a C# CodeDOM provider that the constructor configures once to build optimized library
 * assemblies in memory, with no debug information. Compile passes each source string to it and
 * returns the results, whose Errors should be checked before the compiled assembly is used.
 */
using System.CodeDom.Compiler;
using Microsoft.CSharp;

namespace VSynth.Sound.Generate
{
	/// <summary>
	/// Compiles C# script source into an in-memory assembly.
	/// </summary>
	public class CompilerScript
	{
		CodeDomProvider _Compiler;
		CompilerParameters _CompilerParameters;

		public CompilerScript()
		{
			_Compiler = new CSharpCodeProvider();
			_CompilerParameters = new CompilerParameters();
			_CompilerParameters.GenerateInMemory = true;
			_CompilerParameters.GenerateExecutable = false;
			_CompilerParameters.CompilerOptions = "/optimize";
			_CompilerParameters.IncludeDebugInformation = false;
			// Script code can use types from the running executable and from the BaseLib.dll next
			// to it.
			_CompilerParameters.ReferencedAssemblies.Add(System.Windows.Forms.Application.ExecutablePath);
         _CompilerParameters.ReferencedAssemblies.Add(System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar + "BaseLib.dll");
			_CompilerParameters.ReferencedAssemblies.Add("System.Windows.Forms.dll");
			_CompilerParameters.ReferencedAssemblies.Add("System.Xml.dll");
		}

		public CompilerResults Compile(string source)
		{
			return _Compiler.CompileAssemblyFromSource(_CompilerParameters, source);
		}
	}
}
