/*
 * Holds a plain array of sample values; its text form is always an empty string.
 */
namespace SymbolLib
{
  public class SampleData
  {
    public double[] Samples;

    public override string ToString()
    {
      return "";
    }
  }
}
