// The scenes the scripts load, built in code as the engine would load them from scene files:
// each holds the objects its scripts need, wired as the code looks them up. Art is blank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Each scene is a method that only creates objects and sets script fields. Register pairs each
/// method with the name the scripts load.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Index 0, "Random", never becomes a playing character. Levels take indices 1 to 18, and the
	/// menu shows index 0 without a body.
	/// </summary>
	public static readonly string[] Characters = { "Random", "Cat", "Dog", "Pig", "Rabbit", "Bear", "Fox", "Panda", "Monkey", "Penguin",
		"Duck", "Frog", "Sheep", "Cow", "Tiger", "Elephant", "Lion", "Giraffe", "Robot" };

	// Build order: 0 StartLogo, 1 MainMenu, 2 SelectLevel, 3 WaitLogo, 4 Gift, then L0001.. from 5.
	public static void Register()
	{
		Engine.AddScene("StartLogo", StartLogo);
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("SelectLevel", SelectLevel);
		Engine.AddScene("WaitLogo", WaitLogo);
		Engine.AddScene("Gift", Gift);
		// The loop copies n into level because every lambda would otherwise capture the same loop
		// variable, and each level scene would then be built with MaxLevel + 1.
		for (int n = 1; n <= GameDataManager.MaxLevel; n++)
		{
			int level = n;
			// D4 pads the number to four digits, so level 7 registers as "L0007".
			Engine.AddScene(string.Format("L{0:D4}", n), () => Level(level));
		}
	}

	/// <summary>
	/// The three transforms come back through out parameters, so callers write them straight into
	/// their script's fields.
	/// </summary>
	static void Cogwheels(out Transform cog1, out Transform cog2, out Transform logo, Transform parent)
	{
		cog1 = Obj("Cogwheel01", parent).transform;
		cog1.gameObject.AddComponent<SpriteRenderer>();
		cog2 = Obj("Cogwheel02", parent).transform;
		cog2.gameObject.AddComponent<SpriteRenderer>();
		logo = Obj("Logo", parent).transform;
	}

	static void StartLogo()
	{
		Camera("Main Camera", null, 0, 0, -10);
		GameObject root = Obj("StartLogo");
		StartLogo logo = root.AddComponent<StartLogo>();
		root.AddComponent<NetworkCheck>();
		root.AddComponent<WebData>();
		Cogwheels(out logo.Cogwheel01, out logo.Cogwheel02, out logo.Logo, root.transform);
	}

	static void WaitLogo()
	{
		Camera("Main Camera", null, 0, 0, -10);
		Hourglass glass = Obj("Hourglass").AddComponent<Hourglass>();
		// The hourglass's own object is the parent of its cogwheels and logo.
		Cogwheels(out glass.Cogwheel01, out glass.Cogwheel02, out glass.Logo, glass.transform);
	}

	// A character as it stands in the menu or the draw: spinning, no gravity, its controller off.
	static GameObject ShowCharacter(int index, bool body)
	{
		// The object takes the character's name, so index 1 gives "Cat".
		GameObject go = Obj(Characters[index]);
		GameObject skin = Obj("Body", go.transform);
		skin.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { Mat(), Mat() };
		// Only with body does the character get physics, a controller, sound and animation. The
		// draw screen passes false.
		if (body)
		{
			go.AddComponent<Rigidbody>();
			go.AddComponent<PlayerController>();
			go.AddComponent<AudioSource>();
			go.AddComponent<Animation>();
		}
		// Prefab registers the object with the engine and returns it.
		return Prefab(go, go);
	}

	static void MainMenu()
	{
		GameObject camRoot = Obj("MenuCamera", tag: "MENU_CAMERA");
		Camera("Main Camera", camRoot.transform, 0, 0, -10);
		MenuCameraMove menu = camRoot.AddComponent<MenuCameraMove>();
		camRoot.AddComponent<WebData>();

		GameObject ui = Obj("Canvas");
		// Canvas[i] and MenuItems[i] pair up by index, as the wiring below shows: 0 main, 1
		// characters, 2 power, 3 time, 4 shop. Only pair 0 starts active.
		menu.Canvas = new GameObject[5];
		menu.MenuItems = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			menu.Canvas[i] = Obj("Canvas" + i, ui.transform, active: i == 0);
			// The menu items are placed at the scene root rather than under the canvas, and the
			// carousels below hang their world objects on them.
			menu.MenuItems[i] = Obj("MenuItems" + i, null, 0, 0, 0, active: i == 0);
		}

		// Main screen.
		Transform main = menu.Canvas[0].transform;
		menu.AppTitle = Label("AppTitle", main);
		menu.PowerText = Label("PowerText", main);
		// The power and time labels start at "1m" and "10sec".
		menu.PowerText.text = "1m";
		menu.TimeText = Label("TimeText", main);
		menu.TimeText.text = "10sec";
		Btn("Play", main, menu.OnGamePlay);
		Btn("Character", main, menu.OnCharacter);
		Btn("Power", main, menu.OnPower);
		Btn("Time", main, menu.OnTime);
		LanguageSet language = Obj("Language", main).AddComponent<LanguageSet>();
		language.appName = Label("AppName", main);

		// The button is made with no handler first, because the handler belongs to the GPGSSignIn
		// that is added to this same button.
		GameObject signIn = Btn("SignIn", main, null);
		GPGSSignIn sign = signIn.AddComponent<GPGSSignIn>();
		signIn.GetComponent<Button>().onClick = sign.OnGPGS_SignIn;
		signIn.AddComponent<NetworkCheck>();
		signIn.AddComponent<WebData>();

		GPGS_Charecter medals = Obj("Medals", main).AddComponent<GPGS_Charecter>();
		medals.Msg = Label("MedalList", main);
		Btn("Medal01", main, medals.OnCharecter01);
		Btn("AllMedals", main, medals.OnAllCharecters);
		Btn("LoadMedals", main, medals.OnLoadCharecter);

		GameObject options = Obj("OptionPanel", main);
		OptionController option = options.AddComponent<OptionController>();
		menu.OptionPanel = options;
		Btn("Option", main, option.OnOpenClose);
		option.CloseSound = Obj("SoundOn", options.transform);
		option.CloseNotify = Obj("NotifyOn", options.transform);
		// OptionsText is ordered sound, notify, cart.
		option.OptionsText = new[] { Label("SoundText", options.transform), Label("NotifyText", options.transform), Label("CartText", options.transform) };
		Btn("Sound", options.transform, option.OnSound);
		Btn("Notify", options.transform, option.OnNotify);
		// The cart button inside the options panel opens the shop through the menu script.
		option.Cart = Btn("Cart", options.transform, menu.OnCart);

		// The spinning choice on the main screen.
		MainMenu spin = Obj("Choice", menu.MenuItems[0].transform).AddComponent<MainMenu>();
		// Every character gets a shown copy: index 0 without a body, all the others with one.
		spin.Charecters = Enumerable.Range(0, Characters.Length).Select(i => ShowCharacter(i, i > 0)).ToArray();

		// Character carousel: one item per character, 3 apart, tagged Player.
		menu.NameCost = new[] { Obj("CharacterName", camRoot.transform, 0, 2, 0, "MenuCharecterName", false), Obj("CharacterCost", camRoot.transform, 0, -2, 0, "MenuCharecterCost", false) };
		menu.NameCost[0].AddComponent<TextMesh>();
		menu.NameCost[1].AddComponent<TextMesh>();
		CharecterChildObject children = menu.MenuItems[1].AddComponent<CharecterChildObject>();
		children.ChildObj = new GameObject[Characters.Length];
		// CharacterView is set to an empty array rather than left null.
		children.CharacterView = new GameObject[0];
		for (int i = 0; i < Characters.Length; i++)
		{
			// Items stand 3 apart along x, so Cat is at 3 and Robot at 54.
			GameObject item = Obj(Characters[i], menu.MenuItems[1].transform, i * 3, 0, 0, "Player");
			MenuCharecter mc = item.AddComponent<MenuCharecter>();
			mc._Target = camRoot.transform;
			mc.MyNumber = i;
			mc.Choice = Clip("choice");
			item.AddComponent<AudioSource>();
			Obj("Body", item.transform).AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { Mat(), Mat() };
			children.ChildObj[i] = item;
		}
		Btn("CharacterOK", menu.Canvas[1].transform, menu.OnCharacterFinish);
		Btn("CharacterClose", menu.Canvas[1].transform, menu.OnItemClose);

		// Power and fuse carousels with their counts.
		PowerChildObject powers = menu.MenuItems[2].AddComponent<PowerChildObject>();
		// There are ten power items and eleven fuse items. Count holds each item's count mesh, by
		// index.
		powers.Count = Carousel(menu.MenuItems[2].transform, camRoot.transform, "Power", 10);
		Btn("PowerOK", menu.Canvas[2].transform, menu.OnPowerFinish);
		Btn("PowerClose", menu.Canvas[2].transform, menu.OnItemClose);
		TimeChildObject times = menu.MenuItems[3].AddComponent<TimeChildObject>();
		times.Count = Carousel(menu.MenuItems[3].transform, camRoot.transform, "Time", 11);
		Btn("TimeOK", menu.Canvas[3].transform, menu.OnTimeFinish);
		Btn("TimeClose", menu.Canvas[3].transform, menu.OnItemClose);

		// The shop.
		Transform shop = menu.Canvas[4].transform;
		shop.gameObject.AddComponent<WebData>();
		CartController cart = shop.gameObject.AddComponent<CartController>();
		cart.GPGSDlg = Obj("SignInDialog", shop, active: false);
		Transform dialog = cart.GPGSDlg.transform;
		// Messages holds seven labels in this order: four on the shop, one on the sign-in dialog,
		// then the labels of the dialog's sign-in and cancel buttons.
		cart.Messages = Enumerable.Range(0, 4).Select(i => Label("CartText" + i, shop)).Concat(new[] { Label("CartText4", dialog),
			Label("CartText5", Btn("DialogSignIn", dialog, cart.OnGPGSLgin).transform),
			Label("CartText6", Btn("DialogCancel", dialog, cart.OnCancel).transform) }).ToArray();
		// There are six price labels on the shop.
		cart.CostText = Enumerable.Range(0, 6).Select(i => Label("Price" + i, shop)).ToArray();
		// The three buy buttons are Lion, Giraffe and Robot, indices 16 to 18, which are the
		// characters the prize draw leaves out.
		cart.BuyButtons = new[] { Btn("BuyLion", shop, cart.OnCharacter01), Btn("BuyGiraffe", shop, cart.OnCharacter02), Btn("BuyRobot", shop, cart.OnCharacter03) };
		Btn("BuyAllset", shop, cart.OnBomb01);
		Btn("BuyPowerset", shop, cart.OnBomb02);
		Btn("BuyTimeset", shop, cart.OnBomb03);
		Btn("CartClose", shop, menu.OnCartClose);
		cart.CartMsg = Obj("CartMessage", shop, active: false);
		cart.MsgText = Label("CartMessageText", cart.CartMsg.transform);
		Btn("CartMessageClose", cart.CartMsg.transform, cart.OnCartMsgClose);

		// The menu's close window has the camera root as its MainObject.
		menu.CloseWindow = CloseWindow(camRoot);
	}

	static TextMesh[] Carousel(Transform parent, Transform target, string name, int count)
	{
		TextMesh[] counts = new TextMesh[count];
		for (int i = 0; i < count; i++)
		{
			// Each item's count mesh hangs 1 unit below it.
			GameObject item = Obj(name + i, parent, i * 3, 0, 0);
			ItemChoice choice = item.AddComponent<ItemChoice>();
			choice._Target = target;
			choice.Choice = Clip("choice");
			item.AddComponent<AudioSource>();
			counts[i] = Mesh(name + "Count" + i, item.transform, 0, -1, 0);
		}
		return counts;
	}

	static void SelectLevel()
	{
		GameObject camRoot = Obj("LevelCamera");
		// The level screen's camera sees 22 units of height, which ToScreen uses to find where to
		// tap.
		Camera("Main Camera", camRoot.transform, 0, 0, -10).GetComponent<Camera>().orthographicSize = 11f;
		LevelCameraMove move = camRoot.AddComponent<LevelCameraMove>();
		move.CloseWindow = CloseWindow(camRoot);

		GameObject button = Obj("LevelButton");
		button.AddComponent<SpriteRenderer>();
		// The collider lets the press command tap this template and its copies.
		Box(button, 1.5f, 1.5f, 1f);
		LevelButton level = button.AddComponent<LevelButton>();
		level.Look = Obj("Lock", button.transform);
		level.Look.AddComponent<SpriteRenderer>();
		level.UnLook = new Sprite { name = "Unlocked" };
		level.Number = Mesh("Number", button.transform);
		// The button becomes a prefab, and SetLevelButtons gets it as the template to copy.
		Engine.Prefab(button);

		Obj("LevelButtons").AddComponent<SetLevelButtons>().LevelButton = button;
	}

	static GameObject BombItem(string name)
	{
		GameObject go = Obj(name);
		go.AddComponent<BombItemSet>().Label = Mesh("Label", go.transform);
		return Prefab(go, go);
	}

	static void Gift()
	{
		Camera("Main Camera", null, 0, 3, -10);
		GameObject root = Obj("GiftMain");
		GiftMainController gift = root.AddComponent<GiftMainController>();
		root.AddComponent<NetworkCheck>();
		root.AddComponent<WebData>();

		GameObject buttons = Obj("GiftButtons", root.transform);
		// Each screen is handed over as a one-element array.
		gift.GiftMain = new[] { buttons };
		gift.CoinText = Label("Coins", buttons.transform);
		gift.AsideText = Label("Aside", buttons.transform);
		gift.TreasureText = Label("TreasureTime", buttons.transform);
		gift.ButtonGift = Btn("Chest", buttons.transform, gift.OnButtonGift);
		gift.ButtonSortition = Btn("Draw", buttons.transform, gift.OnButtonSortition);
		gift.SortitionText = Label("DrawText", gift.ButtonSortition.transform);
		gift.ButtonAds = Btn("Ad", buttons.transform, gift.OnButtonAds);
		Btn("Next", buttons.transform, gift.OnButtonNext);

		// The treasure chest screen.
		GameObject treasure = Obj("TreasureScreen", root.transform, active: false);
		gift.ScreenTreasure = new[] { treasure };
		TreasureChest chest = Obj("TreasureChest", treasure.transform).AddComponent<TreasureChest>();
		chest.gameObject.AddComponent<Animator>();
		chest.gameObject.AddComponent<AudioSource>();
		// Once the animator's SetCap has been true for one second (the default Delay), the chest
		// gets OnCapSound and then OnCapAniStop. SetCap is then cleared, so this happens once per
		// opening.
		AnimationEvents lid = chest.gameObject.AddComponent<AnimationEvents>();
		lid.Bool = "SetCap";
		lid.Messages = new[] { "OnCapSound", "OnCapAniStop" };
		lid.Reset = true;
		chest.CapOpen = Clip("cap");
		chest.Cap = Obj("Cap", chest.transform).transform;
		chest.TitlePanel = Obj("ChestTitle", treasure.transform, active: false);
		chest.CoinCount = Label("ChestCoins", chest.TitlePanel.transform);
		chest.ButtonOpen = Btn("OpenChest", treasure.transform, chest.OnCapOpen);
		// The chest's Next button starts hidden.
		chest.ButtonNext = Btn("ChestNext", treasure.transform, chest.OnButtonNext, false);
		// Both chest coins start hidden.
		chest.Coins = new[] { Obj("ChestCoin1", chest.transform, active: false), Obj("ChestCoin2", chest.transform, active: false) };
		chest.ScreenTreasure = new[] { treasure };
		chest.ScreenGift = new[] { buttons };

		// The prize draw screen.
		GameObject draw = Obj("DrawScreen", root.transform, active: false);
		gift.ScreenSortition = new[] { draw };
		GameObject machine = Obj("Sortition", draw.transform);
		Sortition sortition = machine.AddComponent<Sortition>();
		machine.AddComponent<Animator>();
		machine.AddComponent<AudioSource>();
		AnimationEvents handle = machine.AddComponent<AnimationEvents>();
		// SetHandle works the same way for the lever and ends with OnHandleExit.
		handle.Bool = "SetHandle";
		handle.Messages = new[] { "OnHandleExit" };
		handle.Reset = true;
		sortition.Sound = Clip("draw");
		sortition.Handle = Obj("Lever", machine.transform).transform;
		sortition.Item1 = Obj("Item1", machine.transform, 0, 2, 0).transform;
		sortition.Item2 = Obj("Item2", machine.transform, 0, 1, 0).transform;
		sortition.ButtonHandle = Btn("Handle", draw.transform, sortition.OnHandle);
		Btn("DrawToMenu", draw.transform, sortition.OnGamePlay);
		GameObject select = Obj("Prize", draw.transform, active: false);
		SortitionItem prize = select.AddComponent<SortitionItem>();
		// The prizes are characters 0 to 15, Random through Elephant, all without bodies.
		prize.Characters = Enumerable.Range(0, 16).Select(i => ShowCharacter(i, false)).ToArray();
		prize.BombPower = BombItem("BombPower");
		prize.BombTime = BombItem("BombTime");
		prize.Sortition = machine;
		// The prize, the machine and SortitionSelectItem all share one handle button.
		prize.ButtonHandle = sortition.ButtonHandle;
		sortition.SelectItem = select;
		select.AddComponent<SortitionSelectItem>().ButtonHandle = sortition.ButtonHandle;

		// Gift boxes that fall onto the shelf.
		Box(Obj("Shelf", null, 0, -1, 0, "GROUND"), 6, 1, 2);
		for (int i = 0; i < 2; i++)
		{
			// x = i * 2 - 1 places the boxes at -1 and 1.
			GameObject box = Obj("GiftBox" + i, null, i * 2 - 1, 1, 0);
			Box(box, 0.8f, 0.8f, 0.8f);
			box.AddComponent<Rigidbody>();
			box.AddComponent<AudioSource>();
			box.AddComponent<GiftAction>().Gift = Clip("gift");
		}

		Obj("BannerAds").AddComponent<BannerAds>();
		gift.CloseWindow = CloseWindow(root);
	}

	// A character that plays a level: hops, drops its bomb (Poop01 or Poop02 by character).
	static GameObject Player(int character)
	{
		GameObject go = Obj(Characters[character], tag: "Player");
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 40f;
		CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
		capsule.radius = 0.3f;
		capsule.height = 1f;
		// A centre of 0.5 with a height of 1 puts the bottom of the capsule at the object's feet.
		capsule.center = new Vector3(0, 0.5f, 0);
		go.AddComponent<AudioSource>();
		go.AddComponent<Animation>();
		PlayerController pc = go.AddComponent<PlayerController>();
		pc.Shadow = Obj("Shadow", go.transform);
		pc.Step = Clip("step");
		pc.Fart = Clip("fart");
		pc.Die = Clip("die");
		pc.Coin = Clip("coin");
		pc.Jump = Clip("jump");
		pc.IdleAni = Anim("idle");
		pc.WalkAni = Anim("walk");
		pc.PoopsAni = Anim("poops");
		// The splash effect is registered as a prefab of its own.
		pc.WaterParticle = Engine.Prefab(Effect("Splash", null));

		GameObject bomb = Obj("Bomb");
		bomb.AddComponent<AudioSource>();
		GameObject blast = Effect("Blast", bomb.transform, "BOMB", 0.5f);
		// Odd indices get Poop01 (Cat, Pig, Bear and so on). Even ones, such as Dog, get Poop02
		// with an extra smoke effect.
		if (character % 2 == 1)
		{
			Poop01 poop = bomb.AddComponent<Poop01>();
			poop.Poop = Obj("Poop", bomb.transform).transform;
			poop.Sloppy = Clip("sloppy");
			poop.Particles = new[] { blast };
		}
		else
		{
			Poop02 poop = bomb.AddComponent<Poop02>();
			poop.Poop = Obj("Poop", bomb.transform).transform;
			poop.Sloppy = Clip("sloppy");
			poop.Particles = new[] { blast };
			poop.ParticleChild = new[] { Effect("Smoke", bomb.transform) };
		}
		// The bomb becomes a prefab only after its effect children exist, and the player becomes
		// one last.
		pc.Poop = Engine.Prefab(bomb);
		return Engine.Prefab(go);
	}

	static GameObject Enemy()
	{
		GameObject go = Obj("Enemy", tag: "ENEMY");
		CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
		capsule.radius = 0.3f;
		capsule.height = 0.9f;
		capsule.center = new Vector3(0, 0.5f, 0);
		Rigidbody body = go.AddComponent<Rigidbody>();
		// Being kinematic and without gravity, the enemy is not moved by physics forces.
		body.useGravity = false;
		body.isKinematic = true;
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		EnemyController ec = go.AddComponent<EnemyController>();
		ec.IdleAni = Anim("idle");
		ec.WalkAni = Anim("walk");
		ec.WinAni = Anim("win");
		ec.DieAni = Anim("die");
		ec.Monster = Clip("monster");
		ec.Die = Clip("die");
		ec.CoinClip = Clip("coin");
		ec.WaterParticle = Engine.Prefab(Effect("Splash", null));
		// The carried coin hangs 1.2 units above the enemy and starts hidden.
		ec.ChildCoin = Obj("CarriedCoin", go.transform, 0, 1.2f, 0, active: false);
		ec.ChildCoin.AddComponent<Animator>();
		return Engine.Prefab(go);
	}

	// One layout for every level: the field with coins, blocks, an enemy home, a bolt; water with
	// a bridge beyond it; the far side with an elevator and a drum road. Goals come from the number.
	static void Level(int n)
	{
		GameObject gc = Obj("GameController", null, 0, 0, -3);
		GameController game = gc.AddComponent<GameController>();
		gc.AddComponent<WebData>();
		game.ScreenEnemy = 3;
		// The number of enemies and their speed grow with n: level 1 has 5 enemies at 0.62, and
		// level 10 has 14 at 0.8.
		game.AllEnemy = 4 + n;
		game.EnemySpeed = 0.6f + n * 0.02f;
		// After level 1, the goals cycle with n mod 3. Level 1 wants 3 coins with no time set,
		// level 2 wants ten homes in 150 s, level 3 wants 200 coins in 90 s, and level 4 wants two
		// enemies in 120 s.
		game.MCoin = n == 1 ? 3 : n % 3 == 0 ? 200 : 0;
		game.MEnemyHome = n % 3 == 2 ? 10 : 0;
		game.MEnemy = n % 3 == 1 && n > 1 ? 2 : 0;
		game.MTime = n == 1 ? 0 : 90 + 30 * (n % 3);
		// Range(1, 18) builds characters 1 to 18, so Charaters[0] is Cat and Random has no player.
		game.Charaters = Enumerable.Range(1, Characters.Length - 1).Select(Player).ToArray();

		GameObject rig = Obj("CameraRig");
		// The camera stands 10 units up and 8 back, tilted 55 degrees down.
		Camera("Main Camera", rig.transform, 0, 10, -8).transform.localEulerAngles = new Vector3(55, 0, 0);
		rig.AddComponent<GameCameraMove>();

		// The field: floor with coins, a border of walls, wood and iron.
		GameObject floor = Obj("Floor", null, 0, -0.5f, 0, "GROUND");
		// A unit box scaled 11 × 1 × 11 at y = -0.5 gives a slab whose top is at y = 0.
		floor.transform.localScale = new Vector3(11, 1, 11);
		Box(floor);
		floor.AddComponent<MeshRenderer>().sharedMaterials = new[] { Mat() };
		Grid grid = floor.AddComponent<Grid>();
		grid.gridWorldSize = new Vector2(10, 10);
		// The coin is kinematic without gravity, and its prefab is handed to the grid.
		GameObject coin = Obj("Coin", tag: "COIN");
		Box(coin, 0.5f, 0.4f, 0.5f, 0.2f);
		Rigidbody coinBody = coin.AddComponent<Rigidbody>();
		coinBody.useGravity = false;
		coinBody.isKinematic = true;
		coin.AddComponent<Coin>();
		grid.Coin = Engine.Prefab(coin);
		// The side walls at x = ±5 run the full 11 units along z. The bottom wall at z = -5 fills
		// the 9 units between them.
		Block("Wall", "WALL", -5, 0).transform.localScale = new Vector3(1, 1, 11);
		Block("Wall", "WALL", 5, 0).transform.localScale = new Vector3(1, 1, 11);
		Block("BottomWall", "WALL", 0, -5).transform.localScale = new Vector3(9, 1, 1);
		// Wood stands at (2, 2), (-2, -1) and (3, -3). Iron follows at (1, 2) and (-1, -1).
		foreach (var p in new[] { (2, 2), (-2, -1), (3, -3) })
		{
			GameObject wood = Block("Wood", "WOOD", p.Item1, p.Item2);
			wood.AddComponent<ObstacleWood>().Particle = Effect("WoodBreak", wood.transform);
		}
		Block("Iron", "IRON", 1, 2);
		Block("Iron", "IRON", -1, -1);

		// The home is at (-3, 3), and the killing trigger stands two tiles nearer at (-3, 1).
		GameObject home = Obj("EnemyHome", null, -3, 0, 3, "ENEMYHOME");
		Box(home, 1, 1, 1, 0.5f);
		home.AddComponent<MeshRenderer>();
		EnemyHome eh = home.AddComponent<EnemyHome>();
		eh.Enemy = Enemy();
		eh.HomeMaterials = new[] { Mat(), Mat(), Mat() };
		eh.Particle = Effect("HomeBreak", home.transform);
		eh.STime = 8f;
		GameObject pit = Obj("EnemyKilling", null, -3, 0, 1);
		Box(pit, 1, 1, 1, 0.5f).isTrigger = true;
		pit.AddComponent<EnemyKilling>();

		// The bolt between two posts on the row z = -1, live 3 to 6 s of each 6 s.
		GameObject bolt = Obj("LightningBolt", null, 4, 0.5f, -1);
		bolt.AddComponent<ParticleEmitter>();
		bolt.AddComponent<ParticleRenderer>();
		bolt.AddComponent<AudioSource>();
		LightningBolt lb = bolt.AddComponent<LightningBolt>();
		lb.zigs = 20;
		lb.Sound = Clip("bolt");
		lb.startLight = Obj("StartLight", bolt.transform).AddComponent<Light>();
		lb.endLight = Obj("EndLight", bolt.transform).AddComponent<Light>();
		// The bolt runs from x = 4 to x = 2. The HighVolt box at x = 3, 2.4 wide and 0.8 deep,
		// covers x 1.8 to 4.2 and z -1.4 to -0.6.
		lb.EndPoint = Obj("BoltEnd", null, 2, 0.5f, -1).transform;
		lb.CollisionObj = Obj("HighVolt", null, 3, 0, -1, "HIGHVOLT");
		Box(lb.CollisionObj, 2.4f, 1, 0.8f, 0.5f);

		// Water beyond the field with a bridge at x = 0; its switch stands on the field at (2, 4).
		GameObject water = Obj("Water", null, 0, -0.7f, 6, "WATER");
		Box(water, 11, 1, 1);
		GameObject bridgeRoot = Obj("Bridge", null, 0, 0, 6);
		Bridge bridge = bridgeRoot.AddComponent<Bridge>();
		GameObject plank = Obj("Plank", bridgeRoot.transform, 0, 0, -0.5f, "GROUND");
		// The second centre replaces the one Box set. The plank's local z of -0.5 plus the 0.5
		// offset puts its box over z 5.5 to 6.5, spanning the water row.
		Box(plank, 1, 0.2f, 1, -0.1f).center = new Vector3(0, -0.1f, 0.5f);
		bridge.Plank = plank.transform;
		bridge.BridgeGate = Obj("BridgeGate", bridgeRoot.transform, 0, 0, 0, "BRIDGEGATE");
		Box(bridge.BridgeGate, 0.9f, 1, 0.9f, 0.3f);
		// The switch's local z of -2 under the bridge at z = 6 places it on the field.
		bridge.Switch = SwitchOn(bridgeRoot.transform, 2, -2, true);

		// The far side: an elevator with its switch in a shaft the ground leaves open at (3, 8), a
		// drum road down to the water.
		foreach (var g in new[] { (-1.5f, 8f, 8f, 3f), (4.5f, 8f, 2f, 3f), (3f, 7f, 1f, 1f), (3f, 9f, 1f, 1f) })
			Box(Obj("FarGround", null, g.Item1, -0.5f, g.Item2, "GROUND"), g.Item3, 1, g.Item4);
		GameObject lift = Obj("Elevator", null, 3, 0, 8, "ELEVATOR");
		// A centre of -0.5 puts the elevator's top at y = 0, level with the ground around it.
		Box(lift, 0.95f, 1, 0.95f, -0.5f);
		Elevator elevator = lift.AddComponent<Elevator>();
		elevator.Height = 1f;
		// The switch is a child of the elevator at world (4, 8), over the ground to its right.
		// False tells the Switch that it is not the bridge's.
		elevator.Switch = SwitchOn(lift.transform, 1, 0, false);
		GameObject road = Obj("DrumRoad", null, -4, 0, 8);
		DrumRoad dr = road.AddComponent<DrumRoad>();
		// Direction is -z, from the start at z = 9 toward the water at z = 6.
		dr.Direction = Vector3.back;
		dr.StartPoint = Obj("DrumStart", null, -4, 0.5f, 9).transform;
		dr.GTime = 4f;
		GameObject drum = Obj("Drum", tag: "DRUM");
		drum.AddComponent<Rigidbody>();
		CapsuleCollider drumBox = drum.AddComponent<CapsuleCollider>();
		drumBox.radius = 0.4f;
		drumBox.height = 1f;
		drum.AddComponent<AudioSource>();
		Drum d = drum.AddComponent<Drum>();
		d.WaterParticle = Engine.Prefab(Effect("Splash", null));
		d.Clash01 = Clip("clash1");
		d.Clash02 = Clip("clash2");
		dr.Drum = Engine.Prefab(drum);

		// A sun that moves along an arc over the field.
		Example sun = Obj("Sun", null, -5, 6, 0).AddComponent<Example>();
		sun.sunrise = Obj("Sunrise", null, -5, 6, 0).transform;
		sun.sunset = Obj("Sunset", null, 5, 6, 0).transform;
		sun.journeyTime = 60f;

		// Only level 1 has the help hand.
		if (n == 1)
		{
			GameObject hand = Obj("HelpHand", tag: "HELPHAND");
			hand.AddComponent<Animator>();
			HelpHand help = hand.AddComponent<HelpHand>();
			help.HandObj = Obj("Hand", hand.transform);
			help.TouchObj = Obj("Touch", hand.transform);
			AnimationEvents show = hand.AddComponent<AnimationEvents>();
			// "*" fires once any animator bool is true. With Reset off, SetFalse is sent again
			// every second while such a bool stays true.
			show.Bool = "*";
			show.Messages = new[] { "SetFalse" };
		}

		LevelScreens(game, gc);
	}

	/// <summary>
	/// The bridge flag is passed to the Switch as given: true for the bridge's switch, false for
	/// the elevator's.
	/// </summary>
	static GameObject SwitchOn(Transform holder, float x, float z, bool bridge)
	{
		GameObject stand = Obj("SwitchStand", holder, x, 0, z);
		GameObject sw = Obj("Switch", stand.transform, 0, 0, 0, "SWITCH");
		Box(sw, 0.8f, 0.8f, 0.8f, 0.4f);
		sw.AddComponent<Switch>().Bridge = bridge;
		return sw;
	}

	static void LevelScreens(GameController game, GameObject gc)
	{
		GameObject ui = Obj("Canvas");
		GameObject mission = Obj("MissionScreen", ui.transform);
		GameMissionScreen ms = mission.AddComponent<GameMissionScreen>();
		ms.MissionTitle = Label("MissionTitle", mission.transform);
		ms.MissionText = Label("MissionText", mission.transform);
		ms.EnemyHomeText = Label("HintEnemyHome", mission.transform);
		ms.WoodText = Label("HintWood", mission.transform);
		ms.IronText = Label("HintIron", mission.transform);
		ms.ElectText = Label("HintBolt", mission.transform);
		ms.ButtonText = Label("HintSwitch", mission.transform);
		ms.DrumText = Label("HintDrum", mission.transform);
		ms.HintText = Label("Hint", mission.transform);
		Btn("MissionOK", mission.transform, ms.OnButtonNext);

		GameObject left = Obj("LeftTime", ui.transform);
		left.AddComponent<Image>();
		left.AddComponent<GameLeftTime>().LeftTime = Label("LeftTimeText", left.transform);

		GameObject bombs = Obj("BombTime", ui.transform);
		GameBombTime bt = bombs.AddComponent<GameBombTime>();
		bt.TimeText = Label("BombCooldown", bombs.transform);
		bt.PoopImage = Obj("BombReady", bombs.transform);
		Btn("Bomb", bombs.transform, bt.OnPoopButtonClick);

		GameCoinCount count = Obj("CoinCount", ui.transform).AddComponent<GameCoinCount>();
		count.CointText = Label("CoinCountText", count.transform);
		// The coin count starts at "0".
		count.CointText.text = "0";

		GamePlayStop stop = Obj("PlayStop", ui.transform).AddComponent<GamePlayStop>();
		stop.ImageStop = Obj("PauseImage", stop.transform);
		Btn("Pause", stop.transform, stop.OnButtonPlayStop);

		// The level's close window has the game controller as its MainObject.
		game.GameClose = CloseWindow(gc);

		GameObject end = Obj("EndScreen", ui.transform, active: false);
		end.AddComponent<AudioSource>();
		GameLevelEndScreen es = end.AddComponent<GameLevelEndScreen>();
		es.CoinSnd = Clip("coin");
		es.LevelFinish = Obj("LevelFinish", end.transform);
		es.LevelFail = Obj("LevelFail", end.transform);
		es.FinishText = Label("FinishTitle", es.LevelFinish.transform);
		es.FailText = Label("FailTitle", es.LevelFail.transform);
		es.AllCoinText = Label("AllCoins", end.transform);
		es.CoinText = Label("LevelCoins", end.transform);
		es.EnemyText = Label("Enemies", end.transform);
		es.EnemyHomeText = Label("EnemyHomes", end.transform);
		es.WoodText = Label("Woods", end.transform);
		es.MCoinText = Label("MissionCoins", end.transform);
		es.MEnemyText = Label("MissionEnemies", end.transform);
		es.MEnemyHomeText = Label("MissionEnemyHomes", end.transform);
		es.GPGSCoin = Btn("Leaderboard", end.transform, es.OnButtonCoin);
		es.GPGSWork = Btn("Achievements", end.transform, es.OnButtonWork);
		Btn("EndNext", end.transform, es.OnButtonNext);
		// The coin animation object starts hidden.
		es.CoinAni = Obj("CoinAni", end.transform, active: false);
		es.CoinAni.AddComponent<CoinAni>();
		es.CoinAni.AddComponent<Animator>();
		// With no Bool set, CoinAction is sent every 0.4 s while the coin animation is active.
		AnimationEvents tally = es.CoinAni.AddComponent<AnimationEvents>();
		tally.Delay = 0.4f;
		tally.Messages = new[] { "CoinAction" };
		game.GameEndScreen = end;

		Obj("BannerAds").AddComponent<BannerAds>();
	}
}
