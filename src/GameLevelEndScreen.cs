/*
 * Shows the end-of-level screen and decides pass or fail by comparing each GameController.GC
 * counter, plus a small margin, with the matching GameDataManager count. On a pass, it fills in
 * the score texts, submits a high score and achievements, and starts CoinAni; that animation's
 * events call SetFinishAction repeatedly, and each call adds one reward group to CoinCount before
 * the last steps save the data. On a fail, it adds only the level coins and sets levelFail, which
 * makes Update blink the mission texts. Both paths reset the shared action stage counter and then
 * fill in the mission texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLevelEndScreen : MonoBehaviour
{
    public GameObject LevelFinish;
    public GameObject LevelFail;
    public GameObject CoinAni;
    public GameObject GPGSCoin;
    public GameObject GPGSWork;
    // Level Finish--    
    public Text FinishText;
    public Text FailText;
    public Text AllCoinText;
    public Text CoinText;
    public Text EnemyText;
    public Text EnemyHomeText;
    public Text WoodText;
    // Mission Text--
    public Text MCoinText;
    public Text MEnemyText;
    public Text MEnemyHomeText;
    // Coin sound
    public AudioClip CoinSnd;
    // Aimation
    private int action;
    /// <summary>
    /// Blink timer used by Update while levelFail is true.
    /// </summary>
    private float stime;
    private bool levelFail;

    void Update()
    {
        if (levelFail)
        {
            stime += Time.deltaTime;
            // Mission texts are visible for the first second of each two-second cycle and hidden
            // for the second; e.g. stime 1.5 hides them, and reaching 2 resets the cycle.
            if (stime <= 1f)
            {
                MissionTextState(true);
            }
            else
            {
                MissionTextState(false);
            }
            if (stime >= 2f)
            {
                stime = 0f;
            }
        }
    }

    // Level finish
    public void SetLevelFinish()
    {
        Debug.Log("- Coin = " + GameController.GC.LCCoin + "-" + GameDataManager.LevelCoin);
        Debug.Log("- Enemy = " + GameController.GC.LCEnemy + "-" + GameDataManager.EnemyCount);
        Debug.Log("- EnemyHome = " + GameController.GC.LCEnemyHome + "-" + GameDataManager.EnemyHomeCount);
        Debug.Log("- Wood = " + GameController.GC.LCWood + "-" + GameDataManager.WoodCount);
        // Is Level fail ?
        if (GameController.GC.LCCoin + 5 < GameDataManager.LevelCoin ||
            GameController.GC.LCEnemy + 5 < GameDataManager.EnemyCount ||
            GameController.GC.LCEnemyHome + 2 < GameDataManager.EnemyHomeCount ||
            GameController.GC.LCWood + 5 < GameDataManager.WoodCount)
        {
            // Reached when any counter plus its slack (5, or 2 for enemy homes) is below the
            // GameDataManager value; e.g. LCCoin 10 with LevelCoin 16 gives 15 < 16 and fails,
            // while LevelCoin 15 passes.
            SetLevelFail("level_fail_title01");
        }
        else
        {
            action = 0;
            LangXML lang = new LangXML();
            FinishText.text = lang.GetNode("level_name") +LevelNumber()+ lang.GetNode("level_finish_title");

            LevelFinish.SetActive(true);
            LevelFail.SetActive(false);

            SetDataColor(true);
            SetFinishData();
            GPGSButtons();
            // Add highscore
            int hsAll = GameDataManager.CoinCount + GameDataManager.LevelCoin + (GameDataManager.EnemyCount * 5) + (GameDataManager.EnemyHomeCount * 10) + (GameDataManager.WoodCount * 2) +10;
            // CoinCount has not yet received the animated rewards, so the score adds them here
            // with the same weights SetFinishAction uses, plus 10; e.g. 100 + 20 + 3×5 + 1×10 +
            // 4×2 + 10 = 163.
            GPGSManager.SetHighScore(hsAll);
            if (hsAll >= 5000)
            {
                GPGSManager.SetDecoration(2);
            }
            // AllEnemyCount is only increased at animation stage 1, so this level's enemies are
            // added here to test the 100 threshold.
            int allenemy = GameDataManager.AllEnemyCount + GameDataManager.EnemyCount;
            if (allenemy>=100)
            {
                GPGSManager.SetDecoration(4);
            }

            // Level is incremented only when StartLevel equals Level, so it advances at most one
            // step per finish.
            if (GameDataManager.StartLevel == GameDataManager.Level)
                GameDataManager.Level += 1;
            MissionText();
            // Activating CoinAni starts the animation whose events drive SetFinishAction stage by
            // stage.
            CoinAni.SetActive(true);
            levelFail = false;
            BannerAds.Ads = true;
        }
    }

    // Level fail
    public void SetLevelFail(string node)
    {
        action = 0;
        LangXML lang = new LangXML();
        FailText.text = lang.GetNode("level_name") + LevelNumber() + lang.GetNode(node);

        LevelFinish.SetActive(false);
        LevelFail.SetActive(true);

        SetDataColor(false);
        // On a fail, only the level coins are banked; the enemy, home and wood rewards are not
        // added, and WriteData is not called here.
        GameDataManager.CoinCount += GameDataManager.LevelCoin;
        GameController.GC.OnSetBombItem();
        SetFailData();
        GPGSButtons();
        MissionText();
        levelFail = true;
        BannerAds.Ads = true;
    }

    // Data score Finish
    void SetFinishData()
    {
        // These values are shown before the animation runs, so AllCoinText starts without this
        // level's rewards and SetFinishAction updates it.
        AllCoinText.text = GameDataManager.CoinCount.ToString();
        CoinText.text = GameDataManager.LevelCoin.ToString();
        EnemyText.text = GameDataManager.EnemyCount.ToString();
        EnemyHomeText.text = GameDataManager.EnemyHomeCount.ToString();
        WoodText.text = GameDataManager.WoodCount.ToString();
    }

    // Aniamtion event
    public void SetFinishAction()
    {
        CoinAniSound();
        // Stage 0 adds level coins, stage 1 adds enemies×5 and updates AllEnemyCount, stage 2 adds
        // homes×10, stage 3 adds wood×2, stage 4 saves and resets the level score, and stage 5
        // hides CoinAni. Calls past stage 5 match no case but still play the sound and increment
        // action.
        switch (action)
        {
            case 0:
                GameDataManager.CoinCount += GameDataManager.LevelCoin;
                AllCoinText.text = GameDataManager.CoinCount.ToString();
                break;
            case 1:
                GameDataManager.CoinCount += GameDataManager.EnemyCount * 5;
                // All Enemy
                GameDataManager.AllEnemyCount += GameDataManager.EnemyCount;
                AllCoinText.text = GameDataManager.CoinCount.ToString();
                break;
            case 2:
                GameDataManager.CoinCount += GameDataManager.EnemyHomeCount * 10;
                AllCoinText.text = GameDataManager.CoinCount.ToString();
                break;
            case 3:
                GameDataManager.CoinCount += GameDataManager.WoodCount * 2;
                AllCoinText.text = GameDataManager.CoinCount.ToString();
                break;
            case 4:
                AllCoinText.text = GameDataManager.CoinCount.ToString();
                GameDataManager.WriteData();
                GameDataManager.ResetLevelScore();
                break;
            case 5:
                CoinAni.SetActive(false);
                break;
        }
        action++;
    }

    // Data score Fail
    void SetFailData()
    {
        AllCoinText.text = GameDataManager.CoinCount.ToString();
        CoinText.text = GameDataManager.LevelCoin.ToString();
        EnemyText.text = GameDataManager.EnemyCount.ToString();
        EnemyHomeText.text = GameDataManager.EnemyHomeCount.ToString();
        WoodText.text = GameDataManager.WoodCount.ToString();
    }

    // Data score color
    void SetDataColor(bool finish)
    {
        // CoinText is always black; the other counts are gray on a fail, where their rewards were
        // not paid.
        Color tAll = Color.black;
        Color tOther = Color.black;
        CoinText.color = tAll;
        if (finish == false)
        {
            tOther = Color.gray;
        }
        EnemyText.color = tOther;
        EnemyHomeText.color = tOther;
        WoodText.color = tOther;
    }

    // Press next level button
    public void OnButtonNext()
    {
        Application.LoadLevel("Gift");
    }

    // Press Coin Score
    public void OnButtonCoin()
    {
        GPGSManager.ShowHighScore();
    }

    // Press Achivemnet
    public void OnButtonWork()
    {
        GPGSManager.ShowDecorations();
    }

    // GPGS
    void GPGSButtons()
    {
        // Only hides the buttons when not signed in; it never reactivates them.
        if (GPGSManager.IsSignIn == false)
        {
            GPGSCoin.SetActive(false);
            GPGSWork.SetActive(false);
        }
    }

    // Mission text
    void MissionText()
    {
        // Enemyhome
        if (GameController.GC.MEnemyHome >= 10)
        {
            // For each mission field, a value at or above its cap (10, 100 or 200) shows "All",
            // zero shows nothing, and a positive value shows the number; a negative value leaves
            // the text unchanged.
            MEnemyHomeText.text = "All";
        }
        else if (GameController.GC.MEnemyHome == 0)
        {
            MEnemyHomeText.text = string.Empty;
        }
        else if (GameController.GC.MEnemyHome > 0)
        {
            MEnemyHomeText.text = GameController.GC.MEnemyHome.ToString();
        }
        // Enemy
        if (GameController.GC.MEnemy >= 100)
        {
            MEnemyText.text = "All";
        }
        else if (GameController.GC.MEnemy == 0)
        {
            MEnemyText.text = string.Empty;
        }
        else if (GameController.GC.MEnemy > 0)
        {
            MEnemyText.text = GameController.GC.MEnemy.ToString();
        }
        // Coin
        if (GameController.GC.MCoin >= 200)
        {
            MCoinText.text = "All";
        }
        else if (GameController.GC.MCoin == 0)
        {
            MCoinText.text = string.Empty;
        }
        else if (GameController.GC.MCoin > 0)
        {
            MCoinText.text = GameController.GC.MCoin.ToString();
        }
    }

    // Mission text state
    void MissionTextState(bool state)
    {
        MEnemyHomeText.gameObject.SetActive(state);
        MEnemyText.gameObject.SetActive(state);
        MCoinText.gameObject.SetActive(state);
    }

    void CoinAniSound()
    {
        if (GameDataManager.Sound == false) return;
        // Skips the clip while any sound is already playing, so rapid animation events do not
        // stack sounds.
        if (GetComponent<AudioSource>().isPlaying==false)
        {
            GetComponent<AudioSource>().PlayOneShot(CoinSnd);
        }
    }

    string LevelNumber()
    {
        // Drops the scene name's first character and parses the rest as an integer, so "L07" gives
        // "7 "; a remainder that is not an integer makes int.Parse throw.
        string sTemp = Application.loadedLevelName;
        sTemp = sTemp.Remove(0, 1);
        return int.Parse(sTemp).ToString() + " ";
    }
}
