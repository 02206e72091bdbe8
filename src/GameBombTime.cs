/*
 * Counts down a cooldown for the poop button. A click while ready calls
 * PlayerController.ButtonPoopClick, hides the image and sets stime to 10 minus
 * GameDataManager.CurrentTime. Update shows the whole seconds left and re-arms the button at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBombTime : MonoBehaviour 
{
    public Text TimeText;
    public GameObject PoopImage;
    
    private GameObject Player;
    private float stime = 0.0f;
    bool poop = true;

    void Start()
    {

    }
    void Update()
    {
        // The cast truncates, so 3.7 shows "03" and anything under one second counts as zero,
        // re-arming the button once stime drops below 1.
        int seconds = (int)stime;
        if (seconds <= 0)
        {
            seconds = 0;
            TimeText.text = string.Empty;
            PoopImage.SetActive(true);
        }
        else
        {
            TimeText.text = string.Format("{0:D2}", seconds);
        }
        if (seconds <= 0)
            poop = true;

        stime -= Time.deltaTime;
    }

    public void OnPoopButtonClick()
    {
        if (poop)
        {
            if(Player == null) {
                Player = GameController.GC.PlayerCharacter;
            }
            poop = false;
            PoopImage.SetActive(false);
            Player.GetComponent<PlayerController>().ButtonPoopClick();
            stime = 10 - GameDataManager.CurrentTime;
        }
    }
}
