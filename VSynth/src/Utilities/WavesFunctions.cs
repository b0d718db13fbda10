/*
 * Two waveform helpers. Normalize removes the DC offset by subtracting the mean from every sample,
 * so {1, 3} becomes {-1, 1}. MaxValue returns the largest absolute sample, or 0 for an empty
 * array.
 */
using System;

namespace Utilities
{
  public static class WavesFunctions
  {
    public static void Normalize(ref double[] data)
    {
      double average = 0.0;

      for (int i = 0; i < data.Length; i++)
        average += data[i];

      average /= data.Length;

      for (int i = 0; i < data.Length; i++)
        data[i] -= average;
    }

    public static double MaxValue(double[] data)
    {
      double max = 0.0;

      for (int i = 0; i < data.Length; i++)
      {
        if (Math.Abs(data[i]) > max)
          max = Math.Abs(data[i]);
      }

      return max;
    }
  }
}
