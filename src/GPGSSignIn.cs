/*
 * Drives a sign-in button whose Image is drawn at half alpha while GPGSManager reports signed in
 * and white otherwise, and whose scale pulses while signed out. The button handler toggles
 * sign-in. On sign-in it calls OnAppFocus(false) on the MENU_CAMERA object's MenuCameraMove, then
 * starts a coroutine that waits on NetworkCheck, then on sign-in or failure, then on a WebData
 * post, and finally calls OnAppFocus(true). NetworkCheck and WebData must sit on this same
 * GameObject.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GPGSSignIn : MonoBehaviour
{
    private float stime = 0.0f;
    private WebData webData;
    private NetworkCheck checkConnect;

    void Start()
    {
        if (GPGSManager.IsSignIn)
        {
            gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 128);
        }
        else
        {
            gameObject.GetComponent<Image>().color = Color.white;
        }

        checkConnect = gameObject.GetComponent<NetworkCheck>();
        webData = gameObject.GetComponent<WebData>();

    }

    void Update()
    {
        stime += Time.deltaTime;

        if (!GPGSManager.IsSignIn)
        {
            // Alternates grow and shrink every half second: stime 1.2 gives 2 (even, grow), 0.7
            // gives 1 (odd, shrink), each phase changing scale by about 0.15.
            int halfSeconds = (int)(stime / 0.5f);

            if (halfSeconds % 2 == 0)
            {
                float scale_s = 0.3f * Time.deltaTime;
                transform.localScale += new Vector3(scale_s, scale_s, scale_s);
            }
            else
            {
                float scale_s1 = 0.3f * Time.deltaTime;
                transform.localScale -= new Vector3(scale_s1, scale_s1, scale_s1);
            }
            gameObject.GetComponent<Image>().color = Color.white;
        }
        else
        {
            gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 128);
        }

    }

    public void OnGPGS_SignIn()//버튼 연결
    {
        // Without a connection the button does nothing, so neither sign-in nor sign-out happens
        // offline.
        if (!checkConnect.IsConnect)
            return;

        if (!GPGSManager.IsSignIn)
        {
            GameObject obj = GameObject.FindGameObjectWithTag("MENU_CAMERA");
            obj.GetComponent<MenuCameraMove>().OnAppFocus(false);

            GPGSManager.SignIn();
            GameDataManager.GPGSLogin = true;
            gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 128);
            StartCoroutine("StartGPGSLogin");
        }
        else
        {
            GPGSManager.SignOut();
            GameDataManager.GPGSLogin = false;
            gameObject.GetComponent<Image>().color = Color.white;
        }
    }

    IEnumerator StartGPGSLogin()
    {
        // Polls once a second until the network check has finished, since IsConnect is only read
        // after that.
        while (!checkConnect.IsChecked) 
            yield return new WaitForSeconds(1.0f);

        if (checkConnect.IsConnect)
        {
            Debug.Log("GPGS Login state");
            // Yields one frame per check; a LoginFail ends the wait and restores the signed-out
            // flag and white colour.
            while (!GPGSManager.IsSignIn) //로그인이 다 되었다면 그 다음을 해준다.
            {
                yield return null;
                if (GPGSManager.LoginFail)
                {
                    GameDataManager.GPGSLogin = false;
                    gameObject.GetComponent<Image>().color = Color.white;
                    break;
                }
            }

            if (!GPGSManager.LoginFail && GPGSManager.IsSignIn)
            {
                Debug.Log("GPGS Login ok");

                webData.Post(0);
                Debug.Log("GPGS Login WebData");
                // Yields each frame until GetStatus reports true; the coroutine stays here until
                // then.
                while (!(webData == null)) //로딩할 때까지 무한으로 
                {
                    if (!webData.GetStatus())
                        yield return null;
                    else
                        break;
                }
                Debug.Log("GPGS webData ok");

            }
        }


        // Reached after no connection, a failed login or a finished post, so the camera call made
        // before sign-in is always undone here.
        GameObject gobj = GameObject.FindGameObjectWithTag("MENU_CAMERA");
        gobj.GetComponent<MenuCameraMove>().OnAppFocus(true);
    }
}
