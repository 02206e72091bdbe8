/*
 * A level tile on the selection screen. SetLevelState assigns its number and locked state and
 * colors it. Clicking an unlocked tile records the level and loads the WaitLogo scene.
 */
using System.Collections;
using UnityEngine;

public class LevelButton : MonoBehaviour {
    public GameObject Look;
    public Sprite UnLook;
    public TextMesh Number;
    private int Level;
    private bool State;

    void OnMouseDown() {
        if (State) {
            // Scene names are "L" plus four digits, so level 7 becomes "L0007".
            GameDataManager.LoadSceneName = string.Format("L{0:D4}", Level);
            GameDataManager.StartLevel = Level;
            Application.LoadLevel("WaitLogo");
        }
    }

    public void SetLevelState(int number ,bool state) {
        Level = number;
        Number.text = number.ToString();
        State = state;
        if (State) {
            Look.GetComponent<SpriteRenderer>().sprite = UnLook;
            Look.GetComponent<SpriteRenderer>().color = Color.white;
            GetComponent<SpriteRenderer>().color = Color.white;
            Number.color = new Color32(0, 0, 128, 255);
        }
        else {
            // Locked tiles keep their current sprite and are only dimmed to dark grey.
            Look.GetComponent<SpriteRenderer>().color = new Color32(64, 64, 64, 255);
            GetComponent<SpriteRenderer>().color = new Color32(64, 64, 64, 255);
            Number.color = Color.yellow;
        }
    }

    public IEnumerator StartLoadLevel(string strSceneName) {
        AsyncOperation async = Application.LoadLevelAsync(strSceneName);
        while (!async.isDone) {
            yield return true;
        }
    }
}
