/*
 * Runs the gift screen, which has three buttons. The treasure button unlocks 20 minutes after its
 * last use. The draw button appears only with at least 200 coins. The ad button pays coins when
 * the ad closes and is hidden when offline. Timing lives in GameDataManager.GiftTime and the Gift
 * flag, which GiftTime reads every frame. Opening the treasure or the draw swaps the GiftMain
 * objects for the matching screen. Losing focus saves data and posts it when signed in.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GiftMainController : MonoBehaviour {
    public GameObject ButtonGift;       // 보물상자
    public GameObject ButtonSortition;  // 뽑기
    public GameObject ButtonAds;        // 광고보기
    public Text CoinText;
    public GameObject[] GiftMain;
    public GameObject[] ScreenTreasure;
    public GameObject[] ScreenSortition;
    public GameObject CloseWindow;

    public Text AsideText;
    public Text TreasureText;
    public Text SortitionText;

    private Color colorGift;
    private DateTime adsTime;

    void Awake() {
    }

    void Start () {
        // The button's inspector color is kept so GiftTime can restore it after showing white
        // during the countdown.
        colorGift = ButtonGift.GetComponent<Image>().color;

        LangXML xml = new LangXML();
        AsideText.text = xml.GetNode("gift_aside");
        SortitionText.text = xml.GetNode("gift_sortition");
        TreasureText.text = xml.GetNode("gift_treasure");

        if (Application.systemLanguage != SystemLanguage.Korean)
            TreasureText.fontSize = 25;

        // Unity already calls OnEnable before Start, so on first activation the coin refresh and
        // the network check run a second time here.
        OnEnable();
    }
	
    public void OnEnable() {
        SetCoinText();
        if (GameDataManager.CoinCount < 200)
        {
            ButtonSortition.SetActive(false);
        }
        else {
            ButtonSortition.SetActive(true);
        }
        StartCoroutine("CheckNetwork");
    }

    void Update () {
		GiftTime();
        if (Input.GetKeyDown(KeyCode.Escape)){
            CloseWindow.SetActive(true);
            CloseWindow.GetComponent<GameClose>().OpenWindow();
        }
    }

    private bool GiftTime() {
        TimeSpan time = DateTime.Now - GameDataManager.GiftTime;
        // The gift counts as ready once 20 minutes have passed or the flag is already set. Setting
        // the flag here keeps it ready until OnButtonGift clears it.
        if (time.TotalMinutes >= 20 || GameDataManager.Gift) {
            ButtonGift.GetComponent<Image>().color =colorGift;
            LangXML xml = new LangXML();
            TreasureText.text = xml.GetNode("gift_treasure");
            GameDataManager.Gift = true;
            return true;
        } else {
            ButtonGift.GetComponent<Image>().color = Color.white;
            // The countdown shows the time left; for example, 7 minutes 30 seconds elapsed
            // displays "12:30".
            TimeSpan gift = new TimeSpan(0,20,0) - time;
            TreasureText.text = string.Format("{0:D2}:{1:D2}", gift.Minutes, gift.Seconds);
        }
        return false;
    }

    public void OnButtonAds() {
        BannerAds.ShowInterstitial();

        adsTime = DateTime.Now;
    }

    public void OnAdsOpen() {
        adsTime = DateTime.Now;
    }

    public void OnAdsClose()
    {
        TimeSpan time = DateTime.Now - adsTime;
        int adsCoin = 0;
        // At least 5 seconds between open and close pays 90 to 179 coins, otherwise 70 to 109,
        // because the integer Range excludes its maximum. adsTime is stamped both on button press
        // and on open, so the later of the two sets the start.
        if (time.TotalSeconds >= 5) {
            adsCoin = UnityEngine.Random.Range(90, 180);
        } else {
            adsCoin = UnityEngine.Random.Range(70, 110);
        }
        GameDataManager.CoinCount += adsCoin;
        SetCoinText();
        ButtonAds.SetActive(false);
    }

    public void OnButtonGift() {
        // The treasure opens only when ready. Clearing the flag and stamping now starts the next
        // 20-minute wait.
        if (GameDataManager.Gift) {
            foreach (GameObject screen in ScreenTreasure)
            {
                screen.SetActive(true);
            }
            foreach (GameObject screen in GiftMain)
            {
                screen.SetActive(false);
            }
            GameDataManager.Gift = false;
            GameDataManager.GiftTime = DateTime.Now;
        }
    }

    public void OnButtonSortition() {
        foreach (GameObject screen in ScreenSortition)
        {
            screen.SetActive(true);
        }
        foreach (GameObject screen in GiftMain)
        {
            screen.SetActive(false);
        }
    }

    public void OnButtonNext() {
        Application.LoadLevel("MainMenu");
    }

    private void SetCoinText() {
        CoinText.text = GameDataManager.CoinCount.ToString();
    }

    void OnApplicationFocus(bool focusStatus) {
        if (!focusStatus) {
            OnDataSave();

            GPGSManager.SignOut();
        }
    }

    void OnDataSave() {
        GameDataManager.WriteData();

        if (GPGSManager.IsSignIn)
        {
            WebData webData = GetComponent<WebData>();
            webData.Post(7);
        }
    }

    IEnumerator CheckNetwork() {
        // Polls twice a second until NetworkCheck on this same object reports it has finished
        // checking.
        while (!GetComponent<NetworkCheck>().IsChecked) {
            yield return new WaitForSeconds(0.5f);
        }

        if (!GetComponent<NetworkCheck>().IsConnect)
        {
            ButtonAds.SetActive(false);
        }
    }
}
