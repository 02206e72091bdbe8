/*
 * A treasure-chest reward screen. OnEnable rolls 60 to 119 coins and, on a repeat showing, closes
 * the cap and hides the coins again. OnCapOpen clears the Gift flag and starts the cap animation.
 * OnCapAniStop shows the coins and starts a one-second timer, after which Update adds the reward
 * and shows the title and next button. OnButtonNext swaps to the gift screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasureChest : MonoBehaviour {

	public GameObject TitlePanel;
	public Text CoinCount;
	public GameObject ButtonOpen;
	public GameObject ButtonNext;
	
	public GameObject[] Coins;

	public Transform Cap;
	
	public AudioClip CapOpen;

	public GameObject[] ScreenTreasure;

	public GameObject[] ScreenGift;

	private Animator animator;

	private bool state;
	private float stime;
	private int count;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
	}

	void OnEnable() {
		// A count above zero means the chest was shown before, so the previous showing's state
		// must be undone.
		if (count > 0) {
			animator.SetBool("SetCap", false);
			animator.SetTrigger("SetCap");
			SetCoins(false);
			state = false;
			ButtonOpen.SetActive(true);	
			Debug.Log("Count > 0");
		}
		count = Random.Range(60, 120);
		stime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (state) {
			// With 80 won and 150 held, the text reads "80 + 150 = 230".
			if (Time.time - stime >= 1.0f) {
				state = false;
				int sum = GameDataManager.CoinCount + count;
				CoinCount.text = count.ToString() + " + " + GameDataManager.CoinCount.ToString() + " = " + sum;
				GameDataManager.CoinCount += count;
				TitlePanel.SetActive(true);
				ButtonNext.SetActive(true);
			}
		}
	}

	void CapSound() {
		if (!GameDataManager.Sound) {
			return;
		}
		if (!GetComponent<AudioSource>().isPlaying) {
			// Volume and pitch are randomised on each open so repeats sound different.
			float volume = Random.Range (0.25f, 1.0f);
			float pitch = Random.Range (0.5f, 1.2f);
			GetComponent<AudioSource>().volume = volume;
			GetComponent<AudioSource>().pitch = pitch;
			GetComponent<AudioSource>().PlayOneShot (CapOpen);
		}
	}

	public void OnCapOpen() {
		GameDataManager.Gift = false;
		animator.SetBool("SetCap", true);
		ButtonOpen.SetActive(false);
		Debug.Log ("OnCapOpen() = " + GameDataManager.Gift);
	}

	public void OnCapSound() {
		CapSound ();
	}

	public void OnCapAniStop() {
		// stime is zero only until this first runs after OnEnable, so repeated animation stops
		// start the timer once.
		if (stime == 0f) {
			state = true;
			stime = Time.time;
			SetCoins(true);
		}
	}

	public void OnButtonNext() {
		foreach (var item in ScreenGift) {
			// Each gift controller is re-initialised before its screen is shown.
			item.transform.parent.GetComponent<GiftMainController>().OnEnable();
			item.SetActive(true);
		}
		foreach (var item in ScreenTreasure) {
			item.SetActive(false);
		}
	}

	private void SetCoins(bool state) {
		foreach (var item in Coins) {
			item.SetActive(state);
		}
	}
}
