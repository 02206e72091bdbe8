/*
 * Button handlers that forward decoration requests to GPGSManager: set decoration 1, show all, or
 * write the loaded list into Msg.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPGS_Charecter : MonoBehaviour {

    public Text Msg;

    public void OnCharecter01()
    {
        GPGSManager.SetDecoration(1);
    }
    public void OnAllCharecters()
    {
        GPGSManager.ShowDecorations();
    }
    public void OnLoadCharecter()
    {
        string dec = GPGSManager.GetDecorations();
        Msg.text = dec;
    }
}
