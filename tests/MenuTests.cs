using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	static void Reload() { Game.Restore(typeof(GameDataManager)); }

	// Offline: the save is read, the reminder scheduled and stamped, then the menu opens,
	// an earlier sign-in too; a passed reminder time makes the gift ready; with notifications off
	// nothing is scheduled.
	[Fact]
	public void StartUpReadsTheSaveSchedulesTheReminderAndOpensTheMenu()
	{
		Game.Fresh();
		GameDataManager.Level = 9;
		GameDataManager.GPGSLogin = true;
		GameDataManager.WriteData();
		Reload();
		Game.Load("StartLogo");
		Game.Until(() => Application.loadedLevelName == "MainMenu");
		Assert.Equal(9, GameDataManager.Level);
		var put = AndroidJavaObject.Calls.Single(c => c.Method == "PutMessage");
		Assert.Equal(86340000, put.Args[3]);
		Assert.Equal("Your gift is ready", put.Args[0]);
		Assert.False(GameDataManager.Gift);

		Type message = typeof(GameDataManager).Assembly.GetType("PlayerMessage");
		object passed = Activator.CreateInstance(message);
		message.GetField("dateTime").SetValue(passed, DateTime.Now.AddMinutes(-1));
		using (FileStream f = File.Create(Application.persistentDataPath + "/PlayerMessage.dat"))
			new BinaryFormatter().Serialize(f, passed);
		GameDataManager.Notify = false;
		GameDataManager.WriteData();
		Reload();
		Game.Load("StartLogo");
		Assert.True(GameDataManager.Gift);
		Assert.Equal(1, Game.Calls("PutMessage"));
		Game.NoErrors();
	}

	// Online: with an earlier sign-in the player is signed in again (a new one registered
	// with the phone's account) and a newer cloud save replaces the local one before the menu opens;
	// it opens too when the game server cannot be reached.
	[Fact]
	public void StartUpOnlineSignsInAgainAndPullsTheCloudSave()
	{
		Game.Fresh(online: true, player: "player-start");
		Environment.SetEnvironmentVariable("ANDROID_ACCOUNT", "tester@example.com");
		GameDataManager.GPGSLogin = true;
		GameDataManager.CoinCount = 5;
		GameDataManager.WriteData();
		Reload();
		Game.Load("StartLogo");
		Game.Until(() => Application.loadedLevelName == "MainMenu");
		Assert.True(GPGSManager.IsSignIn);
		Assert.Equal("tester@example.com", GameServer.Server.players["player-start"].Mail);

		// Another phone of the same player saves later (the server keeps whole seconds) and pushes.
		string here = Application.persistentDataPath;
		Application.persistentDataPath = here + "-other";
		System.Threading.Thread.Sleep(1000);
		GameDataManager.CoinCount = 777;
		Engine.Broadcast("OnApplicationFocus", false);
		WebData web = Game.Get<WebData>("MenuCamera");
		Game.Until(() => web.GetStatus());
		Assert.Equal(7, web.GetResult());

		Application.persistentDataPath = here;
		Reload();
		Game.Load("StartLogo");
		Game.Until(() => Application.loadedLevelName == "MainMenu");
		Assert.True(GPGSManager.IsSignIn);
		Assert.Equal(777, GameDataManager.CoinCount);

		// The game server unreachable while the web is up: the pull fails and the menu still opens.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
		Reload();
		Game.Load("StartLogo");
		Game.Until(() => Application.loadedLevelName == "MainMenu");
		Game.NoErrors();
	}

	// English texts, Korean on a Korean system.
	[Fact]
	public void TextsAreKoreanOnAKoreanSystem()
	{
		Game.Fresh();
		Game.Load("MainMenu");
		Assert.Equal("Bomb Hop", Game.Text("AppTitle"));
		Assert.Equal("Sound On", Game.Text("SoundText"));
		Game.Fresh();
		Application.systemLanguage = SystemLanguage.Korean;
		Game.Load("MainMenu");
		Assert.Equal("폭탄 점프", Game.Text("AppTitle"));
		Assert.Equal(80, Game.Get<Text>("AppTitle").fontSize);
		Assert.Equal("사운드 켜짐", Game.Text("SoundText"));
		Game.NoErrors();
	}

	// A swipe scrolls the carousel and it snaps; the centre item grows and shows its name;
	// an owned one is selected and spins on the main screen.
	[Fact]
	public void SwipingTheCarouselSnapsAndConfirmsAnOwnedCharacter()
	{
		Game.Fresh();
		Game.Load("MainMenu");
		Game.Press("Character");
		Transform cam = Game.Find("MenuCamera").transform;
		Engine.Swipe(800, 900, 300, 900);
		Assert.Equal(3f, cam.position.x);
		Engine.Step();
		Assert.Equal("Cat", Game.Get<TextMesh>("CharacterName").text);
		Assert.Equal(new Vector3(2, 2, 2), Game.Find("Cat").transform.localScale);
		Assert.Equal(new Vector3(1, 1, 1), Game.Find("Dog").transform.localScale);
		Game.Press("CharacterOK");
		Assert.Equal(1, GameDataManager.CurrentCharacter);
		Assert.True(Game.Find("Canvas0").activeSelf);
		Transform choice = Game.Find("Cat(Clone)").transform;
		float y = choice.localEulerAngles.y;
		Engine.Steps(6);
		Assert.Equal(y + 5f, choice.localEulerAngles.y, 2);
		Game.NoErrors();
	}

	// A locked character that is not sold stays; the last slot is the last character, a paid
	// one shown with its price, and confirming it opens the shop.
	[Fact]
	public void ALockedPaidCharacterOpensTheShopAndAnotherLockedOneStays()
	{
		Game.Fresh();
		GameDataManager.CurrentCharacter = 10;
		Game.Load("MainMenu");
		MenuCameraMove menu = Game.Get<MenuCameraMove>("MenuCamera");
		Game.Press("Character");
		Game.Press("CharacterOK");
		Assert.True(Game.Find("Canvas1").activeSelf);
		Assert.Equal(10, GameDataManager.CurrentCharacter);

		Game.Press("CharacterClose");
		Game.Press("Character");
		for (int i = 0; i < 8; i++) Engine.Swipe(1000, 900, 100, 900);
		Assert.Equal(54f, menu.transform.position.x);
		Engine.Step();
		Assert.Equal("Robot", menu.NameCost[0].GetComponent<TextMesh>().text);
		Assert.Equal("Paid", menu.NameCost[1].GetComponent<TextMesh>().text);
		Game.Press("CharacterOK");
		Assert.True(Game.Find("Canvas4").activeSelf);
		Game.NoErrors();
	}

	// Counts shown; an owned power is selected with its reach; none stays; no slot past
	// the last item.
	[Fact]
	public void PowerChoiceShowsCountsAndSelectsAnOwnedItem()
	{
		Game.Fresh();
		GameDataManager.Powers[1] = 3;
		Game.Load("MainMenu");
		Game.Press("Power");
		Assert.Equal("3", Game.Get<TextMesh>("PowerCount1").text);
		Engine.Swipe(800, 900, 300, 900);
		Game.Press("PowerOK");
		Assert.Equal(1, GameDataManager.CurrentPower);
		Assert.Equal("2m", Game.Text("PowerText"));

		Game.Press("Power");
		for (int i = 0; i < 6; i++) Engine.Swipe(1000, 900, 100, 900);
		Assert.Equal(27f, Game.Find("MenuCamera").transform.position.x);
		Game.Press("PowerOK");
		Assert.True(Game.Find("Canvas2").activeSelf);
		Assert.Equal(1, GameDataManager.CurrentPower);
		Game.NoErrors();
	}

	// The same for fuse items, shown as seconds.
	[Fact]
	public void TimeChoiceShowsCountsAndSelectsAnOwnedItem()
	{
		Game.Fresh();
		GameDataManager.Times[1] = 2;
		Game.Load("MainMenu");
		Game.Press("Time");
		Assert.Equal("2", Game.Get<TextMesh>("TimeCount1").text);
		Engine.Swipe(800, 900, 300, 900);
		Game.Press("TimeOK");
		Assert.Equal(1, GameDataManager.CurrentTime);
		Assert.Equal("9sec", Game.Text("TimeText"));

		Game.Press("Time");
		for (int i = 0; i < 6; i++) Engine.Swipe(1000, 900, 100, 900);
		Assert.Equal(30f, Game.Find("MenuCamera").transform.position.x);
		Game.Press("TimeOK");
		Assert.True(Game.Find("Canvas3").activeSelf);
		Game.NoErrors();
	}

	// The panel slides open and closed; sound off silences sounds; notifications off
	// cancels the reminder on the device and on schedules it again.
	[Fact]
	public void OptionsSlideAndSwitchSoundAndNotifications()
	{
		Game.Fresh();
		Game.Load("MainMenu");
		Transform panel = Game.Find("OptionPanel").transform;
		float closed = panel.localPosition.x;
		Game.Press("Option");
		Engine.Wait(1f);
		Assert.Equal(closed + 240f, panel.localPosition.x);

		Game.Press("Sound");
		Assert.False(GameDataManager.Sound);
		Assert.Equal("Sound Off", Game.Text("SoundText"));
		Game.Press("Character");
		Engine.Swipe(800, 900, 300, 900);
		Engine.Step();
		Assert.Empty(AudioSource.Played);
		Game.Press("CharacterClose");
		Game.Press("Sound");
		Assert.Equal("Sound On", Game.Text("SoundText"));
		Game.Press("Character");
		Engine.Swipe(800, 900, 300, 900);
		Engine.Step();
		Assert.NotEmpty(AudioSource.Played);
		Game.Press("CharacterClose");

		Game.Press("Notify");
		Assert.False(GameDataManager.Notify);
		Assert.Equal("Notifications Off", Game.Text("NotifyText"));
		Assert.Equal("DelMessage", AndroidJavaObject.Calls.Last().Method);
		Game.Press("Notify");
		Assert.Equal("Notifications On", Game.Text("NotifyText"));
		Assert.Equal(86340000, AndroidJavaObject.Calls.Last(c => c.Method == "PutMessage").Args[3]);
		Game.Press("Option");
		Engine.Wait(1f);
		Assert.Equal(closed, panel.localPosition.x);
		Game.NoErrors();
	}

	// The back key slides the close window in; closing from the menu saves, signs out and
	// quits; another choice slides it out.
	[Fact]
	public void BackKeyInTheMenuClosesSavingAndSigningOut()
	{
		Game.Fresh(player: "player-close");
		Game.Load("MainMenu");
		GPGSManager.SignIn();
		Engine.Key(KeyCode.Escape);
		Transform window = Game.Find("ClosePanel").transform;
		Engine.Wait(1f);
		Assert.Equal(Vector3.zero, window.localPosition);
		Game.Press("CloseNo");
		Engine.Wait(1f);
		Assert.False(Game.Find("ClosePanel"));

		Engine.Key(KeyCode.Escape);
		Engine.Wait(1f);
		Game.Press("CloseYes");
		Assert.True(File.Exists(Application.persistentDataPath + "/PlayerData.dat"));
		Assert.False(GPGSManager.IsSignIn);
		Assert.False(Application.isQuit);
		Engine.Wait(1.1f);
		Assert.True(Application.isQuit);
		Game.NoErrors();
	}

	// Closing from a level uses up the chosen bomb items and returns to the menu.
	[Fact]
	public void ClosingALevelUsesTheBombItemsAndReturnsToTheMenu()
	{
		Game.Fresh();
		GameDataManager.Powers[2] = 3;
		GameDataManager.CurrentPower = 2;
		GameDataManager.Times[4] = 1;
		GameDataManager.CurrentTime = 4;
		Game.Load("L0002");
		Game.Press("MissionOK");
		Engine.Key(KeyCode.Escape);
		Engine.Wait(1f);
		Game.Press("CloseYes");
		Assert.Equal(2, GameDataManager.Powers[2]);
		Assert.Equal(0, GameDataManager.Times[4]);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Game.NoErrors();
	}

	// Online a press signs in and pulls the cloud save (a new player), dimming the button;
	// a second press signs out.
	[Fact]
	public void SignInButtonSignsInPullsAndSignsOut()
	{
		Game.Fresh(online: true, player: "player-button-" + Guid.NewGuid().ToString("N"));
		Game.Load("MainMenu");
		Game.Until(() => Game.Get<NetworkCheck>("SignIn").IsChecked);
		Image image = Game.Get<Image>("SignIn");
		Game.Press("SignIn");
		Assert.True(GPGSManager.IsSignIn);
		Assert.True(GameDataManager.GPGSLogin);
		Assert.Equal(128f / 255f, image.color.a, 3);
		WebData web = Game.Get<WebData>("SignIn");
		Game.Until(() => web.GetStatus());
		Assert.Equal(2, web.GetResult());
		Game.Press("SignIn");
		Assert.False(GPGSManager.IsSignIn);
		Assert.False(GameDataManager.GPGSLogin);
		Assert.Equal(1f, image.color.a);
		Game.NoErrors();
	}

	// Offline the button does nothing; a failed sign-in restores it.
	[Fact]
	public void SignInDoesNothingOfflineAndAFailedOneRestoresTheButton()
	{
		Game.Fresh(player: "player-offline");
		Game.Load("MainMenu");
		Game.Until(() => Game.Get<NetworkCheck>("SignIn").IsChecked);
		Game.Press("SignIn");
		Assert.False(GPGSManager.IsSignIn);
		Assert.False(GameDataManager.GPGSLogin);

		Game.Fresh(online: true);
		Game.Load("MainMenu");
		Game.Until(() => Game.Get<NetworkCheck>("SignIn").IsChecked);
		Game.Press("SignIn");
		Engine.Wait(1.5f);
		Assert.True(GPGSManager.LoginFail);
		Assert.False(GameDataManager.GPGSLogin);
		Assert.Equal(Color.white, Game.Get<Image>("SignIn").color);
		Game.NoErrors();
	}

	// A button per level, unlocked up to the reached level; swipes scroll and snap; an
	// unlocked level opens the loading screen for it, a locked one does nothing.
	[Fact]
	public void LevelSelectUnlocksUpToTheReachedLevelAndOpensIt()
	{
		Game.Fresh();
		GameDataManager.Level = 3;
		Game.Load("SelectLevel");
		Engine.Step();
		LevelButton[] buttons = Engine.SceneObjects().Select(g => g.GetComponent<LevelButton>()).Where(b => b != null).ToArray();
		Assert.Equal(100, buttons.Length);
		Assert.Equal(3, buttons.Count(b => b.GetComponent<SpriteRenderer>().color == Color.white));
		Transform cam = Camera.main.transform;
		Assert.Equal(-2f, cam.position.x);

		Vector3 four = Program.ToScreen(new Vector3(0, 0, 0));
		Engine.Tap(four.x, four.y);
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Vector3 three = Program.ToScreen(new Vector3(-2, 3, 0));
		Engine.Tap(three.x, three.y);
		Assert.Equal("WaitLogo", Application.loadedLevelName);
		Assert.Equal("L0003", GameDataManager.LoadSceneName);
		Assert.Equal(3, GameDataManager.StartLevel);

		Game.Load("SelectLevel");
		Engine.Swipe(900, 900, 200, 900);
		Engine.Wait(1f);
		Assert.True(Camera.main.transform.position.x > 0f);
		Assert.Equal(0f, Camera.main.transform.position.x % 3f);
		Engine.Swipe(200, 900, 900, 900);
		Engine.Wait(1f);
		Vector3 two = Program.ToScreen(new Vector3(-4, 0, 0));
		Assert.InRange(two.x, 0f, Screen.width);
		Engine.Tap(two.x, two.y);
		Assert.Equal("WaitLogo", Application.loadedLevelName);
		Assert.Equal("L0002", GameDataManager.LoadSceneName);
		Game.NoErrors();
	}

	// The chosen level loads after 1.5 s, the main menu after 5 s.
	[Fact]
	public void TheLoadingScreenOpensTheLevelAfterOneAndAHalfSecondsAndTheMenuAfterFive()
	{
		Game.Fresh();
		GameDataManager.LoadSceneName = "L0002";
		Game.Load("WaitLogo");
		Engine.Wait(1.4f);
		Assert.Equal("WaitLogo", Application.loadedLevelName);
		Engine.Wait(0.15f);
		Assert.Equal("L0002", Application.loadedLevelName);

		GameDataManager.LoadSceneName = "MainMenu";
		Game.Load("WaitLogo");
		Engine.Wait(4.9f);
		Assert.Equal("WaitLogo", Application.loadedLevelName);
		Engine.Wait(0.15f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Game.NoErrors();
	}
}
