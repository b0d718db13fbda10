/*
 * Builds one-period waveform tables whose length equals the sample rate, so entry x holds the wave
 * at phase x/SampleRate. Each table is built on first read and cached. Changing SampleRate drops
 * every cached table, so the next read rebuilds it at the new length. Callers get the cached array
 * itself, so writing into it changes what later readers see.
 */
using System;

namespace Utilities
{
    public class WaveGenerator
    {
        private int _SampleRate;
        private double[] _Sinus;
        private double[] _Rect;
        private double[] _Triangle;
        private double[] _Saw;
        private double[] _Random;

        public int SampleRate
        {
            get
            {
                return _SampleRate;
            }
            set
            {
                if (_SampleRate != value)
                {
                    _SampleRate = value;
                    _Sinus = null;
                    _Rect = null;
                    _Triangle = null;
                    _Saw = null;
                    _Random = null;
                }
            }
        }

        public double[] Sinus
        {
            get
            {
                if (_Sinus == null)
                    _Sinus = GenerateSinus();
                return _Sinus;
            }
        }

        public double[] Rect
        {
            get
            {
                if (_Rect == null)
                    _Rect = GenerateRect();
                return _Rect;
            }
        }

        public double[] Triangle
        {
            get
            {
                if (_Triangle == null)
                    _Triangle = GenerateTriangle();
                return _Triangle;
            }
        }

        public double[] Saw
        {
            get
            {
                if (_Saw == null)
                    _Saw = GenerateSaw();
                return _Saw;
            }
        }

        public double[] Random
        {
            get
            {
                if (_Random == null)
                    _Random = GenerateRandom();
                return _Random;
            }
        }

        public WaveGenerator(int sampleRate)
        {
            _SampleRate = sampleRate;
        }

        #region private functions

        /// <summary>
        /// sin(2πx/N) for N = SampleRate; N = 4 gives 0, 1, 0, -1, up to rounding.
        /// </summary>
        private double[] GenerateSinus()
        {
            double[] sinus = new double[_SampleRate];
            for (int x = 0; x < _SampleRate; x++)
            {
                sinus[x] = Math.Sin((double)x * Math.PI * 2 / (double)_SampleRate);
            }
            return sinus;
        }

        /// <summary>
        /// First half is -1 and the second half is +1. For an odd N the extra sample goes to +1, so
        /// N = 5 gives -1, -1, 1, 1, 1.
        /// </summary>
        private double[] GenerateRect()
        {
            double[] rect = new double[_SampleRate];
            int halfSampleRate = _SampleRate >> 1;
            for (int x = 0; x < halfSampleRate; x++)
            {
                rect[x] = -1;
            }
            for (int x = halfSampleRate; x < _SampleRate; x++)
            {
                rect[x] = 1;
            }
            return rect;
        }

        /// <summary>
        /// Falls from 1 by 4/N per sample over the first half, then rises from -1. N = 8 uses a
        /// step of 0.5 and gives 1, 0.5, 0, -0.5, -1, -0.5, 0, 0.5.
        /// </summary>
        private double[] GenerateTriangle()
        {
            double[] triangle = new double[_SampleRate];
            int halfSampleRate = _SampleRate >> 1;
            double step = 4.0f / (double)_SampleRate;

            double value = 1.0;
            for (int x = 0; x < halfSampleRate; x++)
            {
                triangle[x] = value;
                value -= step;
            }

            value = -1.0f;
            for (int x = halfSampleRate; x < _SampleRate; x++)
            {
                triangle[x] = value;
                value += step;
            }
            return triangle;
        }

        /// <summary>
        /// Rises from -1 by 2/N and stops one step short of 1; N = 4 gives -1, -0.5, 0, 0.5.
        /// </summary>
        private double[] GenerateSaw()
        {
            double[] saw = new double[_SampleRate];
            double value = -1.0;
            double step = 2.0 / (double)_SampleRate;

            for (int x = 0; x < _SampleRate; x++)
            {
                saw[x] = value;
                value += step;
            }
            return saw;
        }

        /// <summary>
        /// Uniform values in [-0.5, 0.5), seeded from the current tick count, then passed to
        /// WavesFunctions.Normalize. New noise appears only after a SampleRate change.
        /// </summary>
        private double[] GenerateRandom()
        {
            double[] random = new double[_SampleRate];
            System.Random r = new System.Random((int)System.DateTime.Now.Ticks);
            for (int x = 0; x < _SampleRate; x++)
            {
                random[x] = r.NextDouble() - 0.5;
            }

            WavesFunctions.Normalize(ref random);
            return random;
        }
        #endregion
    }
}
