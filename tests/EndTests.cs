using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndTests
{
	// The mission met gives the finish screen; time over gives the fail screen; the time
	// left is shown.
	[Fact]
	public void MissionMetFinishesAndTimeOverFails()
	{
		Level.Start(1, enemies: false);
		Assert.False(Game.Find("EndScreen"));
		GameDataManager.LevelCoin = 3;
		Engine.Step();
		Assert.True(Game.Find("LevelFinish").activeSelf);
		Assert.Equal("Level 1 Clear!", Game.Text("FinishTitle"));

		Game.Fresh();
		Engine.Load("L0002");
		GameController.GC.LeftTime = 3f;
		Engine.Step();
		Game.Press("MissionOK");
		Assert.Equal("00:02", Game.Text("LeftTimeText"));
		Engine.Wait(3f);
		Assert.True(Game.Find("LevelFail").activeSelf);
		Assert.Equal("Level 2 Time over", Game.Text("FailTitle"));
		Game.NoErrors();
	}

	// The "all" markers against counts, and an enemy goal out of reach fails the level.
	[Fact]
	public void AllMarkersAndAnEnemyGoalOutOfReach()
	{
		Level.Start(3, enemies: false);
		foreach (GameObject coin in GameObject.FindGameObjectsWithTag("COIN"))
			if (coin.transform.position.x != 4f) Object.Destroy(coin);
		Engine.Wait(0.1f);
		Assert.False(Game.Find("EndScreen"));
		foreach (GameObject coin in GameObject.FindGameObjectsWithTag("COIN")) Object.Destroy(coin);
		Engine.Wait(0.1f);
		Assert.True(Game.Find("LevelFinish").activeSelf);

		Level.Start(2, enemies: false);
		GameController.GC.EnemyHomeBCount = 5;
		Engine.Step();
		Assert.False(Game.Find("EndScreen"));
		Object.Destroy(Game.Find("EnemyHome"));
		Engine.Wait(0.1f);
		Assert.True(Game.Find("LevelFinish").activeSelf);

		Level.Start(2, enemies: false);
		GameObject enemy = (GameObject)Object.Instantiate(Game.Get<EnemyHome>("EnemyHome").Enemy, new Vector3(-4, 0.1f, -4), Quaternion.identity);
		GameController.GC.MEnemyHome = 0;
		GameController.GC.MEnemy = 100;
		Engine.Step();
		Assert.False(Game.Find("EndScreen"));
		Object.Destroy(enemy);
		Engine.Wait(0.1f);
		Assert.True(Game.Find("LevelFinish").activeSelf);

		Level.Start(4, enemies: false);
		GameController.GC.EnemyBCount = 1;
		Engine.Step();
		Assert.False(Game.Find("EndScreen"));
		Object.Destroy(Game.Find("EnemyHome"));
		Engine.Wait(0.1f);
		Assert.True(Game.Find("LevelFail").activeSelf);
		Game.NoErrors();
	}

	// Pause stops time and a second press resumes it.
	[Fact]
	public void PauseStopsAndResumesTime()
	{
		Level.Start(2, enemies: false);
		Game.Press("Pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Game.Find("PauseImage"));
		float t = Time.time;
		Engine.Wait(1f);
		Assert.Equal(t, Time.time);
		Game.Press("Pause");
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(Game.Find("PauseImage"));
		Game.NoErrors();
	}

	// The camera follows the player inside its area.
	[Fact]
	public void TheCameraFollowsThePlayerInsideItsArea()
	{
		Level.Start(2, enemies: false);
		Transform rig = Object.FindObjectOfType<GameCameraMove>().transform;
		Level.Swipe(300, 0);
		Level.Tap();
		Engine.Wait(2f);
		Assert.Equal(Level.Player.x, rig.position.x, 2);
		Assert.Equal(Level.Player.z, rig.position.z, 2);
		Vector3 seen = Program.ToScreen(Level.Player);
		Assert.InRange(seen.x, 0f, Screen.width);
		Assert.InRange(seen.y, 0f, Screen.height);
		Level.Swipe(-300, -300);
		Level.Tap();
		Engine.Wait(2f);
		Assert.Equal(-3f, rig.position.z, 2);
		Game.NoErrors();
	}

	// Each step of the tutorial hand is shown, the right gesture moves on and the last one
	// removes the hand; a wrong gesture removes it at once.
	[Fact]
	public void TheTutorialHandFollowsTheRightGestures()
	{
		Level.Start(1, enemies: false);
		HelpHand hand = Game.Get<HelpHand>("HelpHand");
		Animator animator = hand.GetComponent<Animator>();
		Engine.Wait(1.6f);
		Assert.True(animator.GetBool("bRight"));
		Level.Swipe(300, 0);
		Engine.Wait(1f);
		Assert.True(animator.GetBool("bTouch"));
		Assert.False(animator.GetBool("bRight"));
		Level.Tap();
		Level.Tap();
		Level.Swipe(0, 300);
		Level.Tap();
		Level.Tap();
		Assert.True(hand);
		Level.Swipe(0, -300);
		Level.Tap();
		Assert.False(hand);

		Level.Start(1, enemies: false);
		hand = Game.Get<HelpHand>("HelpHand");
		Engine.Wait(1.6f);
		Level.Swipe(-300, 0);
		Assert.False(hand);
		Game.NoErrors();
	}

	// Finish shows the counts; the tally adds level coins, enemies x5, homes x10, wood x2,
	// saves and unlocks the next level; next opens the gift screen.
	[Fact]
	public void TheTallyAddsTheBonusesSavesAndUnlocksTheNextLevel()
	{
		Level.Start(1, enemies: false);
		GameDataManager.CoinCount = 100;
		GameDataManager.EnemyCount = 2;
		GameDataManager.EnemyHomeCount = 1;
		GameDataManager.WoodCount = 3;
		GameController.GC.LCEnemy = 2;
		GameDataManager.LevelCoin = 3;
		Engine.Step();
		Assert.Equal("3", Game.Text("LevelCoins"));
		Assert.Equal("2", Game.Text("Enemies"));
		Assert.Equal(2, GameDataManager.Level);
		Engine.Wait(3f);
		Assert.Equal(100 + 3 + 10 + 10 + 6, GameDataManager.CoinCount);
		Assert.Equal("129", Game.Text("AllCoins"));
		Assert.False(Game.Find("CoinAni"));
		Assert.True(File.Exists(Application.persistentDataPath + "/PlayerData.dat"));
		Assert.Equal(0, GameDataManager.LevelCoin);
		Game.Press("EndNext");
		Assert.Equal("Gift", Application.loadedLevelName);
		Game.NoErrors();
	}

	// Impossible counts fail; replaying an earlier level unlocks nothing; a failed level banks its
	// coins, greys the bonuses, blinks the missions and uses up the bomb items.
	[Fact]
	public void ImpossibleCountsFailAndAFailBanksCoinsAndUsesTheItems()
	{
		Level.Start(1, enemies: false);
		GameDataManager.WoodCount = 9;
		GameDataManager.LevelCoin = 3;
		Engine.Step();
		Assert.True(Game.Find("LevelFail").activeSelf);

		Level.Start(1, enemies: false);
		GameDataManager.Level = 5;
		GameDataManager.LevelCoin = 3;
		Engine.Step();
		Assert.True(Game.Find("LevelFinish").activeSelf);
		Assert.Equal(5, GameDataManager.Level);

		Game.Fresh();
		GameDataManager.CoinCount = 50;
		GameDataManager.Powers[3] = 2;
		GameDataManager.CurrentPower = 3;
		Engine.Load("L0003");
		GameController.GC.LeftTime = 1f;
		GameController.GC.AllEnemy = 0;
		Engine.Step();
		Game.Press("MissionOK");
		GameDataManager.LevelCoin = 4;
		Engine.Wait(1f);
		Assert.True(Game.Find("LevelFail").activeSelf);
		Assert.Equal(54, GameDataManager.CoinCount);
		Assert.Equal(1, GameDataManager.Powers[3]);
		Assert.Equal(Color.gray, Game.Get<Text>("Woods").color);
		Assert.Equal("All", Game.Text("MissionCoins"));
		Engine.Wait(1f);
		Assert.False(Game.Find("MissionCoins"));
		Engine.Wait(1.2f);
		Assert.NotNull(Game.Find("MissionCoins"));
		Game.NoErrors();
	}
}
