/*
 * Each time this object is enabled, writes the Powers counts into matching text meshes, starting
 * at index 1.
 */
using UnityEngine;

public class PowerChildObject : MonoBehaviour {

	public TextMesh[] Count;

	// Use this for initialization
	void OnEnable () {
		for (int i = 1; i < Count.Length; i++) {
			Count[i].text = GameDataManager.Powers[i].ToString();
		}
	}
}
