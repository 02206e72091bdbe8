/*
 * Tilts each gift randomly, 10 to 79 degrees per axis, and plays its clip on collision when sound
 * is enabled and the source is silent.
 */
using UnityEngine;

public class GiftAction : MonoBehaviour {
	public AudioClip Gift;

	// Use this for initialization
	void Start () {
		transform.localEulerAngles = new Vector3(Random.Range(10,80),Random.Range(10,80),Random.Range(10,80));
	}

	void OnCollisionEnter(Collision collision){
		GiftSound ();
	}
	
	void GiftSound(){
		if (!GameDataManager.Sound){
			return;
			}
		if (!GetComponent<AudioSource>().isPlaying){
			GetComponent<AudioSource>().PlayOneShot(Gift);
		}
	}
}
