/*
 * Runs the in-app purchase screen. Start localizes the labels, maps six store SKUs and initializes
 * OpenIAB, while OnEnable and OnDisable attach and detach the billing event handlers and pause or
 * resume the menu camera. Once billing is supported, an inventory query fills the price labels.
 * Each buy handler needs a sign-in and initialized billing, records the chosen item in `state`,
 * then buys or consumes. Character purchases are posted to WebData at once, bomb purchases are
 * saved, consumed and then posted, and CheckPurchase applies the server reply and shows the
 * result.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using OnePF;

public class CartController : MonoBehaviour
{
	/// <summary>
	/// SKU01 to SKU03 are posted straight to the server after purchase, and CheckPurchase then sets
	/// Characters[16] to Characters[18] for them.
	/// </summary>
	private const string SKU01 = "poopbomb.character.lion";
	private const string SKU02 = "poopbomb.character.giraffe";
	private const string SKU03 = "poopbomb.character.robot";

	/// <summary>
	/// SKU04 to SKU06 are consumed after purchase, and CheckPurchase adds bomb counts for them.
	/// </summary>
	private const string SKU04 = "poopbomb.bomb.allset";
	private const string SKU05 = "poopbomb.bomb.powerset";
	private const string SKU06 = "poopbomb.bomb.timeset";

	/// <summary>
	/// Dialog shown by InAppItem when not signed in, and hidden by OnCancel or a successful login.
	/// </summary>
	public GameObject GPGSDlg;
	/// <summary>
	/// Start fills indexes 0 to 6, so the array needs at least seven entries. CostText needs six,
	/// in SKU01 to SKU06 order.
	/// </summary>
	public Text[] Messages;
	public Text[] CostText;
	public GameObject CartMsg;
	public Text MsgText;
	/// <summary>
	/// Index i matches Characters[16 + i], so buttons 0 to 2 belong to SKU01 to SKU03.
	/// </summary>
	public GameObject[] BuyButtons;
	
	/// <summary>
	/// Set only by billingSupportedEvent, and the buy handlers return silently until then.
	/// </summary>
	private bool _isInitialized;
	/// <summary>
	/// Set by a successful inventory query, and OnGPGSLgin ignores presses while it is null.
	/// </summary>
	private Inventory _inventory;
	private WebData webData;
	/// <summary>
	/// Holds 1 to 6 for SKU01 to SKU06 of the last buy press and stays 0 before the first press.
	/// The success handlers and CheckPurchase branch on it, and it is sent to WebData.Post as the
	/// request kind.
	/// </summary>
	private int state;
	/// <summary>
	/// Holds the Purchase rebuilt from the saved string when a saved bomb purchase is consumed.
	/// </summary>
	private Purchase consumePurchase;

	void Start() 
	{
		LangXML lang = new LangXML();

		Messages[0].text = lang.GetNode("cart_title");
		Messages[1].text = lang.GetNode("bomb_allitem");
		Messages[2].text = lang.GetNode("bomb_power");
		Messages[3].text = lang.GetNode("bomb_time");
		Messages[4].text = lang.GetNode("gpgs_dlg_msg");
		Messages[5].text = lang.GetNode("gpgs_dlg_login");
		Messages[6].text = lang.GetNode("gpgs_dlg_cancel");

		// Each SKU maps to the same id on the Google store.
		OpenIAB.mapSku(SKU01, OpenIAB_Android.STORE_GOOGLE, SKU01);
		OpenIAB.mapSku(SKU02, OpenIAB_Android.STORE_GOOGLE, SKU02);
		OpenIAB.mapSku(SKU03, OpenIAB_Android.STORE_GOOGLE, SKU03);
		OpenIAB.mapSku(SKU04, OpenIAB_Android.STORE_GOOGLE, SKU04);
		OpenIAB.mapSku(SKU05, OpenIAB_Android.STORE_GOOGLE, SKU05);
		OpenIAB.mapSku(SKU06, OpenIAB_Android.STORE_GOOGLE, SKU06);

		string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		
		var opts = new Options();
		opts.checkInventoryTimeoutMs = 20000;
		opts.discoveryTimeoutMs = 10000;
		// Inventory is queried separately, in billingSupportedEvent, once billing is confirmed.
		opts.checkInventory = false;
		opts.verifyMode = OptionsVerifyMode.VERIFY_SKIP;
		opts.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, key);
		opts.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

		// The outcome arrives through billingSupportedEvent or billingNotSupportedEvent. OnEnable
		// has already subscribed them, since Unity runs OnEnable before Start.
		OpenIAB.init(opts);

		// WebData must sit on the same GameObject, because both the login post and the purchase
		// records use it.
		webData = GetComponent<WebData>();
	}

	private void OnEnable()
	{
		//Camera 중지(Menu 씬)
		GameObject MenuCamera = GameObject.FindGameObjectWithTag("MENU_CAMERA");
		// The tagged object must carry MenuCameraMove. The camera stays paused until OnDisable
		// resumes it.
		MenuCameraMove menuCameraMove = MenuCamera.GetComponent<MenuCameraMove>();
		menuCameraMove.OnAppFocus(false);

		// Handlers are removed in OnDisable, so a hidden cart gets no billing callbacks and
		// re-enabling it does not attach them twice.
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

		for(int i=0; i<BuyButtons.Length; i++)
		{
			// Example: when Characters[17] is already true, BuyButtons[1] is hidden.
			if(GameDataManager.Characters[16+i])
			{
				BuyButtons[i].SetActive(false);
			}
		}
	}

	void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

		//Camera 작동(Menu 씬)
		GameObject MenuCamera = GameObject.FindGameObjectWithTag("MENU_CAMERA");
		MenuCameraMove menuCameraMove = MenuCamera.GetComponent<MenuCameraMove>();
		menuCameraMove.OnAppFocus(true);
	}

	/* Google Play Game Login */
	public	void	OnGPGSLgin()
	{
		// The login only starts after prices have loaded. Before that, the press does nothing.
		if(_inventory != null)
		{
			GPGSManager.SignIn();
			GameDataManager.GPGSLogin = true;

			StartCoroutine("StartGPGSLogin");
		}
	}

	/// <summary>
	/// Polls every 0.5 seconds until sign-in succeeds or LoginFail is set. On success it closes the
	/// dialog, sends WebData.Post(0) and waits until GetStatus reports true.
	/// </summary>
	IEnumerator		StartGPGSLogin()
	{
		while(GPGSManager.IsSignIn == false)
		{
			yield return new WaitForSeconds(0.5f);

			// Checked after each wait, so a failed login ends the loop instead of polling forever.
			if(GPGSManager.LoginFail == true)
				break;
		}

		if(GPGSManager.LoginFail == false && GPGSManager.IsSignIn == true)
		{
			GPGSDlg.SetActive(false);
			Debug.Log("GPGS Login ok");

			webData.Post (0);
			Debug.Log("GPGS Login WebData");

			while(webData != null && webData.GetStatus() == false)
			{
				yield return null;
			}
			Debug.Log("GPGS webData ok");
		}
	}
	/* Google Play Game Login */

	public	void	OnCancel()
	{
		GPGSDlg.SetActive(false);
	}

	/// <summary>
	/// Every buy handler calls this before checking _isInitialized, so the sign-in dialog can
	/// appear even before billing is ready.
	/// </summary>
	bool	InAppItem()
	{
		if(GPGSManager.IsSignIn == false)
		{
			GPGSDlg.SetActive(true);
			return false;
		}

		return true;
	}

	public	void	OnCharacter01()
	{
		if(InAppItem() == false)
			return;

		if(_isInitialized == false)
			return;

		// state is set before the purchase call because purchaseSucceededEvent reads it to pick
		// the character or bomb path.
		state = 1;
		OpenIAB.purchaseProduct(SKU01, "");
	}

	public	void	OnCharacter02()
	{
		if(InAppItem() == false)
			return;

		if(_isInitialized == false)
			return;

		state = 2;
		OpenIAB.purchaseProduct(SKU02, "");
	}

	public	void	OnCharacter03()
	{
		if(InAppItem() == false)
			return;

		if(_isInitialized == false)
			return;

		state = 3;
		OpenIAB.purchaseProduct(SKU03, "");
	}

	public	void	OnBomb01()
	{
		if(InAppItem() == false)
			return;

		if(_isInitialized == false)
			return;

		// CheckPurchase grants by state, so after a saved purchase is consumed, the reward follows
		// the button pressed now.
		state = 4;

		//consume
		string savePurchase = GameDataManager.LoadPurchase ();

		// A saved string of 50 characters or fewer, including an empty one, counts as no pending
		// purchase. Example: a 30-character value leads to a new SKU04 purchase.
		if(savePurchase.Length > 50)
		{
			consumePurchase = new Purchase(savePurchase);
			OpenIAB.consumeProduct(consumePurchase);
		}
		else
		{
			OpenIAB.purchaseProduct(SKU04, "");
		}
	}

	public	void	OnBomb02()
	{
		if(InAppItem() == false)
			return;

		if(_isInitialized == false)
			return;

		// Same flow as OnBomb01, with state 5 and SKU05.
		state = 5;

		//consume
		string savePurchase = GameDataManager.LoadPurchase (); 
		
		if(savePurchase.Length > 50)
		{
			consumePurchase = new Purchase(savePurchase);
			OpenIAB.consumeProduct(consumePurchase);
		}
		else
		{
			OpenIAB.purchaseProduct(SKU05, "");
		}

	}

	public	void	OnBomb03()
	{
		if(InAppItem() == false)
			return;

		if(_isInitialized == false)
			return;

		// Same flow as OnBomb01, with state 6 and SKU06.
		state = 6;

		//consume
		string savePurchase = GameDataManager.LoadPurchase (); 
		
		if(savePurchase.Length > 50)
		{
			consumePurchase = new Purchase(savePurchase);
			OpenIAB.consumeProduct(consumePurchase);
		}
		else
		{
			OpenIAB.purchaseProduct(SKU06, "");
		}
	}

	private void billingSupportedEvent()
	{
		_isInitialized = true;
		Debug.Log("billingSupportedEvent");
		// Queries all six SKUs. The prices come back in queryInventorySucceededEvent.
		OpenIAB.queryInventory(new string[] {SKU01, SKU02, SKU03, SKU04, SKU05, SKU06});
	}
	
	private void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: " + error);
		// Code 10 is above 8, so OnCartMsg shows the cart_06 text followed by [ER10].
		OnCartMsg(10, "billingNotSupportedEvent : " + error);
	}
	
	private void queryInventorySucceededEvent(Inventory inventory)
	{
		if(inventory != null) 
		{
			_inventory = inventory;

			// GetSkuDetails is read in SKU order, so CostText index k shows the price of
			// SKU0(k+1).
			CostText[0].text = inventory.GetSkuDetails(SKU01).Price;
			CostText[1].text = inventory.GetSkuDetails(SKU02).Price;
			CostText[2].text = inventory.GetSkuDetails(SKU03).Price;

			CostText[3].text = inventory.GetSkuDetails(SKU04).Price;
			CostText[4].text = inventory.GetSkuDetails(SKU05).Price;
			CostText[5].text = inventory.GetSkuDetails(SKU06).Price;
		}
	}

	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
		// 2000 falls back to the cart_06 text, with [ER2000] printed.
		OnCartMsg(2000, "queryInventoryFailedEvent : " + error);
	}
	
	private void purchaseSucceededEvent(Purchase purchase) 
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);

		// state 0 means no buy button was pressed, so the event is ignored.
		if(state > 0)
		{
			if(state >= 4 && state <= 6)
			{
				// The serialized purchase is saved before consuming. If the consume never
				// succeeds, the next bomb press finds the saved string (more than 50 characters)
				// and consumes it.
				GameDataManager.SavePurchase(purchase.Serialize());
				OpenIAB.consumeProduct(purchase);
			}
			else
			{
				Dictionary<string, string> parameters = new Dictionary<string, string>();

				long purchaseTime = purchase.PurchaseTime;
				// A missing time is replaced with the current Unix seconds: UTC ticks since
				// 1970-01-01 divided by 10,000,000 ticks per second. Example: a
				// 15,000,000,000-tick difference gives 1500.
				if(purchaseTime == 0)
				{
					DateTime UtcDateTime = new DateTime(1970, 1, 1);
					long unixUtcTime = DateTime.UtcNow.Ticks - UtcDateTime.Ticks;
					purchaseTime = unixUtcTime/10000000;
				}
				
				parameters.Add("OrderId", purchase.OrderId);
				parameters.Add("PackageName", purchase.PackageName);
				parameters.Add("PurchaseState", purchase.PurchaseState.ToString());
				parameters.Add("PurchaseTime", purchaseTime.ToString());
				parameters.Add("ProductId", purchase.Sku);
				parameters.Add("PurchaseToken", purchase.Token);
				
				
				webData.Post (state, parameters);

				// CheckPurchase waits for the server reply to this post before it grants anything.
				StartCoroutine(CheckPurchase());
			}
		}
	}
	
	private void purchaseFailedEvent(int errorCode, string errorMessage)
	{
		Debug.Log("purchaseFailedEvent: " + errorMessage);
		// The store's code passes through unchanged. Example: 1 shows the cart_01 text with [ER1].
		OnCartMsg(errorCode, "purchaseFailedEvent: " + errorMessage);
	}
	
	/// <summary>
	/// Used for the bomb path and for consuming saved purchases. It posts the same fields as the
	/// character path, deletes the saved purchase so the next bomb press buys anew, then checks the
	/// reply.
	/// </summary>
	private void consumePurchaseSucceededEvent(Purchase purchase) 
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		long purchaseTime = purchase.PurchaseTime;
		if(purchaseTime == 0)
		{
			DateTime UtcDateTime = new DateTime(1970, 1, 1);
			long unixUtcTime = DateTime.UtcNow.Ticks - UtcDateTime.Ticks;
			purchaseTime = unixUtcTime/10000000;
		}
		
		parameters.Add("OrderId", purchase.OrderId);
		parameters.Add("PackageName", purchase.PackageName);
		parameters.Add("PurchaseState", purchase.PurchaseState.ToString());
		parameters.Add("PurchaseTime", purchaseTime.ToString());
		parameters.Add("ProductId", purchase.Sku);
		parameters.Add("PurchaseToken", purchase.Token);
		
		
		webData.Post (state, parameters);

		//SavePurchaseData delete
		GameDataManager.DeletePurchase();

		StartCoroutine(CheckPurchase());
	}

	private void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
		// 3000 falls back to the cart_06 text, with [ER3000].
		OnCartMsg(3000, "consumePurchaseFailedEvent: " + error);
	}

	IEnumerator CheckPurchase()
	{
		// Polls every 0.8 seconds until WebData reports its request done.
		while(webData != null && webData.GetStatus() == false)
		{
			yield return new WaitForSeconds(0.8f);
			Debug.Log("CheckPurchase - Web Wait");
		}

		// A reply is applied only when WebData's result id equals the current state; otherwise it
		// is just logged.
		if(state == webData.GetResult())
		{
			string result = webData.ResultData();
			Debug.Log("Result = " + result);

			switch(state)
			{
			case 1:
				// Characters need '0' at both result[0] and result[2], while bombs need '0' then
				// '1'. The result must hold at least three characters.
				if(result[0] == '0' && result[2] == '0')
				{
					GameDataManager.Characters[16] = true;
				}
				break;
			case 2:
				if(result[0] == '0' && result[2] == '0')
				{
					GameDataManager.Characters[17] = true;
				}
				break;
			case 3:
				if(result[0] == '0' && result[2] == '0')
				{
					GameDataManager.Characters[18] = true;
				}
				break;
			case 4:
				if(result[0] == '0' && result[2] == '1')
				{
					// The loops start at 1, so Powers[0] and Times[0] never change. Example:
					// Powers {4, 2, 3} becomes {4, 8, 9} for state 4.
					for(int i=1; i<GameDataManager.Powers.Length; i++)
					{
						GameDataManager.Powers[i] += 6;
					}
					
					for(int i=1; i<GameDataManager.Times.Length; i++)
					{
						GameDataManager.Times[i] += 6;
					}
				}
				break;
			case 5:
				if(result[0] == '0' && result[2] == '1')
				{
					for(int i=1; i<GameDataManager.Powers.Length; i++)
					{
						GameDataManager.Powers[i] += 5;
					}
				}
				break;
			case 6:
				if(result[0] == '0' && result[2] == '1')
				{					
					for(int i=1; i<GameDataManager.Times.Length; i++)
					{
						GameDataManager.Times[i] += 5;
					}
				}
				break;
			}

			// Shown whenever the result id matched, whether or not the grant condition above held.
			OnCartFinish();
		}
		else
		{
			Debug.Log ("CheckPurchase - Error");
		}
	}

	public	void	OnCartMsgClose()
	{
		CartMsg.SetActive(false);
	}

	/*
	errorCode
	BILLING_RESPONSE_RESULT_OK = 0;					// success
	BILLING_RESPONSE_RESULT_USER_CANCELED = 1;		// 사용자 취소
	BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;// 결제 불가
	BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE = 4;	// 상품 불가
	BILLING_RESPONSE_RESULT_DEVELOPER_ERROR = 5;	// 개발자 사인 불일치(개발용 서명 키 등록)
	BILLING_RESPONSE_RESULT_ERROR = 6;				// Error
	*/
	private	void	OnCartMsg(int errorCode, string errorString)
	{
		// Codes above 8 use the cart_06 text, but the bracket still shows the original code. Codes
		// of 0 or below get no localized text.
		int code = errorCode;
		if(errorCode > 8)
		{
			code = 6;
		}

		string errorData = string.Empty;
		if(code > 0 && code <= 8)
		{
			// D2 pads to two digits, so code 6 becomes "cart_06".
			string strCode = string.Format("cart_{0:D2}", code);
			LangXML langXML = new LangXML ();
			errorData = langXML.GetNode(strCode);
		}

		if(errorString.Length > 0)
		{
			errorString = " - " + errorString;
		}

		// Example: code 1 with message "x" shows the cart_01 text, then " - purchaseFailedEvent: x
		// [ER1]".
		MsgText.text = errorData + errorString + " [ER" + errorCode.ToString() + "]";
		MsgText.alignment = TextAnchor.UpperLeft;
		CartMsg.SetActive(true);
	}

	private	void	OnCartFinish()
	{
		LangXML langXML = new LangXML ();
		MsgText.text = langXML.GetNode("cart_finish");
		// Centred, unlike the upper-left error text. Both share CartMsg, which OnCartMsgClose
		// hides.
		MsgText.alignment = TextAnchor.MiddleCenter;
		CartMsg.SetActive(true);
	}
}
