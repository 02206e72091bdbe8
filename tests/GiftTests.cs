using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GiftTests
{
	// Coins shown; the chest's time left until 20 minutes have passed, then ready; the
	// draw offered from 200 coins; the ad button hidden offline; next opens the menu.
	[Fact]
	public void GiftScreenShowsCoinsTheChestTimeAndTheDraw()
	{
		Game.Fresh();
		GameDataManager.CoinCount = 150;
		GameDataManager.GiftTime = DateTime.Now.AddMinutes(-7.5);
		Game.Load("Gift");
		Assert.Equal("150", Game.Text("Coins"));
		Assert.StartsWith("12:", Game.Text("TreasureTime"));
		Assert.False(GameDataManager.Gift);
		Assert.False(Game.Find("Draw"));
		Assert.False(Game.Find("DrawText"));
		Engine.Wait(1.5f);
		Assert.False(Game.Find("Ad"));
		GameDataManager.GiftTime = DateTime.Now.AddMinutes(-21);
		Engine.Step();
		Assert.Equal("Chest", Game.Text("TreasureTime"));
		Assert.True(GameDataManager.Gift);
		Game.Press("Next");
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Game.Fresh();
		GameDataManager.CoinCount = 200;
		Game.Load("Gift");
		Assert.NotNull(Game.Find("Draw"));
		Game.NoErrors();
	}

	// The lid opens, coins appear, 60-119 coins are added with the sum shown, and back to
	// the gift screen.
	[Fact]
	public void TheChestOpensAndAddsCoins()
	{
		Game.Fresh();
		GameDataManager.CoinCount = 10;
		GameDataManager.Gift = true;
		Game.Load("Gift");
		Game.Press("Chest");
		Assert.NotNull(Game.Find("TreasureScreen"));
		Assert.False(Game.Find("GiftButtons"));
		Game.Press("OpenChest");
		Engine.Wait(1.1f);
		Assert.NotNull(Game.Find("ChestCoin1"));
		Assert.Equal(10, GameDataManager.CoinCount);
		Engine.Wait(1.1f);
		int won = GameDataManager.CoinCount - 10;
		Assert.InRange(won, 60, 119);
		Assert.Equal(won + " + 10 = " + (won + 10), Game.Text("ChestCoins"));
		Game.Press("ChestNext");
		Assert.NotNull(Game.Find("GiftButtons"));
		Assert.Equal((won + 10).ToString(), Game.Text("Coins"));
		Game.NoErrors();
	}

	// 200 coins paid, the machine runs, a prize is shown and recorded; draw again.
	[Fact]
	public void TheDrawTakes200CoinsAndShowsAPrize()
	{
		Game.Fresh();
		GameDataManager.CoinCount = 500;
		Game.Load("Gift");
		Game.Press("Draw");
		Game.Press("Handle");
		Assert.Equal(300, GameDataManager.CoinCount);
		int before = Owned();
		Engine.Wait(4f);
		Assert.NotNull(Game.Find("Prize"));
		Assert.False(Game.Find("Sortition"));
		Assert.Equal(before + 1, Owned());
		Game.Press("Handle");
		Assert.Equal(100, GameDataManager.CoinCount);
		Assert.False(Game.Get<Button>("Handle").interactable);
		Engine.Wait(4f);
		Assert.Equal(before + 2, Owned());
		Assert.Single(Engine.SceneObjects().Where(g => g.name.EndsWith("(Clone)") && g.name != "Splash(Clone)"));
		Game.NoErrors();
	}

	static int Owned()
	{
		return GameDataManager.Powers.Sum() + GameDataManager.Times.Sum() + GameDataManager.Characters.Count(c => c);
	}

	// Each kind of prize is recorded where the menu reads it; a character prize unlocks that
	// character, never a paid one.
	[Fact]
	public void EachPrizeIsRecordedWhereTheMenuReadsIt()
	{
		Game.Fresh();
		Game.Load("Gift");
		Engine.SceneObjects().First(g => g.name == "DrawScreen").SetActive(true);
		GameObject prize = Engine.SceneObjects().First(g => g.name == "Prize");
		var seen = new System.Collections.Generic.HashSet<string>();
		for (int draw = 0; draw < 300; draw++)
		{
			int[] powers = (int[])GameDataManager.Powers.Clone(), times = (int[])GameDataManager.Times.Clone();
			bool[] characters = (bool[])GameDataManager.Characters.Clone();
			prize.SetActive(true);
			GameObject shown = Engine.SceneObjects().Single(g => g.name.EndsWith("(Clone)"));
			string label = shown.GetComponent<BombItemSet>() ? shown.GetComponent<BombItemSet>().Label.text : null;
			if (shown.name == "BombPower(Clone)")
				powers[int.Parse(label.Replace("m", "")) - 1]++;
			else if (shown.name == "BombTime(Clone)")
				times[10 - int.Parse(label.Replace("sec", ""))]++;
			else
			{
				int index = Array.IndexOf(Scenes.Characters, shown.name.Replace("(Clone)", ""));
				Assert.InRange(index, 2, 15);
				characters[index] = true;
			}
			seen.Add(shown.name.StartsWith("Bomb") ? shown.name : "character");
			Assert.Equal(powers, GameDataManager.Powers);
			Assert.Equal(times, GameDataManager.Times);
			Assert.Equal(characters, GameDataManager.Characters);
			prize.GetComponent<SortitionItem>().OnSortition();
			prize.SetActive(false);
			Engine.Step();
		}
		Assert.Equal(3, seen.Count);
		Assert.False(GameDataManager.Characters[16] || GameDataManager.Characters[17] || GameDataManager.Characters[18]);
		Game.NoErrors();
	}

	// The banner is asked for after a level ends; the ad button has the device show an
	// interstitial, and when it closes 70-179 coins are added and the button hides.
	[Fact]
	public void TheAdButtonShowsAnInterstitialAndPaysWhenItCloses()
	{
		Level.Start(1, enemies: false);
		GameDataManager.LevelCoin = 3;
		Engine.Steps(2);
		Assert.Equal(1, Game.Calls("ShowBanner"));

		Game.Fresh(online: true);
		Game.Load("Gift");
		Game.Until(() => Game.Get<NetworkCheck>("GiftMain").IsChecked);
		Engine.Wait(1f);
		Game.Press("Ad");
		var call = AndroidJavaObject.Calls.Last();
		Assert.Equal("ShowInterstitial", call.Method);
		Assert.Equal(new object[] { "GiftMain", "OnAdsOpen", "OnAdsClose" }, call.Args);
		GameObject.Find("GiftMain").SendMessage("OnAdsOpen");
		GameObject.Find("GiftMain").SendMessage("OnAdsClose");
		Assert.InRange(GameDataManager.CoinCount, 70, 179);
		Assert.Equal(GameDataManager.CoinCount.ToString(), Game.Text("Coins"));
		Assert.False(Game.Find("Ad"));
		Game.NoErrors();
	}
}
