using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	// Mission text from the level's goals; a bomb pressed before OK is logged and play
	// goes on; OK places the chosen character and starts the enemy homes.
	[Fact]
	public void OkPlacesTheChosenCharacterAndStartsTheEnemyHomes()
	{
		Game.Fresh();
		GameDataManager.CurrentCharacter = 1;
		Game.Load("L0001");
		Assert.Equal("◆Collect 3 coins\n◆No time limit\n", Game.Text("MissionText"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("ENEMY"));
		Game.Press("Bomb");
		Assert.IsType<System.NullReferenceException>(Assert.Single(Engine.Errors));
		Engine.Errors.Clear();
		Game.Press("MissionOK");
		Assert.False(Game.Find("MissionScreen"));
		Assert.Equal("Cat(Clone)", GameController.GC.PlayerCharacter.name);
		Assert.Equal(new Vector3(0, 0, -3), Level.Player);
		Assert.Single(GameObject.FindGameObjectsWithTag("ENEMY"));
		Assert.True(GameController.GC.StartGame);
		Game.NoErrors();
	}

	// The mission lines for all and count goals, a time limit, and a level's hint; with no
	// character chosen a random owned one plays.
	[Fact]
	public void MissionLinesForAllAndCountGoalsAndTheHint()
	{
		Game.Fresh();
		GameDataManager.Characters[4] = true;
		Engine.Load("L0004");
		GameController.GC.MEnemy = 100;
		GameController.GC.MEnemyHome = 3;
		GameController.GC.MCoin = 200;
		GameController.GC.MTime = 90;
		Engine.Step();
		Assert.Equal("◆Defeat all enemies\n◆Destroy 3 enemy homes\n◆Collect all coins\n◆Time limit 1.5 min\n", Game.Text("MissionText"));
		Assert.Equal("Mind the time limit.", Game.Text("Hint"));
		Game.Press("MissionOK");
		Assert.Contains(GameController.GC.PlayerCharacter.name, new[] { "Cat(Clone)", "Rabbit(Clone)" });
		Game.NoErrors();
	}

	// A tap hops one tile forward, a swipe turns and hops; idle without a tutorial the
	// player jumps on the spot.
	[Fact]
	public void ATapHopsForwardASwipeTurnsAndIdleJumps()
	{
		Level.Start(2, enemies: false);
		Level.Tap();
		Level.Near(0, -2, Level.Player);
		Level.Swipe(300, 0);
		Level.Near(1, -2, Level.Player);
		Assert.Equal(90f, GameController.GC.PlayerCharacter.transform.eulerAngles.y, 1);

		float top = 0f;
		for (int i = 0; i < 400; i++)
		{
			Engine.Step();
			top = Mathf.Max(top, Level.Player.y);
		}
		Assert.True(top > 0.1f, "no idle jump");
		Game.NoErrors();
	}

	// A swipe's angle snaps to four directions; a wall in the way blocks the hop; a press in the
	// top strip is ignored.
	[Fact]
	public void WallsBlockAndTheTopStripIsIgnored()
	{
		Level.Start(2, enemies: false);
		Engine.Tap(540, 1800);
		Engine.Wait(0.3f);
		Level.Near(0, -3, Level.Player);
		Level.Swipe(-40, -300);
		Level.Near(0, -4, Level.Player);
		Assert.Equal(180f, GameController.GC.PlayerCharacter.transform.eulerAngles.y, 1);
		Level.Tap();
		Level.Near(0, -4, Level.Player);
		Level.Swipe(-300, 60);
		Level.Near(-1, -4, Level.Player);
		Game.NoErrors();
	}

	// A bomb drops and the cooldown counts down; after the fuse the blast breaks the
	// wood in reach and counts it; hopping onto a coin collects it once.
	[Fact]
	public void ABombBreaksTheWoodInReachAndCoinsAreCollected()
	{
		Level.Start(2, enemies: false);
		Assert.Equal(23, GameObject.FindGameObjectsWithTag("COIN").Length);
		Level.Swipe(-300, 0);
		Level.Tap();
		Level.Swipe(0, 300);
		Level.Near(-2, -2, Level.Player);
		Assert.Equal(1, GameDataManager.LevelCoin);
		Assert.Equal("1", Game.Text("CoinCountText"));
		Assert.Equal(22, GameObject.FindGameObjectsWithTag("COIN").Length);

		Game.Press("Bomb");
		Assert.NotNull(Game.Find("Bomb(Clone)"));
		Engine.Wait(1.5f);
		Assert.Equal("08", Game.Text("BombCooldown"));
		Level.Swipe(0, -300);
		Level.Swipe(300, 0);
		Engine.Wait(2f);
		Assert.Equal(1, GameDataManager.WoodCount);
		Assert.Equal(1, GameDataManager.LevelCoin);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("WOOD").Length);
		Assert.Equal(PLAYER_STATE.PLAY, GameController.GC.PlayerCharacter.GetComponent<PlayerController>().PlayerState);
		Game.NoErrors();
	}

	// The blast: iron stops a ray and the wood behind stays; the reach grows with the chosen
	// power; an enemy home falls on the third hit only; a player caught dies.
	[Fact]
	public void IronStopsTheBlastTheReachGrowsAndAHomeFallsOnTheThirdHit()
	{
		Level.Start(2, enemies: false);
		GameDataManager.CurrentPower = 2;
		Level.Bomb(0, 2);
		Engine.Wait(3.5f);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("WOOD").Length);

		GameDataManager.CurrentPower = 0;
		Level.Bomb(-2, 1);
		Engine.Wait(3.5f);
		Assert.Equal(0, GameDataManager.WoodCount);
		GameDataManager.CurrentPower = 1;
		Level.Bomb(-2, 1);
		Engine.Wait(3.5f);
		Assert.Equal(1, GameDataManager.WoodCount);

		for (int hit = 1; hit <= 3; hit++)
		{
			Assert.NotNull(Game.Find("EnemyHome"));
			Level.Bomb(-3, 2);
			Engine.Wait(3.5f);
		}
		Assert.Equal(1, GameDataManager.EnemyHomeCount);
		Engine.Wait(1f);
		Assert.Null(Game.Find("EnemyHome"));

		Level.Bomb(0, -2);
		Engine.Wait(3.5f);
		Assert.Equal(PLAYER_STATE.DIE, GameController.GC.PlayerCharacter.GetComponent<PlayerController>().PlayerState);
		Game.NoErrors();
	}

	// Poop02 counts the enemy it kills at once and Poop01 not; coins the enemy carried drop and
	// land on the ground.
	[Fact]
	public void Poop02CountsKillsAndDroppedCoinsLand()
	{
		foreach (int character in new[] { 1, 2 })
		{
			Level.Start(2, character, enemies: false);
			GameController.GC.EnemySpeed = 0f;
			GameObject enemy = Level.EnemyWithCoin(out GameObject coin);
			Level.Bomb(-4, 1);
			Engine.Wait(3.2f);
			Assert.Equal(character == 2 ? 1 : 0, GameDataManager.EnemyCount);
			Engine.Wait(5f);
			Assert.False(enemy);
			Assert.Equal(1, GameController.GC.EnemyBCount);
			Assert.True(coin.activeSelf);
			Assert.Equal(0f, coin.transform.position.y, 1);
		}
		Game.NoErrors();
	}

	// Homes spawn within the screen cap and the pool; enemies chase the player and kill it
	// on touch; when the game stops they go home.
	[Fact]
	public void EnemiesSpawnWithinTheCapChaseAndKill()
	{
		Game.Fresh();
		Engine.Load("L0002");
		Game.Get<EnemyHome>("EnemyHome").STime = 1f;
		GameController.GC.AllEnemy = 5;
		Engine.Step();
		Game.Press("MissionOK");
		Engine.Wait(4.5f);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("ENEMY").Length);
		Assert.Equal(2, GameController.GC.AllEnemy);
		GameObject enemy = GameObject.FindGameObjectWithTag("ENEMY");
		float before = Vector3.Distance(enemy.transform.position, Level.Player);
		Engine.Wait(1f);
		Assert.True(Vector3.Distance(enemy.transform.position, Level.Player) < before);
		Engine.Wait(20f);
		Assert.True(Game.Find("LevelFail").activeSelf);
		Assert.False(GameController.GC.StartGame);
		Vector3 home = new Vector3(-3, 0, 3);
		enemy = GameObject.FindGameObjectsWithTag("ENEMY").First(e => e.GetComponent<EnemyController>().enabled);
		before = Vector3.Distance(enemy.transform.position, home);
		Engine.Wait(1f);
		Assert.True(Vector3.Distance(enemy.transform.position, home) <= before);
		Game.NoErrors();
	}

	// Water sinks the player and the level fails.
	[Fact]
	public void WaterSinksThePlayer()
	{
		Level.Start(2, enemies: false);
		for (int i = 0; i < 8; i++) Level.Tap();
		Level.Near(0, 5, Level.Player);
		Level.Swipe(300, 0);
		Level.Swipe(0, 300);
		Engine.Wait(3f);
		Assert.True(Level.Player.y < -0.5f);
		Assert.True(Game.Find("LevelFail").activeSelf);
		Game.NoErrors();
	}

	// Drums go down their road and splash into the water, and kill the player on contact; the bolt
	// is live 3-6 s of each 6 s and kills.
	[Fact]
	public void DrumsAndTheBoltKill()
	{
		Level.Start(2, enemies: false);
		Engine.Wait(5.5f);
		GameObject drum = Game.Find("Drum(Clone)");
		Assert.NotNull(drum);
		Engine.Wait(3f);
		Assert.False(drum.activeSelf);
		Assert.Contains(Engine.SceneObjects(), g => g.name == "Splash(Clone)" && Mathf.Abs(g.transform.position.z - 6f) < 0.6f && g.transform.position.x == -4f);

		Level.Start(2, enemies: false);
		Game.Get<DrumRoad>("DrumRoad").StartPoint.position = new Vector3(0, 0.5f, 1);
		Engine.Wait(9f);
		Assert.Equal(PLAYER_STATE.END, GameController.GC.PlayerCharacter ? GameController.GC.PlayerCharacter.GetComponent<PlayerController>().PlayerState : PLAYER_STATE.END);
		Assert.True(Game.Find("LevelFail").activeSelf);

		Level.Start(2, enemies: false);
		Level.Swipe(300, 0);
		Level.Tap();
		Level.Swipe(0, 300);
		Level.Tap();
		Level.Near(2, -1, Level.Player);
		Assert.False(Game.Find("HighVolt"));
		Engine.Wait(2f);
		Assert.NotNull(Game.Find("HighVolt"));
		Assert.NotEqual(PLAYER_STATE.PLAY, GameController.GC.PlayerCharacter.GetComponent<PlayerController>().PlayerState);
		Engine.Wait(3f);
		Assert.False(Game.Find("HighVolt"));
		Game.NoErrors();
	}

	// A bombed switch swings the bridge open (its gate drowns an enemy, counted, and the coin it
	// carried is put back) and moves the elevator with the player on it, and the player's hop
	// height follows the elevator up and down.
	[Fact]
	public void SwitchesMoveTheBridgeAndTheElevator()
	{
		Level.Start(2, enemies: false);
		Assert.False(Game.Find("BridgeGate"));
		Level.Bomb(2, 3);
		Engine.Wait(3.5f);
		Assert.NotNull(Game.Find("BridgeGate"));
		Engine.Wait(1f);
		Assert.True(Game.Find("Plank").transform.localEulerAngles.x > 270f);
		GameObject enemy = Level.EnemyWithCoin(out GameObject coin);
		enemy.transform.position = new Vector3(0, 0.1f, 6);
		Engine.Wait(5f);
		Assert.Equal(1, GameController.GC.EnemyBCount);
		Assert.True(coin.activeSelf);
		Assert.Equal(0f, coin.transform.position.y, 1);

		GameController.GC.PlayerCharacter.transform.position = new Vector3(3, 0, 7);
		Level.Tap();
		Level.Bomb(4, 7);
		Engine.Wait(4.5f);
		Assert.Equal(1f, Game.Find("Elevator").transform.position.y, 2);
		Assert.InRange(Level.Player.y, 0.95f, 1.1f);
		Level.Swipe(-300, 0);
		Assert.True(HopTop() > 0.9f);
		Level.Bomb(3, 8, 1f);
		Engine.Wait(5f);
		Assert.Equal(0f, Game.Find("Elevator").transform.position.y, 2);
		Assert.True(HopTop() < 0.5f);
		Game.NoErrors();
	}

	static float HopTop()
	{
		Engine.Tap(540, 900);
		float top = 0f;
		for (int i = 0; i < 15; i++)
		{
			Engine.Step();
			top = Mathf.Max(top, Level.Player.y);
		}
		Engine.Wait(1f);
		return top;
	}
}
