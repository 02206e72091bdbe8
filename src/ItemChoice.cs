/*
 * Enlarges this item to 2.2 while it is within 0.3 units of _Target on x, otherwise sets it to
 * 1.5. The sound plays once per entry.
 */
using UnityEngine;

public class ItemChoice : MonoBehaviour {
	public Transform _Target;
	public AudioClip Choice;
	private bool play;

	void Update () {
		float gap = transform.position.x - _Target.position.x;

		if (Mathf.Abs (gap) < 0.3f) {
			if (!play){
			play = true;
			ChoiceSound();
			}
			transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
		} else {
			play = false;
			transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
	}

	void ChoiceSound(){
		if (!GameDataManager.Sound){
			return;
		}
		if (!GetComponent<AudioSource>().isPlaying){
			GetComponent<AudioSource>().PlayOneShot(Choice);
		}
	}
}
