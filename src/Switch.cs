/*
 * A switch that is armed by OnSwitch. Once armed, a particle collision from a BOMB-tagged object
 * triggers the Bridge or Elevator two levels up, depending on the Bridge flag.
 */
using UnityEngine;

public class Switch : MonoBehaviour {
	
	public bool Bridge = true;

	private bool expload;
	private GameObject bomb;
	
	public void OnSwitch() {
		expload = true;
	}
	/// <summary>
	/// Raises the particle collision event.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnParticleCollision(GameObject other) {
		if (other.tag == "BOMB" && expload) {
			// Remembers the last bomb, so repeated particle hits from the same bomb trigger only
			// once.
			if (bomb && bomb == other) {
				return;
			}
			bomb = other;
			if (Bridge) {
				Debug.Log("Bridge OnSwitch");
				transform.parent.parent.GetComponent<Bridge>().OnSwitch();
			} else {
				Debug.Log("Elevator OnSwitch");
				transform.parent.parent.GetComponent<Elevator>().OnSwitch();
			}
		}
	}
}
