using UnityEngine;

/// <summary>
/// Calls into the game's Android plugin: accounts, the gift reminder notification.
/// </summary>
public class AndroidManager {
	private AndroidJavaObject plugin;

	public AndroidManager () {
		plugin = new AndroidJavaObject("com.game.plugin.AndroidPlugin");
	}

	// The accounts come back as a message to methodName on the object named objectName.
	public void GetAccounts (string objectName, string methodName) {
		plugin.Call("GetAccounts", objectName, methodName);
	}

	// Schedules a notification delayMs milliseconds from now.
	public void PutMessage (string title, string text, string ticker, int delayMs) {
		plugin.Call("PutMessage", title, text, ticker, delayMs);
	}

	public void DelMessage () {
		plugin.Call("DelMessage");
	}

	public void Destroy () {
		plugin.Dispose();
	}
}
