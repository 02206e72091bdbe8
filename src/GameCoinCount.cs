/*
 * Shows GameDataManager.LevelCoin on a UI text through a static instance. OnSetCoinCount adds one
 * coin first, while OnSetRestCount only redraws.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCoinCount : MonoBehaviour {
	public static GameCoinCount GCC;
	public Text CointText;

	void Awake () {
	 	GCC = this;
	}

	public void OnSetCoinCount(){
		GameDataManager.LevelCoin++;
		int count = GameDataManager.LevelCoin;
		CointText.text = count.ToString ();
	}

	public void OnSetRestCount(){
		int count = GameDataManager.LevelCoin;
		CointText.text = count.ToString ();
	}
}
