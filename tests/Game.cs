// Shared start for the tests: the scenes of play/, a fresh engine, save folder and game state
// for each test, offline or online through the game server stand-in as the proxy.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	static bool registered;
	static string server;

	public static void Fresh(bool online = false, string player = null)
	{
		if (!registered)
		{
			Scenes.Register();
			registered = true;
			Debug.Print = false;
		}
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Application.systemLanguage = SystemLanguage.English;
		typeof(GameDataManager).TypeInitializer.Invoke(null, null);
		typeof(GPGSManager).TypeInitializer.Invoke(null, null);
		GPGSManager.IsSignIn = false;
		GPGSManager.LoginFail = false;
		PlayGamesPlatform.Instance.SignOut();
		Environment.SetEnvironmentVariable("PLAYGAMES_ID", player);
		Environment.SetEnvironmentVariable("PLAYGAMES_NAME", player == null ? null : "Tester");
		OnePF.OpenIAB.paid = false;
		BannerAds.Ads = false;
		AndroidJavaObject.Calls.Clear();
		AudioSource.Played.Clear();
		Debug.Lines.Clear();
		if (online && server == null)
			server = First(GameServer.Server.Start(0).Result);
		IWebProxy proxy = new WebProxy(online ? server : "http://127.0.0.1:9");
		HttpClient.DefaultProxy = proxy;
		WebRequest.DefaultWebProxy = proxy;
	}

	static string First(Microsoft.AspNetCore.Builder.WebApplication app)
	{
		foreach (string url in app.Urls) return url;
		return null;
	}

	public static void Load(string scene)
	{
		Engine.Load(scene);
		Engine.Step();
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static void Press(string name) { Assert.True(Program.Press(name), "nothing to press: " + name); }

	public static void NoErrors() { Assert.Empty(Engine.Errors); }
}
