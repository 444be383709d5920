// Stand-in for the LibNoise library (namespace LibNoise.Generator), which no package registry
// serves: a small ridged multifractal over a seeded three-dimensional gradient noise of our own.
using System;

namespace LibNoise {
	/// <summary>Gradient noise on a unit lattice, about -1 to 1; each seed shuffles the gradients.</summary>
	static class Gradient {
		public static double Noise(double x, double y, double z, int seed) {
			int ix = (int)Math.Floor(x), iy = (int)Math.Floor(y), iz = (int)Math.Floor(z);
			double fx = x - ix, fy = y - iy, fz = z - iz;
			double u = Fade(fx), v = Fade(fy), w = Fade(fz);
			double Corner(int dx, int dy, int dz) {
				uint h = (uint)((ix + dx) * 1619 + (iy + dy) * 31337 + (iz + dz) * 6971 + seed * 1013);
				h = (h ^ (h >> 13)) * 1274126177u;
				h ^= h >> 16;
				double gx = (h & 1023) / 511.5 - 1, gy = ((h >> 10) & 1023) / 511.5 - 1, gz = ((h >> 20) & 1023) / 511.5 - 1;
				return gx * (fx - dx) + gy * (fy - dy) + gz * (fz - dz);
			}
			double Lerp(double a, double b, double t) { return a + (b - a) * t; }
			return Lerp(
				Lerp(Lerp(Corner(0, 0, 0), Corner(1, 0, 0), u), Lerp(Corner(0, 1, 0), Corner(1, 1, 0), u), v),
				Lerp(Lerp(Corner(0, 0, 1), Corner(1, 0, 1), u), Lerp(Corner(0, 1, 1), Corner(1, 1, 1), u), v), w);
		}

		static double Fade(double t) { return t * t * t * (t * (t * 6 - 15) + 10); }
	}
}

namespace LibNoise.Generator {
	/// <summary>
	/// Ridged multifractal noise: each octave folds the gradient noise into sharp ridges, weighted by
	/// the octave before it, so ridges are strongest where earlier ones were.
	/// </summary>
	public class RidgedMultifractal {
		public int Seed;
		public double Frequency = 1;
		public double Lacunarity = 2;
		const int Octaves = 6;

		public double GetValue(double x, double y, double z) {
			x *= Frequency; y *= Frequency; z *= Frequency;
			double value = 0, weight = 1, amplitude = 1;
			for (int i = 0; i < Octaves; i++) {
				double signal = 1 - Math.Abs(Gradient.Noise(x, y, z, Seed + i));
				signal *= signal * weight;
				weight = Math.Clamp(signal * 2, 0, 1);
				value += signal * amplitude;
				amplitude /= Lacunarity;
				x *= Lacunarity; y *= Lacunarity; z *= Lacunarity;
			}
			return value * 1.25 - 1;
		}
	}
}
