/*
 * Slides a quit panel in and out, and handles leaving the current scene. OpenWindow moves the
 * panel to its local origin. Escape or OnGamePlay slides it 670 units to the left, and the object
 * then deactivates itself. OnGameClose behaves differently by scene. In MainMenu it saves, signs
 * out and quits one second later. From other scenes it loads MainMenu, first consuming the
 * selected items when the scene name starts with 'L'. The dataSave flag lets only one save through
 * between a loss of focus and the next return of focus.
 */
using UnityEngine;
using System.Collections;

/*
UnityEngine.Application.loadedLevelName = MainMenu >> MainMenu
UnityEngine.Application.loadedLevelName = L01 - L20 >> Level
*/
public class GameClose : MonoBehaviour {
    public GameObject CloseWindow;
    public GameObject MainObject;

    //0.Main 윈도우
    //1.윈도우 열기
    //2.윈도우 닫기
    private int openWindow;
    //중복실행방지
    private bool dataSave;	

    // Update is called once per frame
    void Update () { 
        //뒤로가기 버튼을 눌렀을 때
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            openWindow = 2;
        }

        // Each frame moves the panel 1200 units per second. At 60 fps that is 20 units a frame, so
        // the 670-unit slide takes about 34 frames.
        switch (openWindow)
        {
            case 0:break;
            case 1:
                CloseWindow.transform.localPosition = Vector3.MoveTowards(CloseWindow.transform.localPosition, Vector3.zero, 1200 * Time.deltaTime);
                // The exact equality test works because MoveTowards returns the target itself once
                // the remaining distance fits in one step.
                if (CloseWindow.transform.localPosition == Vector3.zero)
                {
                    openWindow = 0;
                }
                break;
            case 2:
                CloseWindow.transform.localPosition = Vector3.MoveTowards(CloseWindow.transform.localPosition, Vector3.left*670, 1200 * Time.deltaTime);
                if (CloseWindow.transform.localPosition == Vector3.left * 670)
                {
                    openWindow = 0;
                    // Deactivating stops Update, so the state stays 0 until GameController
                    // reactivates the panel and calls OpenWindow.
                    this.gameObject.SetActive(false);
                }
                break;
        }
    }

    public void OnGameClose()
    {
        // Only the scene named exactly MainMenu quits the application. Every other scene returns
        // to MainMenu instead.
        if (Application.loadedLevelName == "MainMenu")
        {
            //데이타 저장
            OnDataSave();

            //구글로그인 끊기
            GPGSManager.SignOut();

            //유니티 종료
            StartCoroutine("ApplicationQuit");
        }
        else {
            //아이템 초기화
            if (Application.loadedLevelName[0] == 'L')
            {
                // Items are consumed before the scene change, while GameController.GC still
                // belongs to the running level. Its bombItem flag makes this a no-op if a
                // focus-loss save already consumed them.
                GameController.GC.OnSetBombItem();
            }
            Application.LoadLevel("MainMenu");
        }
    }

    IEnumerator ApplicationQuit()
    {
        // Application.Quit runs one second after the save and sign-out calls were made.
        yield return new WaitForSeconds(1);

        Application.Quit();
    }

    public void OnGamePlay()
    {
        openWindow = 2;
    }

    public void OpenWindow()
    {
        openWindow = 1;
    }

    void OnApplicationFocus(bool focusStatus)
    {        
        if (!focusStatus)
        {
            Debug.Log("GameClose OnApplicationFocus = false");
            OnDataSave();
        }
        else
        {
            // Regaining focus clears the guard, so the next loss of focus saves again.
            dataSave = false;
        }
    }

    void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit()");
    }

    void OnDataSave()
    {
        // Prevents a second write when OnGameClose and a loss of focus both save before focus
        // returns.
        if (dataSave)
        {
            return;
        }

        Debug.Log("GameClose dataSave = " + dataSave);
        dataSave = true;

        //데이타 저장
        GameDataManager.WriteData();

        //구글 로그인이면 데이타 저장
        if (GPGSManager.IsSignIn)
        {
            WebData webData = MainObject.GetComponent<WebData>();
            webData.Post(7);
        }
    }
}
