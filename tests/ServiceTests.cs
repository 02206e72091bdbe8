using System;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	static void OpenShop()
	{
		Game.Load("MainMenu");
		Game.Press("Option");
		Game.Press("Cart");
	}

	static void Post(WebData web, int state, Dictionary<string, string> fields = null)
	{
		if (fields == null) web.Post(state); else web.Post(state, fields);
		Game.Until(() => web.GetStatus());
	}

	// Texts and prices; buying asks for sign-in first; the unpaid store answers with the
	// localized error and its code.
	[Fact]
	public void ShopShowsPricesAsksForSignInAndAnswersUnpaid()
	{
		Game.Fresh(online: true, player: "player-shop");
		OpenShop();
		Assert.Equal("Shop", Game.Text("CartText0"));
		Assert.Equal("$1.99", Game.Text("Price0"));
		Assert.Equal("$2.99", Game.Text("Price3"));
		Assert.Null(Game.Find("CartText4"));
		Game.Press("BuyLion");
		Assert.True(Game.Find("SignInDialog").activeSelf);
		Assert.NotNull(Game.Find("CartText6"));
		Game.Press("DialogSignIn");
		Game.Until(() => GPGSManager.IsSignIn && !Game.Find("SignInDialog"));
		Game.Press("BuyLion");
		Assert.Equal("Billing is not available. - purchaseFailedEvent: Billing unavailable: the purchase was not paid [ER3]", Game.Text("CartMessageText"));
		Assert.False(GameDataManager.Characters[16]);
		Game.NoErrors();
	}

	// Paid (the test's own call): a character is checked with the server and unlocked; a bomb set
	// is consumed, checked and added.
	[Fact]
	public void PaidPurchasesAreCheckedWithTheServerAndAdded()
	{
		Game.Fresh(online: true, player: "player-paid");
		OnePF.OpenIAB.paid = true;
		GPGSManager.SignIn();
		OpenShop();
		Game.Press("BuyLion");
		Game.Until(() => GameDataManager.Characters[16]);
		Engine.Step();
		Assert.Equal("Thank you for your purchase.", Game.Text("CartMessageText"));
		Game.Press("CartMessageClose");
		Game.Press("BuyPowerset");
		Game.Until(() => GameDataManager.Powers[1] == 5);
		Assert.Equal(5, GameDataManager.Powers[9]);
		Assert.Equal(0, GameDataManager.Times[1]);
		Assert.Equal(string.Empty, GameDataManager.LoadPurchase());
		Game.NoErrors();
	}

	// A stored unconsumed purchase is consumed before a new one is bought; a failed consume's
	// code (above 8) shows the generic message.
	[Fact]
	public void AStoredPurchaseIsConsumedFirstAndCodesAboveEightShowTheGenericMessage()
	{
		Game.Fresh(online: true, player: "player-pending");
		OnePF.Purchase pending = new OnePF.Purchase { OrderId = "order.9", PackageName = "game.package", Sku = "bomb.timeset", Token = "token.9", PurchaseTime = 1 };
		GameDataManager.SavePurchase(pending.Serialize());
		GPGSManager.SignIn();
		OpenShop();
		Game.Press("BuyTimeset");
		Assert.StartsWith("The purchase failed. - consumePurchaseFailedEvent", Game.Text("CartMessageText"));
		Assert.EndsWith("[ER3000]", Game.Text("CartMessageText"));
		Assert.NotEqual(string.Empty, GameDataManager.LoadPurchase());
		Game.Press("CartMessageClose");

		OnePF.OpenIAB.paid = true;
		Game.Press("BuyAllset");
		Game.Until(() => GameDataManager.Powers[1] == 6);
		Assert.Equal(6, GameDataManager.Times[10]);
		Assert.Equal(string.Empty, GameDataManager.LoadPurchase());
		Game.NoErrors();
	}

	// A new player is registered; the save is pushed when focus is lost; an older server
	// save leaves the local one and a newer one replaces it, keeping the local settings and enemy
	// count; purchase checks answer per product; FALSE fails.
	[Fact]
	public void CloudSaveIsPushedOnSaveAndANewerOneReplacesTheLocal()
	{
		Game.Fresh(online: true, player: "player-cloud-" + Guid.NewGuid().ToString("N"));
		Game.Load("MainMenu");
		WebData web = Game.Get<WebData>("MenuCamera");
		GPGSManager.SignIn();
		Post(web, 0);
		Assert.Equal(2, web.GetResult());
		GameDataManager.CoinCount = 300;
		GameDataManager.Level = 4;
		Engine.Broadcast("OnApplicationFocus", false);
		Game.Until(() => web.GetStatus());
		Assert.Equal(7, web.GetResult());

		GPGSManager.SignIn();
		GameDataManager.CoinCount = 10;
		GameDataManager.Sound = false;
		GameDataManager.Notify = false;
		GameDataManager.AllEnemyCount = 9;
		GameDataManager.UserTime = DateTime.Now.AddHours(1);
		Post(web, 0);
		Assert.Equal(1, web.GetResult());
		Assert.Equal(10, GameDataManager.CoinCount);
		Assert.False(GameDataManager.Sound || GameDataManager.Notify);
		GameDataManager.UserTime = DateTime.Now.AddHours(-1);
		Post(web, 0);
		Assert.Equal(300, GameDataManager.CoinCount);
		Assert.Equal(4, GameDataManager.Level);
		Assert.False(GameDataManager.Sound || GameDataManager.Notify);
		Assert.Equal(9, GameDataManager.AllEnemyCount);

		var purchase = new Dictionary<string, string> { { "PurchaseState", "0" }, { "ProductId", "lion" }, { "PurchaseToken", "t" } };
		Post(web, 2, purchase);
		Assert.Equal(2, web.GetResult());
		Assert.Equal("0,0", web.ResultData());
		Post(web, 5, purchase);
		Assert.Equal("0,1", web.ResultData());
		GPGSManager.SignOut();
		Post(web, 0);
		Assert.Equal(-1, web.GetResult());
		Game.NoErrors();
	}

	// After a finished level the high score is reported; the screens are asked for; the
	// menu's medal button unlocks an achievement and the list shows it.
	[Fact]
	public void AFinishedLevelReportsTheHighScoreAndTheAchievementsShow()
	{
		Game.Fresh(player: "player-medal");
		PlayGamesPlatform.Instance.Scores.Clear();
		GPGSManager.SignIn();
		GameDataManager.CoinCount = 100;
		Game.Load("L0001");
		Game.Press("MissionOK");
		GameDataManager.LevelCoin = 3;
		Engine.Step();
		Assert.Equal(113, PlayGamesPlatform.Instance.Scores["YOUR_LEADERBOARD_HIGHSCORE_ID"]);
		Game.Press("Leaderboard");
		Game.Press("Achievements");
		Assert.Contains("[Play Games] leaderboard screen asked for: YOUR_LEADERBOARD_HIGHSCORE_ID", Debug.Lines);
		Assert.Contains("[Play Games] achievements screen asked for", Debug.Lines);

		Game.Load("MainMenu");
		Game.Press("Medal01");
		Game.Press("LoadMedals");
		Assert.Contains("YOUR_ACHIEVEMENT_CHARACTER_ID\n", Game.Text("MedalList"));
		Game.NoErrors();
	}

	// Medals 1-5 unlock their achievements and others nothing; signed out, no score is reported
	// and the list is empty.
	[Fact]
	public void MedalsOneToFiveUnlockTheirAchievementsAndNothingIsReportedSignedOut()
	{
		Game.Fresh(player: "player-medals");
		GPGSManager.SignIn();
		for (int medal = 0; medal <= 6; medal++) GPGSManager.SetDecoration(medal);
		string[] ids = GPGSManager.GetDecorations().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Subset(new HashSet<string>(ids), new HashSet<string> { "YOUR_ACHIEVEMENT_CHARACTER_ID", "YOUR_ACHIEVEMENT_MEANS_ID",
			"YOUR_ACHIEVEMENT_GAMER_ID", "YOUR_ACHIEVEMENT_HUNTER_ID", "YOUR_ACHIEVEMENT_POOP_ID" });
		Assert.Equal(5, ids.Length);

		GPGSManager.SignOut();
		PlayGamesPlatform.Instance.Scores.Clear();
		GPGSManager.SetHighScore(50);
		Assert.Empty(PlayGamesPlatform.Instance.Scores);
		Assert.Equal(string.Empty, GPGSManager.GetDecorations());
	}
}
