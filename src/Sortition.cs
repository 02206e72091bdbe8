/*
 * A draw machine driven by a state enum. OnHandle starts it from IDLE, deducts 200 coins and plays
 * the handle animation. OnHandleExit moves it to ITEM, and Update then steps through ITEM, a wait,
 * ITEM_MOVE and a second wait to ITEM_VIEW. At ITEM_VIEW it restores Item2, shows SelectItem,
 * hides itself and returns to IDLE.
 */
using UnityEngine;

public class Sortition : MonoBehaviour {

	public enum ACTION_STATE {
		IDLE, HANDLE, ITEM, ITEM_WAIT, ITEM_MOVE, ITEM_MOVE_WAIT, ITEM_VIEW,
	}

	public Transform Handle;
	public Transform Item1;
	public Transform Item2;
	public GameObject SelectItem;

	public GameObject ButtonHandle;
	
	public AudioClip Sound;
	
	private ACTION_STATE state;
	private float angle;
	private float stime;
	/// <summary>
	/// Item2 slides to this point during ITEM_MOVE. The position saved at Start is restored at
	/// ITEM_VIEW so the next draw starts from the same spot.
	/// </summary>
	private Vector3 target = new Vector3(-1.5f, 0.38f, -1.18f);
	private Vector3 position = Vector3.zero;
	private Animator animator;

	// Use this for initialization
	void Start () {
		position = Item2.position;
		animator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		switch (state) {
		case ACTION_STATE.IDLE:
			break;
		case ACTION_STATE.HANDLE:
			break;
		case ACTION_STATE.ITEM:
			// A single one-unit step, up if Item1 is below height 5 and down otherwise.
			if (Item1.position.y < 5.0f) {
				Item1.position += new Vector3 (0.0f, 1.0f, 0.0f);
			} else {
				Item1.position -= new Vector3 (0.0f, 1.0f, 0.0f);
			}
			stime = Time.time;
			state = ACTION_STATE.ITEM_WAIT;
			break;
		case ACTION_STATE.ITEM_WAIT:
			if (Time.time - stime > 1.0f) {
				state = ACTION_STATE.ITEM_MOVE;
			}
			break;
		case ACTION_STATE.ITEM_MOVE:
			// Moves at 8 units per second and spins -5 degrees per frame until within 0.1 of the
			// target.
			Item2.position = Vector3.MoveTowards (Item2.position, target, Time.deltaTime * 8.0f);
			Item2.localEulerAngles += new Vector3 (0.0f, 0.0f, -5.0f);
			if (Vector3.Distance(Item2.position, target) < 0.1f) {
				stime = Time.time;
				state = ACTION_STATE.ITEM_MOVE_WAIT;
			}
			break;
		case ACTION_STATE.ITEM_MOVE_WAIT:
			if (Time.time - stime > 0.6f) {
				state = ACTION_STATE.ITEM_VIEW;
			}
			break;
		case ACTION_STATE.ITEM_VIEW:
			Debug.Log ("ACTION_STATE.ITEM_VIEW");
			Item2.position = position;
			SelectItem.SetActive(true);
			gameObject.SetActive(false);
			state = ACTION_STATE.IDLE;
			break;
		}
	}

	/// <summary>
	/// Raises the handle event.
	/// </summary>
	public void OnHandle() {
		// Presses outside IDLE are ignored, so a draw already in progress cannot be restarted.
		if (state != ACTION_STATE.IDLE) {
			return;
		}
		// When a previous result is showing, this destroys its spawned item and hides it before
		// reactivating the machine.
		if (!gameObject.activeSelf) {
			SelectItem.GetComponent<SortitionItem>().OnSortition();
			SelectItem.SetActive(false);
			gameObject.SetActive(true);
		}
		angle = 360.0f;
		state = ACTION_STATE.HANDLE;
		animator.SetBool ("SetHandle", true);
		GameDataManager.CoinCount -= 200;
		// The check uses the balance after paying. For example, 500 becomes 300 and the button
		// stays active, while 350 becomes 150 and the button is made non-interactable.
		if (GameDataManager.CoinCount > 200) {
			ButtonHandle.SetActive(true);
		} else {
			ButtonHandle.GetComponent<UnityEngine.UI.Button>().interactable = false;
		}
		SortitionSound ();
	}
	/// <summary>
	/// Sortitions the sound.
	/// </summary>
	void SortitionSound() {
		if (!GameDataManager.Sound) {
			return;
		}
		if (!GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().PlayOneShot(Sound);
		}
	}
	public void OnHandleExit() {
		state = ACTION_STATE.ITEM;
	}

	public void OnGamePlay() {
		Application.LoadLevel("MainMenu");
	}
}
