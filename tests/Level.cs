// Helpers for the level tests: a level started as the player starts it, and moves as a finger makes them.
using System.Linq;
using UnityEngine;

public static class Level
{
	public static PlayerController Start(int level, int character = 1, bool enemies = true)
	{
		Game.Fresh();
		GameDataManager.CurrentCharacter = character;
		GameDataManager.StartLevel = level;
		GameDataManager.Level = level;
		Engine.Load(string.Format("L{0:D4}", level));
		if (!enemies) GameController.GC.AllEnemy = 0;
		Engine.Step();
		Game.Press("MissionOK");
		Engine.Step();
		return GameController.GC.PlayerCharacter.GetComponent<PlayerController>();
	}

	public static Vector3 Player { get { return GameController.GC.PlayerCharacter.transform.position; } }

	public static void Tap() { Engine.Tap(540, 900); Engine.Wait(0.3f); }

	public static void Swipe(float dx, float dy) { Engine.Swipe(540, 900, 540 + dx, 900 + dy); Engine.Wait(0.3f); }

	// A bomb of the playing character dropped on a tile, as ButtonPoopClick drops it.
	public static GameObject Bomb(float x, float z, float y = 0f)
	{
		return (GameObject)Object.Instantiate(GameController.GC.PlayerCharacter.GetComponent<PlayerController>().Poop, new Vector3(x, y, z), Quaternion.identity);
	}

	// An enemy put on the coin at (-4, 2) of level 2, which it has picked up after one frame.
	public static GameObject EnemyWithCoin(out GameObject coin)
	{
		coin = GameObject.FindGameObjectsWithTag("COIN").First(c => c.transform.position == new Vector3(-4, 0, 2));
		GameObject enemy = (GameObject)Object.Instantiate(Game.Get<EnemyHome>("EnemyHome").Enemy, new Vector3(-4, 0.1f, 2), Quaternion.identity);
		Engine.Step();
		Xunit.Assert.False(coin.activeSelf);
		return enemy;
	}

	public static void Near(float x, float z, Vector3 p) { Xunit.Assert.True(Mathf.Abs(p.x - x) < 0.2f && Mathf.Abs(p.z - z) < 0.2f, "player at " + p); }
}
