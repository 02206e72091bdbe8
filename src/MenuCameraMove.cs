/*
 * Runs the main menu camera and screens. SetMenu shows one canvas per MENU_ITEM, and on the
 * character, power and time screens a one-finger drag pans the camera along x, with flick momentum
 * and snapping to slots 3 units apart. The chosen slot is read back as camera x / 3, and each
 * Finish handler checks it against GameDataManager before committing it and returning to MAIN.
 * Start loads the localized title and restores the power and time labels; losing focus saves data
 * and signs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCameraMove : MonoBehaviour
{
	public GameObject[]		Canvas;
	public GameObject[]		MenuItems;
	public GameObject		CloseWindow;
	public GameObject		OptionPanel;
	public GameObject[]		NameCost;

	public Text				AppTitle;
	public Text				PowerText;
	public Text				TimeText;

	/// <summary>
	/// IDLE makes the drag handlers ignore all input, WAIT waits for a press and CLICK means a drag
	/// is in progress.
	/// </summary>
	public enum	 SCREEN_EVENT_TYPE		{ IDLE = 0, WAIT, CLICK, DRAG };

	private MENU_ITEM		menuItem; 
	private SCREEN_EVENT_TYPE		screen_event_type = SCREEN_EVENT_TYPE.WAIT;
	private Vector3		clickPos   = Vector3.zero;
	private Vector3		CurrentPos = Vector3.zero;
	/// <summary>
	/// Right bound for the camera x while dragging, set by each screen's On handler; the left bound
	/// is always 0.
	/// </summary>
	private float		ItemAreaXMax;
	/// <summary>
	/// Flick velocity: applied each frame and shrunk until it falls below a threshold, then
	/// cleared.
	/// </summary>
	private Vector3		autoMoveWay	  = Vector3.zero;
	/// <summary>
	/// Set through OnAppFocus; while false, losing focus does not save or sign out.
	/// </summary>
	private bool		focusState	  = true;
	private int			touchCount;

	private GameObject[]	nameCost;



	// Use this for initialization
	void Start()
	{
		LangXML lang	= new LangXML();
		AppTitle.text	= lang.GetNode("app_title");
		AppTitle.fontSize	= 80;
		// The title uses size 80 for Korean and 75 for every other system language.
		if(Application.systemLanguage != SystemLanguage.Korean)
			AppTitle.fontSize	= 75;

		SetPower();
		SetTime();
	}
	
	// Update is called once per frame
	void Update()
	{
		// Only the three scrolling screens read drag input; MAIN and CART ignore it.
		switch(menuItem)
		{
		case MENU_ITEM.MAIN:
			break;
		case MENU_ITEM.CHARECTER:
		case MENU_ITEM.POWER:
		case MENU_ITEM.TIME:
			OnItemTouchCamera();
			break;
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			CloseWindow.SetActive(true);
			CloseWindow.GetComponent<GameClose>().OpenWindow();
		}
	}

	/// <summary>
	/// Mouse form of OnItemTouchCamera with the same drag, flick and snap steps, using a slower
	/// decay of 0.96 per frame.
	/// </summary>
	void OnItemMouseCamera()
	{
		if(screen_event_type == SCREEN_EVENT_TYPE.IDLE)
			return;

		if(Input.GetMouseButtonDown(0))
		{
			screen_event_type   = SCREEN_EVENT_TYPE.CLICK;
			clickPos            = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		}

		if(screen_event_type == SCREEN_EVENT_TYPE.CLICK)
		{
			CurrentPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			if(clickPos != CurrentPos)
			{
				Vector3 move	= CurrentPos - clickPos;
				Vector3 campos	= Vector3.zero;
				// The camera moves opposite to the pointer so the items follow the drag, then x is
				// clamped to 0..ItemAreaXMax.
				campos.x		= transform.position.x - move.x;
				if(campos.x > ItemAreaXMax)	campos.x	= ItemAreaXMax;
				if(campos.x < 0)			campos.x	= 0f;
				transform.position	= campos;
			}
		}

		if(Input.GetMouseButtonUp(0) && screen_event_type == SCREEN_EVENT_TYPE.CLICK)
		{
			Vector3 endPos  = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			if(CurrentPos != endPos)
			{
				// The flick velocity is the distance between the last drag position and the
				// release point.
				autoMoveWay = endPos - CurrentPos;
			}
			// A release with almost no movement snaps right away instead of coasting.
			if(autoMoveWay.sqrMagnitude < 0.001f)
			{
				SetPosition();
				autoMoveWay.Set(0f, 0f, 0f);
			}
			screen_event_type   = SCREEN_EVENT_TYPE.WAIT;
		}

		if(autoMoveWay.sqrMagnitude > 0.001f)
		{
			transform.Translate(autoMoveWay.x, 0, 0, Space.World);		// World
			autoMoveWay *= 0.96f;

			// Coasting stops once the camera passes either bound or slows below 0.002 squared,
			// then snaps to the nearest slot.
			if(transform.position.x > ItemAreaXMax || (transform.position.x < 0 || autoMoveWay.sqrMagnitude < 0.002f))
			{
				autoMoveWay.Set(0f, 0f, 0f);
				SetPosition();
				screen_event_type = SCREEN_EVENT_TYPE.WAIT;
			}
		}
	}

	/// <summary>
	/// Rounds the camera x to the nearest multiple of 3. For x = 7.8, j = 2 and the remainder 1.8
	/// exceeds 1.5, so x becomes 9; for x = 4.4 it becomes 3; a small overshoot such as -0.5 gives
	/// 0.
	/// </summary>
	void SetPosition()
	{
		Vector3 pos	= transform.position;
		float	x	= pos.x;
		int		j	= (int)x / 3;
		float	remainder	= x - j * 3;
		if(remainder > 1.5f)	j++;
		pos.x		= j * 3;
		transform.position	= pos;
	}

	void OnItemTouchCamera()
	{
		if(screen_event_type == SCREEN_EVENT_TYPE.IDLE)
			return;

		if(Input.touchCount > 0)
		{
			// Only the first touch is tracked; other fingers are ignored.
			Touch t = Input.GetTouch(0);

			if (t.phase == TouchPhase.Began)
			{
				screen_event_type   = SCREEN_EVENT_TYPE.CLICK;
				clickPos = Camera.main.ScreenToWorldPoint(new Vector3(t.position.x, t.position.y, 0));
			}
			if(screen_event_type == SCREEN_EVENT_TYPE.CLICK)
			{
				CurrentPos = Camera.main.ScreenToWorldPoint(new Vector3(t.position.x, t.position.y, 0f));
				if(clickPos != CurrentPos)
				{
					Vector3 move = CurrentPos - clickPos;
					Vector3 campos	= Vector3.zero;
					campos.x		= transform.position.x - move.x;
					if(campos.x > ItemAreaXMax)	campos.x	= ItemAreaXMax;
					if(campos.x < 0)			campos.x	= 0f;
					transform.position	= campos;
				}
			}
			if(t.phase == TouchPhase.Ended && screen_event_type == SCREEN_EVENT_TYPE.CLICK)
			{
				Vector3 endPos  = Camera.main.ScreenToWorldPoint(new Vector3(t.position.x, t.position.y, 0));
				if(CurrentPos != endPos)
				{
					autoMoveWay = endPos - CurrentPos;
				}
				if(autoMoveWay.sqrMagnitude < 0.001f)
				{
					SetPosition();
					autoMoveWay.Set(0f, 0f, 0f);
				}
				screen_event_type   = SCREEN_EVENT_TYPE.WAIT;
			}
		}
		if(autoMoveWay.sqrMagnitude > 0.001f)
		{
			transform.Translate(autoMoveWay.x, 0, 0, Space.World);		// World
			// Touch flicks decay by 0.9 per frame, faster than the mouse form.
			autoMoveWay *= 0.9f;

			if(transform.position.x > ItemAreaXMax || (transform.position.x < 0 || autoMoveWay.sqrMagnitude < 0.002f))
			{
				autoMoveWay.Set(0f, 0f, 0f);
				SetPosition();
				screen_event_type = SCREEN_EVENT_TYPE.WAIT;
			}
		}
	}

	void SetMenu(MENU_ITEM item)
	{
		menuItem	= item;

		switch(menuItem)
		{
		case MENU_ITEM.MAIN:
			ActiveCanvas(0);
			break;
		case MENU_ITEM.CHARECTER:
			ActiveCanvas(1);	break;
		case MENU_ITEM.POWER:
			ActiveCanvas(2);	break;
		case MENU_ITEM.TIME:	
			ActiveCanvas(3);	break;
		case MENU_ITEM.CART:	
			ActiveCanvas(4);	break;
		}
	}

	/// <summary>
	/// Canvas and MenuItems are indexed in parallel, so MenuItems needs at least as many entries as
	/// Canvas.
	/// </summary>
	void ActiveCanvas(int canvas)
	{
		for(int i = 0; i < Canvas.Length; ++i)
		{
			if(i == canvas)
			{
				Canvas[i].SetActive(true);
				MenuItems[i].SetActive(true);
			}
			else
			{
				Canvas[i].SetActive(false);
				MenuItems[i].SetActive(false);
			}
		}
	}

	public void OnMainMenu()
	{
		SetMenu(MENU_ITEM.MAIN);
	}

	public void OnCharacter()
	{
		Debug.Log("OnCharacter()");
		SetMenu(MENU_ITEM.CHARECTER);
		
		GameObject[] playerObjs	= GameObject.FindGameObjectsWithTag("Player");
		// One slot per object tagged Player, up to the last index, Length-1.
		ItemAreaXMax			= (playerObjs.Length - 1) * 3;
		// The camera starts on the slot of the current character, 3 units per index.
		transform.position		= new Vector3(GameDataManager.CurrentCharacter * 3, 0, 0);

		SetNameCostActive(true);

		screen_event_type		= SCREEN_EVENT_TYPE.WAIT;
	}
	public void OnCharacterFinish()
	{
		SetNameCostActive(false);

		// Camera x is a multiple of 3 after snapping, so this division gives the slot index
		// directly.
		int index		= (int)transform.position.x / 3;
		// An owned character is selected; one listed in InApp opens the cart instead; any other
		// leaves the screen unchanged.
		if(GameDataManager.Characters[index])
		{
			GameDataManager.CurrentCharacter	= index;
		}
		else
		{
			if(CheckInApp(index))
			{
				Debug.Log("인앱 구매 화면 출력");
				transform.position = Vector3.zero;

				SetMenu(MENU_ITEM.CART);
				return;
			}

			Debug.Log("케릭터 사용 불가");
			return;
		}

		transform.position = Vector3.zero;
		SetMenu(MENU_ITEM.MAIN);
	}
	public void OnPower()
	{
		SetMenu(MENU_ITEM.POWER);
		
		// Allows indices 0 to 9, one per entry of Powers.
		ItemAreaXMax			= 9 * 3;
		transform.position		= new Vector3(GameDataManager.CurrentPower * 3, 0, 0);
		screen_event_type		= SCREEN_EVENT_TYPE.WAIT;
	}
	public void OnPowerFinish()
	{
		int index		= (int)transform.position.x / 3;
		// A power whose count is 0 or below is refused and the power screen stays open.
		if(GameDataManager.Powers[index] <= 0)
		{
			Debug.Log("파워 사용 불가");
			return;
		}
		GameDataManager.CurrentPower	= index;
		SetPowerText();

		transform.position = Vector3.zero;
		SetMenu(MENU_ITEM.MAIN);
	}

	void SetPower()
	{
		// Index 0 is left as it is; any other index falls back to 0 once its count is used up.
		if(GameDataManager.CurrentPower == 0)	return;
		if(GameDataManager.Powers[GameDataManager.CurrentPower] <= 0)
		{
			GameDataManager.CurrentPower	= 0;
		}
		SetPowerText();
	}

	void SetPowerText()
	{
		// The label shows index + 1, so index 2 shows "3m".
		int index	= GameDataManager.CurrentPower + 1;
		PowerText.text	= index.ToString() + "m";
	}

	public void OnTime()
	{
		SetMenu(MENU_ITEM.TIME);
		
		// Allows indices 0 to 10, one per entry of Times.
		ItemAreaXMax			= 10 * 3;
		transform.position		= new Vector3(GameDataManager.CurrentTime * 3, 0, 0);
		screen_event_type		= SCREEN_EVENT_TYPE.WAIT;
	}
	public void OnTimeFinish()
	{
		int index		= (int)transform.position.x / 3;
		if(GameDataManager.Times[index] <= 0)
		{
			Debug.Log("시간 사용 불가");
			return;
		}
		GameDataManager.CurrentTime	= index;
		SetTimeText();

		transform.position = Vector3.zero;
		SetMenu(MENU_ITEM.MAIN);
	}

	void SetTime()
	{
		if(GameDataManager.CurrentTime == 0)	return;
		if(GameDataManager.Times[GameDataManager.CurrentTime] <= 0)
		{
			GameDataManager.CurrentTime	= 0;
		}
		SetTimeText();
	}

	void SetTimeText()
	{
		// Shown as 10 minus the index, so index 0 shows "10sec" and index 10 shows "0sec".
		int index	= 10 - GameDataManager.CurrentTime;
		TimeText.text	= index.ToString() + "sec";
	}

	public void OnCart()
	{
		transform.position = Vector3.zero;
		// OnOpenClose toggles the options panel, so this both slides the panel and switches to the
		// cart canvas.
		OptionPanel.GetComponent<OptionController>().OnOpenClose();

		SetMenu(MENU_ITEM.CART);
	}
	public void OnCartClose()
	{
		SetMenu(MENU_ITEM.MAIN);
	}


	public void OnItemClose()
	{
		transform.position = Vector3.zero;
		SetNameCostActive(false);
		SetMenu(MENU_ITEM.MAIN);
	}

	/// <summary>
	/// Linear search of InApp for the given character index.
	/// </summary>
	bool CheckInApp(int current)
	{
		for(int i = 0; i < GameDataManager.InApp.Length; ++i)
		{
			if(GameDataManager.InApp[i] == current)
				return true;
		}
		return false;
	}

	public void OnGamePlay()
	{
		Application.LoadLevel("SelectLevel");
	}

	void OnApplicationFocus(bool focusStatus)
	{
		// Saves and signs out only when focus is lost while focusState is true.
		if(!focusStatus && focusState)
		{
			OnDataSave();
			GPGSManager.SignOut();
		}
	}

	void OnDataSave()
	{
		GameDataManager.WriteData();

		// Web 자동로그인시에만 정보 전송
		if(GPGSManager.IsSignIn)
		{
			WebData webdata	= GetComponent<WebData>();
			webdata.Post(7);
		}
	}

	/// <summary>
	/// NameCost must hold at least two entries.
	/// </summary>
	void SetNameCostActive(bool state)
	{
		NameCost[0].SetActive(state);
		NameCost[1].SetActive(state);
	}

	public void OnAppFocus(bool state)
	{
		focusState	= state;
	}
}
