/*
 * Static numeric helpers: parsing that ignores the machine's locale and labels its errors,
 * comparison within a tolerance, 2D rotation, and sum, peak and rescale over double arrays. The
 * peak search in MaxDouble feeds both Normalize overloads, which scale the elements so the largest
 * magnitude equals a target value.
 */
using System;
using System.Globalization;

namespace Utilities
{
  public static class Mathematics
  {
    /// <summary>
    /// Parses with the invariant culture, so "1.5" reads the same on every locale. Any parse
    /// failure is rethrown as a plain Exception whose message starts with description, and the
    /// original exception is not attached.
    /// </summary>
    public static double SetDouble(string s, string description)
    {
      double result = 0.0;

      try
      {
        result = double.Parse(s, CultureInfo.InvariantCulture);
      }
      catch (Exception ex)
      {
        throw new Exception(description + ": " + ex.Message);
      }

      return result;
    }

    public static bool Equal(double val1, double val2, double difference)
    {
      return Math.Abs(val1 - val2) <= difference;
    }

    /// <summary>
    /// Rotates the point counter-clockwise by angle, given in radians. Both old values are kept
    /// first because each new coordinate needs both originals; for example, (1, 0) rotated by π/2
    /// gives about (0, 1).
    /// </summary>
    public static void Rotate(ref double x, ref double y, double angle)
    {
      double cos = Math.Cos(angle);
      double sin = Math.Sin(angle);
      double oldX = x;
      double oldY = y;

      x = oldX * cos - oldY * sin;
      y = oldY * cos + oldX * sin;
    }

    /// <summary>
    /// The range includes start and excludes end; an empty range returns 0.
    /// </summary>
    public static double SumDouble(double[] values, int start, int end)
    {
      double sum = 0.0;

      for (int i = start; i < end; i++)
        sum += values[i];

      return sum;
    }

    public static double SumDouble(double[] values)
    {
      return SumDouble(values, 0, values.Length);
    }

    /// <summary>
    /// Returns the element with the largest magnitude and keeps its sign, so {2, -5, 3} gives -5.
    /// The search starts from 0, so an empty range returns 0.
    /// </summary>
    public static double MaxDouble(double[] values, int start, int end)
    {
      double max = 0.0;

      for (int i = start; i < end; i++)
      {
        if (Math.Abs(values[i]) > Math.Abs(max))
          max = values[i];
      }

      return max;
    }

    public static double MaxDouble(double[] values)
    {
      return MaxDouble(values, 0, values.Length);
    }

    /// <summary>
    /// Scales in place so the peak magnitude becomes maxValue; for example, {2, -4} with maxValue 1
    /// gives factor 0.25 and {0.5, -1}. An all-zero array is left unchanged, which avoids dividing
    /// by zero.
    /// </summary>
    public static void Normalize(ref double[] values, double maxValue)
    {
      double max = Math.Abs(MaxDouble(values));

      if (max != 0.0)
      {
        double factor = maxValue / max;

        for (int i = 0; i < values.Length; i++)
          values[i] = values[i] * factor;
      }
    }

    /// <summary>
    /// Works on a clone, so the caller's array keeps its values.
    /// </summary>
    public static double[] Normalize(double[] values, double maxValue)
    {
      double[] result = (double[])values.Clone();
      Normalize(ref result, maxValue);

      return result;
    }
  }
}
