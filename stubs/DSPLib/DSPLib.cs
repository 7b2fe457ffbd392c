// Stand-in for DSPLib, which NuGet does not serve. It holds only the members that Taldavo's
// ptcBAdq.DSP_FFT calls and computes real results: the Hamming window, a radix-2 FFT giving the
// single-sided spectrum, magnitudes and the position of the maximum.
using System;
using System.Numerics;

namespace DSPLib
{
    public static class DSP
    {
        public static class Window
        {
            public enum Type { Hamming }

            /// <summary>The window's coefficients for the given number of points.</summary>
            public static double[] Coefficients(Type type, uint points)
            {
                double[] w = new double[points];
                for (int i = 0; i < points; i++)
                    w[i] = 0.54 - 0.46 * System.Math.Cos(2.0 * System.Math.PI * i / (points - 1));
                return w;
            }

            public static class ScaleFactor
            {
                /// <summary>Factor that restores a windowed signal's amplitude: N / Σw.</summary>
                public static double Signal(double[] coefficients)
                {
                    double sum = 0;
                    foreach (double c in coefficients) sum += c;
                    return coefficients.Length / sum;
                }
            }
        }

        public static class Math
        {
            public static double[] Multiply(double[] a, double[] b)
            {
                double[] r = new double[a.Length];
                for (int i = 0; i < a.Length; i++) r[i] = a[i] * b[i];
                return r;
            }

            public static double[] Multiply(double[] a, double k)
            {
                double[] r = new double[a.Length];
                for (int i = 0; i < a.Length; i++) r[i] = a[i] * k;
                return r;
            }
        }

        public static class ConvertComplex
        {
            public static double[] ToMagnitudeSquared(Complex[] values)
            {
                double[] r = new double[values.Length];
                for (int i = 0; i < values.Length; i++) r[i] = values[i].Real * values[i].Real + values[i].Imaginary * values[i].Imaginary;
                return r;
            }
        }

        public static class Analyze
        {
            public static uint FindMaxPosition(double[] values)
            {
                uint pos = 0;
                for (uint i = 1; i < values.Length; i++)
                    if (values[i] > values[pos]) pos = i;
                return pos;
            }
        }
    }

    /// <summary>Radix-2 FFT of real data; the result is the single-sided spectrum, N/2 + 1 bins.</summary>
    public class FFT
    {
        private uint _length;

        public void Initialize(uint length)
        {
            if (length == 0 || (length & (length - 1)) != 0)
                throw new ArgumentException("FFT length must be a power of two", nameof(length));
            _length = length;
        }

        /// <summary>Bins 0..N/2, scaled by 1/N, with bins 1..N/2-1 doubled to fold in the negative frequencies.</summary>
        public Complex[] Execute(double[] timeSeries)
        {
            int n = (int)_length;
            Complex[] x = new Complex[n];
            for (int i = 0; i < n && i < timeSeries.Length; i++) x[i] = new Complex(timeSeries[i], 0);

            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) j ^= bit;
                j ^= bit;
                if (i < j) { Complex t = x[i]; x[i] = x[j]; x[j] = t; }
            }
            for (int len = 2; len <= n; len <<= 1)
            {
                double angle = -2 * System.Math.PI / len;
                Complex wlen = new Complex(System.Math.Cos(angle), System.Math.Sin(angle));
                for (int i = 0; i < n; i += len)
                {
                    Complex w = Complex.One;
                    for (int k = 0; k < len / 2; k++)
                    {
                        Complex u = x[i + k], v = x[i + k + len / 2] * w;
                        x[i + k] = u + v;
                        x[i + k + len / 2] = u - v;
                        w *= wlen;
                    }
                }
            }

            Complex[] result = new Complex[n / 2 + 1];
            for (int k = 0; k <= n / 2; k++)
                result[k] = x[k] / n * (k == 0 || k == n / 2 ? 1.0 : 2.0);
            return result;
        }

        /// <summary>The frequency of each bin of Execute's result for the given sample rate.</summary>
        public double[] FrequencySpan(double samplingFrequencyHz)
        {
            double[] f = new double[_length / 2 + 1];
            for (int k = 0; k < f.Length; k++) f[k] = k * samplingFrequencyHz / _length;
            return f;
        }
    }
}
