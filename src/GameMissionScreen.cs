/*
 * Builds the localized briefing shown before a level from GameController.GC's mission values,
 * fills the optional hint labels, and picks a warning hint for certain stages. Start assembles the
 * mission text as one string of "◆"-prefixed lines through a single LangXML lookup, and
 * SetHintText reuses that same lookup. The start button resets the level score before
 * GameController.GC.OnStartGame runs, then hides this panel.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GameMissionScreen : MonoBehaviour {
    public Text MissionTitle;
    public Text MissionText;
    public Text EnemyHomeText;
    public Text WoodText;
    public Text IronText;
    public Text ElectText;
    public Text ButtonText;
    public Text DrumText;
    public Text HintText;

    // Use this for initialization
    void Start () {
        LangXML xml = new LangXML();

        MissionTitle.text = xml.GetNode("missions_title");
        String str = String.Empty;

        // A goal adds a line only when its value is above zero. Exactly 100 selects the
        // missions_allenemy text, and any other positive count fills the "#" placeholder. For
        // example, MEnemy 5 yields "◆" plus the count text with "5" in place of "#", then a
        // newline.
        if (GameController.GC.MEnemy > 0) {
            if (GameController.GC.MEnemy == 100) {
                str = "◆" + xml.GetNode("missions_allenemy") + "\n";
            } else {
                StringBuilder strTemp = new StringBuilder(xml.GetNode("missions_countenemy"));
                strTemp.Replace("#", GameController.GC.MEnemy.ToString());
                str = "◆" + strTemp.ToString() + "\n";
            }
        }
        // Bases follow the same rule, with 10 selecting the all-bases text. Lines are appended
        // here, so the enemy line, if any, stays first.
        if (GameController.GC.MEnemyHome > 0) {
            if (GameController.GC.MEnemyHome == 10) {
                str += "◆" + xml.GetNode("missions_allenemybase") + "\n";
            } else {
                StringBuilder strTemp = new StringBuilder(xml.GetNode("missions_countenemybase"));
                strTemp.Replace("#", GameController.GC.MEnemyHome.ToString());
                str += "◆" + strTemp.ToString() + "\n";
            }
        }
        // Coins follow the same rule, with 200 selecting the all-coins text.
        if (GameController.GC.MCoin > 0)
        {
            if (GameController.GC.MCoin == 200)
            {
                str += "◆" + xml.GetNode("missions_allcoins") + "\n";
            }
            else
            {
                StringBuilder strTemp = new StringBuilder(xml.GetNode("missions_countcoins"));
                strTemp.Replace("#", GameController.GC.MCoin.ToString());
                str += "◆" + strTemp.ToString() + "\n";
            }
        }
        // A time line is always added. MTime is divided by 60, so 90 prints as 1.5 and 120 as 2.
        // Zero or less gives the no-limit text instead.
        if (GameController.GC.MTime > 0)
        {
            StringBuilder strTemp = new StringBuilder(xml.GetNode("missions_timelimit"));
            float minutes = GameController.GC.MTime / 60f;
            strTemp.Replace("#", minutes.ToString());
            str += "◆" + strTemp.ToString() + "\n";
        } else {
            str += "◆" + xml.GetNode("missions_notimelimit") + "\n";
        }
        MissionText.fontSize = 25;
        MissionText.text = str;

        // Each hint label is optional: the Unity object test skips labels left unassigned, so a
        // scene can show any subset of them.
        if (EnemyHomeText) {
            EnemyHomeText.text = xml.GetNode("hint_enemy_home");
        }
        if (WoodText) {
            WoodText.text = xml.GetNode("hint_explode");
        }
        if (IronText) {
            IronText.text = xml.GetNode("hint_not_explode");
        }
        if (ElectText) {
            ElectText.text = xml.GetNode("hint_electric");
        }
        if (ButtonText) {
            ButtonText.text = xml.GetNode("hint_bridge_button");
        }
        if (DrumText) {
            DrumText.text = xml.GetNode("hint_road_drum");
        }

        SetHintText(xml);
    }

    public void OnButtonNext() {
        GameDataManager.ResetLevelScore();
        GameController.GC.OnStartGame();
        // The coin objects are gathered only for the log line.
        GameObject[] CoinObj = GameObject.FindGameObjectsWithTag("COIN");
        Debug.Log("Start Level = " + Application.loadedLevelName + " Coin = " + CoinObj.Length);
        this.gameObject.SetActive(false);
    }

    void SetHintText(LangXML xml) {
        // Scenes without a hint label skip the stage lookup entirely.
        if (HintText == null)
            return;

        // The stage is the build index minus 4, so build index 6 gives stage 2 and the enemy-base
        // warning. Stages not listed keep whatever text the label already has.
        int stage = Application.loadedLevel - 4;
        switch(stage) {
            case 2:
                HintText.text = xml.GetNode("hint_enemy_home_warning");
                break;
            case 4:
            case 8:
            case 9:
            case 12:
            case 15:
            case 18:
            case 19:
            case 21:
            case 26:
            case 27:
            case 30:
            case 31:
            case 32:
            case 33:
            case 34:
            case 35:
            case 36:
            case 37:
            case 38:
            case 39:
            case 42:
            case 43:
            case 45:
            case 47:
            case 49:
            case 50:
            case 51:
            case 55:
            case 56:
            case 57:
            case 58:
            case 59:
            case 60:
            case 66:
            case 67:
                HintText.text = xml.GetNode("hint_time_warning");
                break;
            case 70:
            case 71:
                HintText.text = xml.GetNode("hint_auto_bridge_warning");
                break;
            default:
                break;
        }
    }
}
