/*
 * Counts down GameController.GC.LeftTime and shows it as mm:ss. A zero start hides the timer. Once
 * the time is below zero, OnLeftTimeOver is called every frame, and its StartGame guard acts only
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLeftTime : MonoBehaviour {
	public Text LeftTime;
	private float leftTime;
	private bool check = true;

	// Use this for initialization
	void Start () {
		leftTime = GameController.GC.LeftTime;
		if(leftTime == 0.0f){
			GetComponent<Image>().enabled = false;
			check = false;

			LeftTime.text = string.Empty;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!check)
			return;

		leftTime -= Time.deltaTime;

		//display time
		if (leftTime >= 0.0f) {
			// The cast happens before the division. For example, 125.7 seconds becomes 125, which
			// displays as 02:05.
			int minutes = (int)leftTime / 60;
			int seconds = (int)leftTime % 60;
			LeftTime.text = string.Format("{0:D2}:{1:D2}", minutes, seconds);
		} else {
			GameController.GC.OnLeftTimeOver();
		}

	}
}
