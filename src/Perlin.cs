/*
 * Builds a 512-entry table by shuffling 0 to 255 with a fixed seed, so each instance gets the same
 * table, and storing it twice so a table entry plus a lattice coordinate, up to 511, indexes
 * without wrapping. Noise hashes the eight corners of the unit cube around the point through it,
 * takes each corner's gradient against the offset from that corner, and blends them with Fade,
 * 6t^5 - 15t^4 + 10t^3.
 */
using UnityEngine;

/// <summary>
/// Gradient noise in three dimensions, about -1 to 1, smooth in each argument.
/// </summary>
public class Perlin
{
	private int[] p = new int[512];

	public Perlin()
	{
		System.Random rand = new System.Random(0);
		int[] perm = new int[256];
		for (int i = 0; i < 256; i++) perm[i] = i;
		for (int i = 255; i > 0; i--) {
			int j = rand.Next(i + 1);
			int tmp = perm[i]; perm[i] = perm[j]; perm[j] = tmp;
		}
		for (int i = 0; i < 512; i++) p[i] = perm[i & 255];
	}

	public float Noise(float x, float y, float z)
	{
		// Masking with 255 makes the lattice repeat every 256 units, and negative cells wrap too:
		// a floor of -1 gives 255.
		int X = Mathf.FloorToInt(x) & 255, Y = Mathf.FloorToInt(y) & 255, Z = Mathf.FloorToInt(z) & 255;
		x -= Mathf.FloorToInt(x); y -= Mathf.FloorToInt(y); z -= Mathf.FloorToInt(z);
		float u = Fade(x), v = Fade(y), w = Fade(z);
		int A = p[X] + Y, AA = p[A] + Z, AB = p[A + 1] + Z;
		int B = p[X + 1] + Y, BA = p[B] + Z, BB = p[B + 1] + Z;
		return Lerp(w, Lerp(v, Lerp(u, Grad(p[AA], x, y, z), Grad(p[BA], x - 1, y, z)),
		                       Lerp(u, Grad(p[AB], x, y - 1, z), Grad(p[BB], x - 1, y - 1, z))),
		               Lerp(v, Lerp(u, Grad(p[AA + 1], x, y, z - 1), Grad(p[BA + 1], x - 1, y, z - 1)),
		                       Lerp(u, Grad(p[AB + 1], x, y - 1, z - 1), Grad(p[BB + 1], x - 1, y - 1, z - 1))));
	}

	float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }

	float Lerp(float t, float a, float b) { return a + t * (b - a); }

	float Grad(int hash, float x, float y, float z)
	{
		int h = hash & 15;
		float u = h < 8 ? x : y;
		float v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
		return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
	}
}
