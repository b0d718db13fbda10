/*
 * Compiles a user-supplied expression in x into an in-memory IFunction with the CodeDOM C#
 * compiler. FunctionGenerate sets up the compiler parameters once and wraps each script in a
 * generated class. ScriptCompiler.CreateErrorMessage turns compiler errors into text, which
 * Generate throws.
 */
using System;
using System.CodeDom.Compiler;
using System.Text;
using System.Windows.Forms;
using System.Security.Policy;
using System.Security;
using Microsoft.CSharp;

namespace ScriptFunction
{
  public class ScriptCompiler
  {
    public static string CreateErrorMessage(CompilerResults CompilerResults)
    {
      if (CompilerResults.Errors.HasErrors)
      {
        string s = string.Empty;
        for (int i = 0; i < CompilerResults.Errors.Count; i++)
        {
          if (s != string.Empty) s += Environment.NewLine;
          s += "[" + (i + 1).ToString() + "] Line " + CompilerResults.Errors[i].Line.ToString() + ":  " + CompilerResults.Errors[i].ErrorText;
        }
        return CompilerResults.Errors.Count.ToString() + " Errors:" + Environment.NewLine + s;
      }

      return string.Empty;
    }
  }

  #region FunctionGenerate
  public class FunctionGenerate
  {
    private CodeDomProvider _Compiler;
    private CompilerParameters _CompilerParameters;

    public FunctionGenerate()
    {
      _Compiler = new CSharpCodeProvider();
      _CompilerParameters = new CompilerParameters();
      _CompilerParameters.GenerateInMemory = true;
      _CompilerParameters.GenerateExecutable = false;
      _CompilerParameters.CompilerOptions = "/optimize";
      _CompilerParameters.IncludeDebugInformation = false;
      // References the running executable so the generated class can implement IFunction, which is
      // defined there.
      _CompilerParameters.ReferencedAssemblies.Add(Application.ExecutablePath);
    }

    public IFunction Generate(string script)
    {
      StringBuilder code = new StringBuilder();
      code.Append("using System;");
      code.Append(@"namespace ScriptFunction {");
      code.Append(@"public class Function : IFunction {");
      // The script is inserted unchanged as the return expression, so it must be a C# expression
      // of type double in x; with using System, something like Math.Sin(x)*2 compiles.
      code.Append(@"public double val(double x) { return " + script + "; }");
      code.Append(@"} }");

      CompilerResults results = _Compiler.CompileAssemblyFromSource(_CompilerParameters, new string[] { code.ToString() });

      string s = ScriptCompiler.CreateErrorMessage(results);
      if (!string.IsNullOrEmpty(s)) throw new Exception(s);
      // The name must match the namespace and class written into the generated source above.
      return results.CompiledAssembly.CreateInstance("ScriptFunction.Function") as IFunction;
    }
  }
  #endregion
}
