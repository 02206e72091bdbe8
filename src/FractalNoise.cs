/*
 * Octave i samples Perlin noise at the point scaled by lacunarity^i, adds offset and scales the
 * result by lacunarity^(-iH), which the constructor precomputes; each octave after the first is
 * also multiplied by a weight, the running product of the earlier octaves capped at 1.
 */
using UnityEngine;

/// <summary>
/// Hybrid multifractal sum of Perlin octaves: each octave is weighted by the ones before it.
/// </summary>
public class FractalNoise
{
	private Perlin m_Noise;
	private float[] m_Exponent;
	private float m_Lacunarity;
	private float m_Octaves;

	public FractalNoise(float inH, float inLacunarity, float inOctaves)
	{
		m_Noise = new Perlin();
		m_Lacunarity = inLacunarity;
		m_Octaves = inOctaves;
		int count = (int)inOctaves + 1;
		m_Exponent = new float[count];
		float frequency = 1.0f;
		for (int i = 0; i < count; i++) {
			m_Exponent[i] = Mathf.Pow(frequency, -inH);
			frequency *= m_Lacunarity;
		}
	}

	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (m_Noise.Noise(x, y, 0) + offset) * m_Exponent[0];
		float weight = result;
		x *= m_Lacunarity;
		y *= m_Lacunarity;
		int i;
		for (i = 1; i < (int)m_Octaves; i++) {
			if (weight > 1.0f) weight = 1.0f;
			float signal = (m_Noise.Noise(x, y, 0) + offset) * m_Exponent[i];
			result += weight * signal;
			weight *= signal;
			x *= m_Lacunarity;
			y *= m_Lacunarity;
		}
		// With 4.5 octaves, four full octaves run and index 4 adds half of a fifth octave's noise,
		// without offset or weight.
		float remainder = m_Octaves - (int)m_Octaves;
		result += remainder * m_Noise.Noise(x, y, 0) * m_Exponent[i];
		return result;
	}
}
