/*
 * Loading screen that tints and spins two cogwheels, then loads the scene named in
 * GameDataManager.LoadSceneName asynchronously. Names starting with 'L', as LevelButton builds
 * them, get an orange tint and a 1.5 second wait. "MainMenu" gets blue and 5 seconds. Any other
 * name only spins.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Hourglass : MonoBehaviour {
    public Transform Cogwheel01;
    public Transform Cogwheel02;
    public Transform Logo;

    private float stime;

    void Start() {
        stime = Time.time;

        if (GameDataManager.LoadSceneName[0] == 'L') {
            SetChildColor(new Color32(255, 150, 0, 210));
            StartCoroutine("StartLevel");
        } else if (GameDataManager.LoadSceneName == "MainMenu") {
            SetChildColor(new Color32(110, 154, 209, 255));
            StartCoroutine("StartMainMenu");
        }
    }

    void Update() {
		// The wheels start after half a second, turning at 30 and -15 degrees per second.
		if ((Time.time - stime) > 0.5f)
		{
			Cogwheel01.localEulerAngles += new Vector3(0, 0, 30f * Time.deltaTime);
			Cogwheel02.localEulerAngles += new Vector3(0, 0, -(15f * Time.deltaTime));
		}
    }

    IEnumerator StartLevel() {
        yield return new WaitForSeconds(1.5f);
        AsyncOperation async = Application.LoadLevelAsync(GameDataManager.LoadSceneName);
        while(!async.isDone) {
            yield return true;
        }
    }

    IEnumerator StartMainMenu() {
        yield return new WaitForSeconds(5f);
        AsyncOperation async = Application.LoadLevelAsync("MainMenu");
        yield return async;
    }

    void SetChildColor(Color color) {
        Cogwheel01.gameObject.GetComponent<SpriteRenderer>().color = color;
        Cogwheel02.gameObject.GetComponent<SpriteRenderer>().color = color;
    }

    void SetChildPos() {
        this.transform.localPosition = new Vector3(0f,-2f, 7f);
        Logo.localPosition = new Vector3(0.1f,1f,6f);
    }
}
