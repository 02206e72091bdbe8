using UnityEngine;

public class SortitionSelectItem : MonoBehaviour {

	/// <summary>
	/// The button handle.
	/// </summary>
	public GameObject ButtonHandle;

	void OnEnable() {
	}
}
