using UnityEngine;
using System.Collections;

/// <summary>
/// Splash scene that loads saved data, optionally signs in and posts web data, then loads MainMenu.
/// </summary>
public class StartLogo : MonoBehaviour {

	public Transform Cogwheel01;
	public Transform Cogwheel02;
	public Transform Logo;
	
	private float stime;
	private bool gpgs;
	private WebData webData;
	private NetworkCheck checkConnect;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		AndroidManager manager = new AndroidManager ();
		// The accounts arrive later as a message to OnAccounts on the object with this name.
		manager.GetAccounts (gameObject.name, "OnAccounts");

		checkConnect = gameObject.GetComponent<NetworkCheck>();
		stime = Time.time;
		SetChildColor(new Color32(110, 154, 209, 255));
		webData = gameObject.GetComponent<WebData>();
		// Must run before the coroutines, which read GPGSLogin.
		GameDataManager.ReadData();
		StartCoroutine("CheckNetwork");
		GameDataManager.LoadMessage();
		if (GameDataManager.Notify) {
			LangXML xml = new LangXML();
			manager.PutMessage(xml.GetNode("gift_msg_title"), xml.GetNode("gift_msg_context"), xml.GetNode("app_title"), 86340000);
		}
		manager.Destroy ();
		GameDataManager.SaveMessage ();
		StartCoroutine ("StartMainMenu");
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		// The gears start after half a second and turn opposite ways, the second at half speed.
		if (Time.time - stime > 0.5f) {
			Cogwheel02.localEulerAngles += new Vector3(0f, 0f, -(15f * Time.deltaTime));
			Cogwheel01.localEulerAngles += new Vector3(0f, 0f, 30f * Time.deltaTime);
		}
	}

	/// <summary>
	/// Checks the network.
	/// </summary>
	/// <returns>The network.</returns>
	IEnumerator CheckNetwork() {
		// Polls every 0.5 seconds until NetworkCheck has finished.
		while (!checkConnect.IsChecked) {
			yield return new WaitForSeconds (0.5f);
		}
		if (checkConnect.IsConnect) {
			Debug.Log ("IsConnect = " + true);
			if (GameDataManager.GPGSLogin) {
				Debug.Log ("GPGSLogin = " + true);
				GPGSManager.SignIn();
			}
		}
		gpgs = true;
	}
	/// <summary>
	/// Starts the main menu.
	/// </summary>
	/// <returns>The main menu.</returns>
	IEnumerator StartMainMenu() {
		// With login enabled, waits until CheckNetwork has run (and, online, started sign-in).
		if (GameDataManager.GPGSLogin) {
			while (!gpgs) {
				yield return new WaitForSeconds (2.5f);
			}
		}
		if (checkConnect.IsConnect && GameDataManager.GPGSLogin) {
			while (!GPGSManager.IsSignIn) {
				yield return new WaitForSeconds (0.7f);
				// A failed sign-in turns login off in saved data and stops waiting.
				if (GPGSManager.LoginFail) {
					GameDataManager.GPGSLogin = false;
					break;
				}
				Debug.Log ("IsSignIn = false");
			}
			if (!GPGSManager.LoginFail && GPGSManager.IsSignIn) {
				webData.Post (0);
				// Waits for the web post to finish; the null check ends the wait if WebData is
				// gone.
				while (webData != null && !webData.GetStatus()) {
					yield return new WaitForSeconds (0.7f);
					Debug.Log ("webData = false");
				}
			}
		}

		TestCode ();
		
		// The coroutine resumes only after the menu has loaded.
		AsyncOperation async = Application.LoadLevelAsync("MainMenu");
		yield return async;
	}
	/// <summary>
	/// Tests the code.
	/// </summary>
	void TestCode() {

	}
	/// <summary>
	/// Sets the color of the child.
	/// </summary>
	/// <param name="color">Color.</param>
	void SetChildColor(Color color) {
		Cogwheel01.gameObject.GetComponent<SpriteRenderer>().color = color;
		Cogwheel02.gameObject.GetComponent<SpriteRenderer>().color = color;
	}

	/// <summary>
	/// Sets the child position.
	/// </summary>
	void SetChildPos() {
		transform.localPosition = new Vector3 (0.0f, -2.0f, 7f);
		Logo.localPosition = new Vector3 (0.1f, 1.0f, 6f);
	}
	/// <summary>
	/// Callback target named in GetAccounts.
	/// </summary>
	void OnAccounts(string accounts) {
		GameDataManager.Accounts = accounts;
	}
}
