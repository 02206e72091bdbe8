// The start: registers the scenes, loads scene 0, and plays the game from typed commands, one a
// line, doing the engine's part (frames, input, focus, messages from the device).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		// Setting the invariant culture makes the time and positions that Show prints use a dot
		// for decimals on every machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Engine.Load("StartLogo");
		// Half a second of frames lets the start scene run before the first prompt.
		Wait(0.5f);
		Console.WriteLine("Scene: " + Application.loadedLevelName + ". Type a command (show lists what one can press).");
		string line;
		while (!Application.isQuit && (line = Console.ReadLine()) != null)
		{
			// The split stops at four parts, so the last part keeps the rest of the line: "send
			// Box SetText two words" gives w[3] = "two words".
			string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			// The scene name is taken before the command so that a command that loads another
			// scene can be detected below.
			string scene = Application.loadedLevelName;
			try { Command(w); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("? " + line); }
			if (w[0] == "quit") return;
			if (scene == Application.loadedLevelName) continue;
			Engine.Step();
			Console.WriteLine("Scene: " + Application.loadedLevelName);
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Command(string[] w)
	{
		switch (w[0])
		{
			case "tap": Engine.Tap(F(w[1]), F(w[2])); break;
			case "swipe":
				// Because the split stops at four parts, "swipe 1 2 3 4" leaves w[3] = "3 4".
				// Joining and splitting again gives p = 1, 2, 3, 4.
				string[] p = (w[1] + " " + w[2] + " " + w[3]).Split(' ');
				Engine.Swipe(F(p[0]), F(p[1]), F(p[2]), F(p[3]));
				break;
			// Joining the rest of the words lets names with a space, such as "Main Camera", be
			// pressed.
			case "press": Press(string.Join(" ", w.Skip(1))); break;
			// The word after "key" is not read, so Escape is sent whatever it is.
			case "key": Engine.Key(KeyCode.Escape); break;
			case "wait": Wait(F(w[1])); break;
			case "focus":
				// Only the word "on" gives focus. Any other word takes it away.
				Engine.Broadcast("OnApplicationFocus", w[1] == "on");
				Engine.Step();
				break;
			case "send":
				GameObject target = GameObject.Find(w[1]);
				if (target == null) { Console.WriteLine("No object " + w[1]); return; }
				if (w.Length > 3) target.SendMessage(w[2], w[3]); else target.SendMessage(w[2]);
				Engine.Step();
				break;
			case "show": Show(); break;
			case "quit": break;
			default: Console.WriteLine("Commands: tap X Y | swipe X1 Y1 X2 Y2 | press NAME | key escape | wait SECONDS | focus off|on | send NAME METHOD [TEXT] | show | quit"); break;
		}
	}

	// Frames at about five times real speed, so that web requests get their time to answer.
	static void Wait(float seconds)
	{
		// Sixty steps count as one second: "wait 0.5" runs 30 frames, each followed by a 3 ms
		// sleep.
		for (int i = 0; i < seconds * 60 && !Application.isQuit; i++)
		{
			Engine.Step();
			System.Threading.Thread.Sleep(3);
		}
	}

	// A button is clicked as the UI would; another object is tapped where it shows on the screen.
	public static bool Press(string name)
	{
		// Objects are tried in the order SceneObjects gives. The first one that is an interactable
		// button with a handler, or has a collider, is pressed, and the rest are skipped.
		foreach (GameObject go in Engine.SceneObjects().Where(g => g.name == name && g.activeInHierarchy))
		{
			Button button = go.GetComponent<Button>();
			if (button != null && button.interactable && button.onClick != null)
			{
				// A throwing handler is reported under its type and method name, and the frame is
				// still stepped.
				try { button.onClick(); }
				catch (Exception e) { Engine.Report(button.onClick.Method.DeclaringType.Name + "." + button.onClick.Method.Name, e); }
				Engine.Step();
				return true;
			}
			if (go.GetComponent<Collider>() != null)
			{
				Vector3 s = ToScreen(go.transform.position);
				Engine.Tap(s.x, s.y);
				return true;
			}
		}
		Console.WriteLine("Nothing to press named " + name);
		return false;
	}

	public static Vector3 ToScreen(Vector3 world)
	{
		Camera cam = Camera.main;
		// Undoing the camera's rotation gives the point in camera space, where x runs right and y
		// runs up on the screen.
		Vector3 local = Quaternion.Inverse(cam.transform.rotation) * (world - cam.transform.position);
		// The camera is treated as orthographic, and h is the visible height in world units. With
		// orthographicSize 11 on an 800 × 400 screen, h = 22 and wd = 44, so a point 11 units
		// right of centre lands at x = (0.25 + 0.5) × 800 = 600.
		float h = cam.orthographicSize * 2f, wd = h * Screen.width / Screen.height;
		return new Vector3((local.x / wd + 0.5f) * Screen.width, (local.y / h + 0.5f) * Screen.height, 0);
	}

	static void Show()
	{
		Console.WriteLine("Scene " + Application.loadedLevelName + ", time " + Time.time.ToString("F1") + " s");
		foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
		{
			Text text = go.GetComponent<Text>();
			// Line breaks become " | " so that each label prints on one line.
			if (text != null && text.text != string.Empty) Console.WriteLine("  " + go.name + ": " + text.text.Replace("\n", " | "));
			TextMesh mesh = go.GetComponent<TextMesh>();
			if (mesh != null && mesh.text != string.Empty && Camera.main != null)
			{
				Vector3 s = ToScreen(go.transform.position);
				// Text meshes whose point falls off the screen are left out of the list.
				if (s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height)
					Console.WriteLine("  " + go.name + " at (" + (int)s.x + " " + (int)s.y + "): " + mesh.text);
			}
		}
		if (GameController.GC != null && GameController.GC.PlayerCharacter != null)
			Console.WriteLine("  player at " + GameController.GC.PlayerCharacter.transform.position);
		// These are the names that the press command clicks as buttons.
		var buttons = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponent<Button>() != null && g.GetComponent<Button>().interactable).Select(g => g.name);
		Console.WriteLine("  press: " + string.Join(", ", buttons));
	}
}
