// Shared start for the tests: the scenes of play/, a fresh engine, save folder and game state
// for each test, offline or online through the game server stand-in as the proxy.
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Net;
using System.Net.Http;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	/// <summary>
	/// Set after the first call, so scene registration and the certificate path happen once per
	/// test process, not once per test.
	/// </summary>
	static bool registered;
	static string server;

	public static void Fresh(bool online = false, string player = null)
	{
		if (!registered)
		{
			Scenes.Register();
			registered = true;
			Debug.Print = false;
			// Only the variable is set to a unique temp path here; WWW's Trusted accepts a
			// chain-error certificate only if this file exists and matches it byte for byte.
			Environment.SetEnvironmentVariable("GAME_SERVER_CERT", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".cer"));
		}
		Engine.Reset();
		// A new unique folder on each call, so a save written by one test is never read by the
		// next.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Application.systemLanguage = SystemLanguage.English;
		Restore(typeof(GameDataManager));
		Restore(typeof(GPGSManager));
		GPGSManager.IsSignIn = false;
		GPGSManager.LoginFail = false;
		PlayGamesPlatform.Instance.SignOut();
		Environment.SetEnvironmentVariable("PLAYGAMES_ID", player);
		Environment.SetEnvironmentVariable("PLAYGAMES_NAME", player == null ? null : "Tester");
		// Cleared so that GetAccounts posts no reply unless a test sets an account itself.
		Environment.SetEnvironmentVariable("ANDROID_ACCOUNT", null);
		OnePF.OpenIAB.paid = false;
		BannerAds.Ads = false;
		AndroidJavaObject.Calls.Clear();
		AudioSource.Played.Clear();
		Debug.Lines.Clear();
		if (online && server == null)
			server = First(GameServer.Server.Start(0).Result);
		// Offline, all requests go to a proxy on loopback port 9, which normally has no listener,
		// so they fail instead of reaching the network.
		IWebProxy proxy = new WebProxy(online ? server : "http://127.0.0.1:9");
		HttpClient.DefaultProxy = proxy;
		WebRequest.DefaultWebProxy = proxy;
	}

	/// <summary>
	/// Snapshot of each static field, taken the first time its type is restored, i.e. the values at
	/// the first Fresh.
	/// </summary>
	static readonly Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

	// Puts a class's static fields back as they first were (the game's state at start).
	public static void Restore(Type type)
	{
		foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		{
			// Constants are skipped, because SetValue on a literal field throws.
			if (f.IsLiteral) continue;
			if (!initial.ContainsKey(f)) initial[f] = Copy(f.GetValue(null));
			f.SetValue(null, Copy(initial[f]));
		}
	}

	/// <summary>
	/// Only arrays are copied, and shallowly, so a test's change to an element leaves the snapshot
	/// intact; any other object is put back as the same reference.
	/// </summary>
	static object Copy(object value) { return value is Array a ? a.Clone() : value; }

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

	public static T Get<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }

	public static string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }

	// Steps frames until the condition holds, giving the web requests real time to answer.
	public static void Until(Func<bool> done, float seconds = 15f)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		// Uses wall-clock time rather than game time, because the HTTP tasks finish in real time;
		// the final assert re-checks after a timeout.
		while (!done() && clock.Elapsed.TotalSeconds < seconds)
		{
			Engine.Step();
			System.Threading.Thread.Sleep(1);
		}
		Assert.True(done(), "not reached in " + seconds + " s");
	}

	public static int Calls(string method) { return AndroidJavaObject.Calls.FindAll(c => c.Method == method).Count; }

	public static void Press(string name) { Assert.True(Program.Press(name), "nothing to press: " + name); }

	public static void NoErrors() { Assert.Empty(Engine.Errors); }
}
