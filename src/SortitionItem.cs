/*
 * Picks and shows a random prize on enable, then records it in GameDataManager. SetItemList
 * rebuilds the 33-entry table, and a one-in-seven roll decides whether character entries can be
 * drawn. The chosen section spawns a character or bomb item, and SetData applies the prize.
 * OnSortition destroys the spawned object.
 */
using UnityEngine;

public class SortitionItem : MonoBehaviour {

	/// <summary>
	/// Section 1 is a character index, section 2 a Powers slot and section 3 a time value.
	/// </summary>
	public struct ITEM_SECTION {
		public int Section;
		public int Item;
		public ITEM_SECTION(int s, int i) {
			Section = s;
			Item = i;
		}
	}
	private ITEM_SECTION[] items;

	public GameObject[] Characters;

	public GameObject BombPower;
	public GameObject BombTime;

	public GameObject Sortition;
	public GameObject ButtonHandle;
	
	private GameObject Item;
	/// <summary>
	/// Stays -1 until OnEnable picks an index.
	/// </summary>
	private int selectItem = -1;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if(items[selectItem].Section == 1) {

		}
	}

	private void SetItemList() {
		// There are 14 character entries (2 to 15), 9 power entries (1 to 9) and 10 time entries
		// (9 down to 0), which puts the non-character entries at indices 14 to 32.
		items = new ITEM_SECTION[] {
			new ITEM_SECTION(1, 2),
				new ITEM_SECTION(1, 3),
				new ITEM_SECTION(1, 4),
				new ITEM_SECTION(1, 5),
				new ITEM_SECTION(1, 6),
				new ITEM_SECTION(1, 7),
				new ITEM_SECTION(1, 8),
				new ITEM_SECTION(1, 9),
				new ITEM_SECTION(1, 10),
				new ITEM_SECTION(1, 11),
				new ITEM_SECTION(1, 12),
				new ITEM_SECTION(1, 13),
				new ITEM_SECTION(1, 14),
				new ITEM_SECTION(1, 15),
				
				new ITEM_SECTION(2, 1),
				new ITEM_SECTION(2, 2),
				new ITEM_SECTION(2, 3),
				new ITEM_SECTION(2, 4),
				new ITEM_SECTION(2, 5),
				new ITEM_SECTION(2, 6),
				new ITEM_SECTION(2, 7),
				new ITEM_SECTION(2, 8),
				new ITEM_SECTION(2, 9),
				
				new ITEM_SECTION(3, 9),
				new ITEM_SECTION(3, 8),
				new ITEM_SECTION(3, 7),
				new ITEM_SECTION(3, 6),
				new ITEM_SECTION(3, 5),
				new ITEM_SECTION(3, 4),
				new ITEM_SECTION(3, 3),
				new ITEM_SECTION(3, 2),
				new ITEM_SECTION(3, 1),
				new ITEM_SECTION(3, 0)
		};
	}
	private void SetData() {
		switch (items [selectItem].Section) {
		case 1:
			// The unlock index is the prefab index shown, Item.
			GameDataManager.Characters [items [selectItem].Item] = true;
			break;
		case 2:
			GameDataManager.Powers [items [selectItem].Item] ++;
			break;
		case 3:
			// Maps the time value in reverse, so Item 9 raises Times[1] and Item 0 raises
			// Times[10].
			GameDataManager.Times [10 - items [selectItem].Item] ++;
			break;
		}
		int p = 0;
		for (int i = 0; i < GameDataManager.Powers.Length; i++) {
			if (GameDataManager.Powers [i] > 6) {
				p ++;	
			}
		}
		int t = 0;
		for (int j = 0; j < GameDataManager.Times.Length; j++) {
			if (GameDataManager.Times [j] > 6) {
				t ++;	
			}
		}
		// Fires only when every Powers and every Times entry is above 6.
		if (p == GameDataManager.Powers.Length && t == GameDataManager.Times.Length) {
			GPGSManager.SetDecoration (5);
		}
	}

	void OnEnable() {
		SetItemList ();
		
		// Only a roll of 0 out of 0 to 6 allows the whole table. Otherwise the draw starts at
		// index 14, which skips characters.
		int ranPer = Random.Range (0, 7);
		if (ranPer == 0) {
			selectItem = Random.Range (0, items.Length);	
		} else {
			selectItem = Random.Range (14, items.Length);	
		}
		switch (items[selectItem].Section) {
		case 1:
			Item = Instantiate (Characters [items [selectItem].Item], Vector3.zero, Quaternion.identity) as GameObject;
			Item.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
			Item.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
			break;
		case 2:
			Item = Instantiate (BombPower, new Vector3(0.0f, 0.7f, 0.0f), Quaternion.identity) as GameObject;
			Item.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
			// The displayed power is one above the Powers slot, so slot 3 shows 4.
			Item.GetComponent<BombItemSet>().SetPower(items[selectItem].Item + 1);
			break;
		case 3:
			Item = Instantiate (BombTime, new Vector3(0.0f, 0.7f, 0.0f), Quaternion.identity) as GameObject;
			Item.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
			Item.GetComponent<BombItemSet>().SetTime(items[selectItem].Item);
			break;
		}
		// The prize is recorded as soon as it is drawn.
		SetData ();
	}

	public void OnSortition() {
		Destroy (Item);
	}
}
