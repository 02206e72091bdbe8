/*
 * Spawns one LevelButton per level at Start, laid out left to right. Each button is unlocked if
 * its level is at or below GameDataManager.Level.
 */
using UnityEngine;

public class SetLevelButtons : MonoBehaviour {

	public GameObject LevelButton;
	
	// Use this for initialization
	void Start () {
		float x = -6.0f;
		float y = 3.0f;
		for (int i = 0; i < GameDataManager.MaxLevel; i++) {
			int buttonNewRow = i%2;
			float fSplitX = x + (i * 2);
			// Even indices sit at y 3 and odd ones at y 0, so i = 3 lands at (0, 0).
			float fSplitY = y - (buttonNewRow * 1.5f * 2);
			bool isUnLocked = false;
			if (i+1 <= GameDataManager.Level) {
				isUnLocked = true;
			}
			Vector3 pos = new Vector3(fSplitX, fSplitY, 0f);
			GameObject obj = Instantiate (this.LevelButton, pos, Quaternion.identity) as GameObject;
			obj.GetComponent<LevelButton>().SetLevelState(i+1, isUnLocked);
		}
	}
}
