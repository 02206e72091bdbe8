/*
 * Exercises the motion and material setup code: noise from Perlin and SmoothRandom must stay
 * bounded and change only a little between samples, the Example arc mover must travel from sunrise
 * to sunset in its journeyTime, and wall and floor renderers must get their own tiled materials.
 * Each check steps the engine and compares positions or materials before and after.
 */
using UnityEngine;
using Xunit;

public class MotionTests
{
	// Noise values vary smoothly and stay bounded, in Perlin, SmoothRandom and the bolt.
	[Fact]
	public void NoiseVariesSmoothlyAndStaysBounded()
	{
		Perlin perlin = new Perlin();
		// Both bounds start at zero, so the spread check includes zero; the first sample's y of
		// 0.25 matches the loop's first y, 0.2 + 0.1 × 0.5.
		float low = 0f, high = 0f, last = perlin.Noise(0.1f, 0.25f, 0.3f);
		for (float x = 0.1f; x < 20f; x += 0.01f)
		{
			float n = perlin.Noise(x, 0.2f + x * 0.5f, 0.3f);
			Assert.InRange(n, -1.1f, 1.1f);
			// Each loop step moves x by 0.01 and y by 0.005, so neighbouring noise values must
			// differ by less than 0.05.
			Assert.True(Mathf.Abs(n - last) < 0.05f);
			last = n;
			low = Mathf.Min(low, n);
			high = Mathf.Max(high, n);
		}
		// A spread above 0.8 over the whole walk shows the noise is not flat.
		Assert.True(high - low > 0.8f);

		Level.Start(2, enemies: false);
		Vector3 before = SmoothRandom.GetVector3(100f);
		Vector3 first = before;
		for (int i = 0; i < 300; i++)
		{
			Engine.Step();
			Vector3 v = SmoothRandom.GetVector3(100f);
			Assert.True((v - before).magnitude < 0.1f);
			Assert.True(v.magnitude < 6f);
			before = v;
		}
		Assert.NotEqual(first, before);

		Engine.Wait(4.5f);
		Transform end = GameObject.Find("EndLight").transform;
		Vector3 p = end.position;
		Engine.Step();
		Assert.NotEqual(p, end.position);
		Assert.True(Vector3.Distance(end.position, new Vector3(2, 0.5f, -1)) < 2f);
		Game.NoErrors();
	}

	// The arc mover goes from one point to the other along an arc in journeyTime.
	[Fact]
	public void TheArcMoverTravelsAlongAnArc()
	{
		Game.Fresh();
		Engine.Load("L0002");
		Example sun = Game.Get<Example>("Sun");
		sun.journeyTime = 2f;
		Engine.Step();
		// With journeyTime set to 2, the sun starts at sunrise, is above y 9 at the halfway
		// second, and sits on sunset after 2.1 s.
		Assert.True(Vector3.Distance(sun.transform.position, sun.sunrise.position) < 0.2f);
		Engine.Wait(1f);
		Assert.True(sun.transform.position.y > 9f);
		Engine.Wait(1.1f);
		Assert.True(Vector3.Distance(sun.transform.position, sun.sunset.position) < 0.01f);
		Game.NoErrors();
	}

	// Blocks and the floor get copied materials tiled to their scale.
	[Fact]
	public void MaterialsAreCopiedAndTiledToTheScale()
	{
		Game.Fresh();
		Engine.Load("L0002");
		Material[] before = Game.Get<Renderer>("BottomWall").sharedMaterials;
		Material floor = Game.Get<Renderer>("Floor").sharedMaterial;
		Engine.Step();
		Material[] after = Game.Get<Renderer>("BottomWall").sharedMaterials;
		Assert.NotSame(before[0], after[0]);
		Assert.Same(before[1].mainTexture, after[1].mainTexture);
		// The first material is tiled 9 by 1 and the second 1 by 9.
		Assert.Equal(new Vector2(9, 1), after[0].mainTextureScale);
		Assert.Equal(new Vector2(1, 9), after[1].mainTextureScale);
		Material tiled = Game.Get<Renderer>("Floor").sharedMaterial;
		Assert.NotSame(floor, tiled);
		Assert.Equal(new Vector2(220, 20), tiled.mainTextureScale);
		Game.NoErrors();
	}
}
