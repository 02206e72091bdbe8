/*
 * Toggles a global pause by switching Time.timeScale between 0 and 1, hiding ImageStop while
 * paused.
 */
using UnityEngine;

public class GamePlayStop : MonoBehaviour {
	public GameObject ImageStop;
	private bool stop;

	public void OnButtonPlayStop()
	{
		if (!stop) {
			stop = true;
			Time.timeScale = 0.0f;
			ImageStop.active = false;
			return;
		}
		stop = false;
		Time.timeScale = 1f;
		ImageStop.active = true;
	}
}
