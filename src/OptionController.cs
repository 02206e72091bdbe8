/*
 * Slide-out options panel for sound, notifications and the cart. Start fills the localized labels,
 * reflects the current Sound and Notify settings, and records the closed position and an open one
 * 240 local units to the right. OnOpenClose flips the target and Update moves the panel toward it
 * at 500 units per second until it arrives. OnSound and OnNotify flip the global flags, indicator
 * objects and labels; turning notifications on or off also posts or removes a message through
 * AndroidManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionController : MonoBehaviour
{
	public GameObject 	CloseSound;
	public GameObject 	CloseNotify;
	public GameObject	Cart;
	public Text[]		OptionsText;

	/// <summary>
	/// Base labels kept apart from the on/off suffix, so each update rebuilds the text instead of
	/// appending to it.
	/// </summary>
	private string[]	options;
	private string[]	onoff;

	private bool		open	= false;
	private bool		action	= false;
	/// <summary>
	/// Both positions come from the panel's position at Start, so the panel must start closed.
	/// </summary>
	private Vector3		openPos		= Vector3.zero;
	private Vector3		closePos	= Vector3.zero;

	void Start()
	{
		LangXML lang		= new LangXML();
		OptionsText[0].text	= lang.GetNode("option_sound");
		OptionsText[1].text	= lang.GetNode("option_notify");
		OptionsText[2].text	= lang.GetNode("option_cart");

		options				= new string[2];
		options[0]			= lang.GetNode("option_sound");
		options[1]			= lang.GetNode("option_notify");

		onoff				= new string[2];
		onoff[0]			= lang.GetNode("option_on");
		onoff[1]			= lang.GetNode("option_off");

		if(!GameDataManager.Sound)
		{
			CloseSound.SetActive(false);
			SetSoundOnoff(false);
		}
		else
		{
			SetSoundOnoff(true);
		}
		
		if(GameDataManager.Notify == false)
		{
			CloseNotify.SetActive(false);
			SetNotifyOnoff(false);
		}
		else
		{
			SetNotifyOnoff(true);
		}

		openPos		= transform.localPosition;
		openPos.x	+= 240;
		closePos		= transform.localPosition;
	}

	void Update()
	{
		if(!action)	return;
		if(open)
		{
			transform.localPosition	= Vector3.MoveTowards(transform.localPosition, openPos, Time.deltaTime * 500); 
			// MoveTowards lands exactly on the target, so the equality check ends the motion.
			if(transform.localPosition == openPos)		action	= false;
		}
		else
		{
			transform.localPosition	= Vector3.MoveTowards(transform.localPosition, closePos, Time.deltaTime * 500); 
			if(transform.localPosition == closePos)		action	= false;
		}
	}
	public void OnOpenClose()
	{
		if(open)	open	= false;
		else		open	= true;
		action	= true;
	}

	public void OnSound()
	{
		if(GameDataManager.Sound)
		{
			GameDataManager.Sound	= false;
			CloseSound.SetActive(false);
			SetSoundOnoff(false);
			Debug.Log("Sound Close");
		}
		else
		{
			GameDataManager.Sound	= true;
			CloseSound.SetActive(true);
			SetSoundOnoff(true);
			Debug.Log("Sound Open");
		}
	}

	public void OnNotify()
	{
		if(GameDataManager.Notify)
		{
			GameDataManager.Notify	= false;
			CloseNotify.SetActive(false);

			SetNotifyOnoff(false);
			AndroidManager android		= new AndroidManager();
			android.DelMessage();
			android.Destroy();

			Debug.Log("Nofity Close");
		}
		else
		{
			GameDataManager.Notify	= true;
			CloseNotify.SetActive(true);
			
			SetNotifyOnoff(true);
			LangXML lang				= new LangXML();
			AndroidManager android		= new AndroidManager();
			// The last argument evaluates to 86,340,000.
			android.PutMessage(lang.GetNode("gift_msg_title"), lang.GetNode("gift_msg_context"), lang.GetNode("app_title"), 1000*60*60*24-1000*60);
			android.Destroy();

			Debug.Log("Nofity Open");
		}
	}

	string SetOnOff(bool state)
	{
		// onoff holds the "on" text at index 0 and the "off" text at index 1.
		if(state)	return onoff[0];
		else		return onoff[1];
	}

	void SetSoundOnoff(bool state)
	{
		string context	= options[0];
		context	+= SetOnOff(state);
		OptionsText[0].text	= context;
	}
	void SetNotifyOnoff(bool state)
	{
		string context	= options[1];
		context	+= SetOnOff(state);
		OptionsText[1].text	= context;
	}
}
