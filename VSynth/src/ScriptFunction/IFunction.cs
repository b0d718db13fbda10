namespace ScriptFunction
{
  /// <summary>
  /// A function of x that FunctionGenerate compiles from a formula.
  /// </summary>
  public interface IFunction
  {
    double val(double x);
  }
}
