/*
 * Drives a player that hops across a one-unit grid. Update runs a state machine over PLAYER_STATE.
 * In PLAY it reads the first touch, snaps the player onto the grid, turns it toward the swipe and
 * animates a curved hop to the next cell. Collision tags decide whether the player lands, is
 * blocked, collects a coin, sinks in water or dies. The sinking and dying states animate over
 * later frames until END calls GameController.GC.OnPlayerDie and destroys the object. The fields
 * oldPoint, height, IsWall and IsGrounded carry the grid cell and the hop state across the press,
 * drag and release phases.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Direction of the last hop, set by PlayerDirection on release. On the next press the player
	/// is snapped one cell from oldPoint along it. WAIT means no hop has been made yet.
	/// </summary>
	public enum PLAYER_DIRECTION_TYPE
	{
		WAIT,
		FORWARD,
		BACK,
		RIGHT,
		LEFT,
	}
	
	/// <summary>
	/// Phase of the current gesture. IDLE blocks input after falling into water. WAIT marks a press
	/// in the top tenth of the screen, so its release is ignored. CLICK marks a valid press whose
	/// drag may set the angle.
	/// </summary>
	public enum SCREEN_EVENT_TYPE
	{
		IDLE,
		WAIT,
		CLICK,
		DRAG,
		UP,
	}
	
	public GameObject Poop;
	public GameObject Shadow;
	public AudioClip Step;
	public AudioClip Fart;
	public AudioClip Die;
	public AudioClip Coin;
	public AudioClip Jump;
	public AnimationClip IdleAni;
	public AnimationClip WalkAni;
	public AnimationClip PoopsAni;
	
	/// <summary>
	/// While set, TouchWaitJump counts time since the last press and makes the player jump in place
	/// once jumpTime has passed.
	/// </summary>
	public bool TouchWait = false;
	/// <summary>
	/// Cleared when a press begins; set when a hop lands or a poop is dropped.
	/// </summary>
	public bool ActionResult = false;
	
	public PLAYER_STATE PlayerState;
	public GameObject WaterParticle;
	
	private PLAYER_DIRECTION_TYPE direction_type = PLAYER_DIRECTION_TYPE.WAIT;
	/// <summary>
	/// Starting at WAIT means a release with no earlier press is ignored.
	/// </summary>
	private SCREEN_EVENT_TYPE screen_event_type = SCREEN_EVENT_TYPE.WAIT;
	
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 clickPoint = Vector3.zero;
	private Vector2 downPoint = Vector2.zero;
	/// <summary>
	/// Grid cell the player last stood on. Each valid press moves one unit from here and then
	/// stores the result, so any drift during a hop is discarded.
	/// </summary>
	private Vector3 oldPoint = Vector3.zero;
	private Vector3 enemyPoint = Vector3.zero;
	
	/// <summary>
	/// False only while a hop arc is in progress. Set true on landing or on touching GROUND or
	/// ELEVATOR.
	/// </summary>
	private bool IsGrounded = true;
	private float angle;
	
	/// <summary>
	/// Set by WallHit on release and by touching blocking tags. While true, a press returns the
	/// player to oldPoint and no hop starts.
	/// </summary>
	private bool IsWall;
	private bool IsJump;
	
	private float jumpTime = 5f;
	private float touchTime = 0f;
	private bool touchAni = false;
	 
	/// <summary>
	/// Arc data for a hop. center lies halfway between start and jumpTarget, lowered 0.3.
	/// riseCenter and setCenter are start and target relative to center.
	/// </summary>
	private Vector3 center = Vector3.zero;
	private Vector3 riseCenter = Vector3.zero;
	private Vector3 setCenter = Vector3.zero;
	private Vector3 jumpTarget = Vector3.zero;
	
	private bool die = false;
	private float dieAngle;
	/// <summary>
	/// Set by SetDie; bomb particle hits kill the player only after this.
	/// </summary>
	private bool expload;
	
	private Animation animation;
	private AudioSource audio;
	private float startTime;
	
	/// <summary>
	/// Instance IDs of coins already counted. A coin that collides again before its Destroy takes
	/// effect at frame end is not counted twice.
	/// </summary>
	private List<int> delCoins = new List<int>();
	private GameObject water;
	
	/// <summary>
	/// Y used when snapping and before each hop; PlusHeight and MinusHeight change it in whole
	/// units.
	/// </summary>
	private float height;
	private bool dieSound;
	
	void Awake() 
	{
		audio = GetComponent<AudioSource>();
		animation = GetComponent<Animation>();
	}
	
	// Use this for initialization
	void Start () 
	{
		touchTime = 0f;
		oldPoint = transform.position;
		PlayerState = PLAYER_STATE.PLAY;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(PlayerState)
		{
		// WAIT and WIN only pass through to PLAY and END on the next frame.
		case PLAYER_STATE.IDLE:
			break;
		case PLAYER_STATE.WAIT:
			PlayerState = PLAYER_STATE.PLAY;
			break;
		case PLAYER_STATE.PLAY:
			// All input waits until GameController.GC.StartGame is set.
			if(!GameController.GC.StartGame)
			{
				return;
			}
			TouchWaitJump();
			TouchMove();
			if(IsGrounded)
			{
				AnimationPlay(IdleAni, 0f);
			}
			else
			{
				AnimationPlay(WalkAni, 4f);
			}
			
			break;
		case PLAYER_STATE.WIN:
			PlayerState = PLAYER_STATE.END;
			break;
		case PLAYER_STATE.WATER:
			// Spawns a single splash once the player is at or below -0.1; the null check keeps it
			// to one instance.
			if(transform.position.y <= -0.1f && water == null)
			{
				Vector3 pos = transform.position;
				pos.y = 0.5f;
				Quaternion quat = Quaternion.identity;
				quat.eulerAngles = new Vector3(-90f, 0f, 0f);
				water = Instantiate(WaterParticle, pos, quat) as GameObject;
				water.GetComponent<ParticleSystem>().Play();
			}
			
			// After sinking below -3 the player switches to DIE.
			if(transform.position.y < -3.0f)
			{
				PlayerState = PLAYER_STATE.DIE;
			}
			break;
		case	PLAYER_STATE.DIE:
				DieSound();
				PlayerDie();
				break;
		case 	PLAYER_STATE.END:
				GameEnd();
				break;
		}
	}
	
	/// <summary>
	/// After jumpTime (5 s) this fires an upward force once per one-second cycle: when the
	/// remainder passes 0.8, with touchAni re-armed below 0.5. Example: at touchTime 5.85 the
	/// remainder is 0.85, so it jumps; at 6.2 it is 0.2, so touchAni clears and the next jump comes
	/// near 6.8.
	/// </summary>
	private void TouchWaitJump()
	{
		if(TouchWait)
		{
			touchTime += Time.deltaTime;
			if(touchTime > jumpTime)
			{
				if((touchTime-jumpTime)%1f > 0.8f && !touchAni)
				{
					JumpSound();
					// Freezing X/Z position and rotation keeps the force purely vertical.
					GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
					GetComponent<Rigidbody>().AddForce(transform.up*5000f);
					touchAni = true;
				}
				if((touchTime-jumpTime)%1f < 0.5f && touchAni)
				{
					touchAni = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs each DIE frame. It tilts the player 1.5 degrees and shrinks it 0.005 per frame for 60
	/// frames (90 degrees in all). It also moves the player along its local back axis until y is at
	/// or below -0.5, then switches to END.
	/// </summary>
	private void PlayerDie()
	{
		if(Mathf.Abs(dieAngle) < 90f)
		{
			dieAngle -= 1.5f;
			transform.localEulerAngles += new Vector3(-1.5f, 0f, 0f);
			transform.localScale += new Vector3(-0.005f, -0.005f, -0.005f);
		}
		
		if(transform.position.y > -0.5f)
		{
			transform.Translate(Vector3.back*Time.deltaTime*0.3f);
		}
		else
		{
			PlayerState = PLAYER_STATE.END;
		}
	}
	
	public void SetDie()
	{
		expload = true;
	}
	
	/// <summary>
	/// Kinematic, gravity-free and trigger settings stop physics from moving the body, leaving
	/// PlayerDie to animate the death.
	/// </summary>
	private void SetPlayerDie()
	{
		enemyPoint = transform.position;
		Shadow.SetActive(false);
		GetComponent<Rigidbody>().useGravity = false; 
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<CapsuleCollider>().isTrigger = true;
		PlayerState = PLAYER_STATE.DIE;
	}
	
	private void GameEnd()
	{
		// Destroy takes effect at frame end, so this state runs only once.
		GameController.GC.OnPlayerDie();
		Destroy(gameObject);
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		switch(collision.gameObject.tag)
		{
		case "BOMB":
			Debug.Log(collision.gameObject.tag);
				break;
				
		case "ELEVATOR":
				// Lifts the player 0.03 and marks it grounded.
				Vector3 eleVecPos = transform.position;
				eleVecPos.y += 0.03f;
				transform.position = eleVecPos;
				IsGrounded = true;
				break;
		case "GROUND":
				// Freezing everything holds the player where it lands after a fall or jump.
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
				IsGrounded = true;
				break;
				
		case "SWITCH":
		case "ENEMYHOME":
		case "WALL":
		case "WOOD":
		case "IRON":
				// The next press then returns the player to oldPoint instead of stepping.
				IsWall = true;
				break;
				
		case "COIN":
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				CoinSound();
				CoinCheck(collision.gameObject);
				break;
				
		case "HIGHVOLT":
		case "DRUM":
		case "ENEMY":
				enemyPoint = collision.gameObject.transform.position;
				SetPlayerDie();
				break;
		case "WATER":
		case "BRIDGEGATE":
				// As a trigger the player falls through. Input is set to IDLE, and y = -0.1 meets
				// the splash condition in Update at once.
				GetComponent<CapsuleCollider>().isTrigger = true;
				PlayerState = PLAYER_STATE.WATER;
				screen_event_type = SCREEN_EVENT_TYPE.IDLE;
				Vector3 pos = transform.position;
				pos.y = -0.1f;
				transform.position = pos;
				break;
		}
	}
	
	private void CoinCheck(GameObject obj)
	{
		// Each coin is counted and destroyed only on its first contact.
		if(delCoins.IndexOf(obj.GetInstanceID()) == -1)
		{
			GameCoinCount.GCC.OnSetCoinCount();
			delCoins.Add(obj.GetInstanceID());
			Destroy(obj.gameObject);
		}
	}
	
	private void OnParticleCollision(GameObject other) 
	{
		// Same death setup as SetPlayerDie, but only for BOMB particles and only after SetDie.
		if(other.tag == "BOMB" && expload)
		{
			enemyPoint = transform.position;
			Shadow.SetActive(false);
			GetComponent<Rigidbody>().useGravity = false; 
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<CapsuleCollider>().isTrigger = true;
			PlayerState = PLAYER_STATE.DIE;
		}
	}
	
	/// <summary>
	/// Mouse version of TouchMove, using button 0 with the same press, drag and release steps. Its
	/// landing tolerance is 0.1 rather than 0.15.
	/// </summary>
	private void MouseMove()
	{
		if(screen_event_type == SCREEN_EVENT_TYPE.IDLE)
			return;
		
		if(Input.GetMouseButtonDown(0))
		{
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			
			ActionResult = false;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			
			clickPoint = Input.mousePosition;
			
			if(clickPoint.y > Screen.height - Screen.height*0.1f)
			{
				screen_event_type = SCREEN_EVENT_TYPE.WAIT;
				return;
			}
			
			touchTime = 0f;
			
			transform.localScale = new Vector3(1.1f, 0.8f, 1.1f);
			StepSound();
			if(!IsWall)
			{
				switch(direction_type)
				{
				case PLAYER_DIRECTION_TYPE.WAIT:
						direction_type = PLAYER_DIRECTION_TYPE.FORWARD;
						break;
				case PLAYER_DIRECTION_TYPE.FORWARD:
						transform.position = new Vector3(oldPoint.x, height, oldPoint.z+1f);
						break;
				case PLAYER_DIRECTION_TYPE.BACK:
						transform.position = new Vector3(oldPoint.x, height, oldPoint.z-1f);
						break;
				case PLAYER_DIRECTION_TYPE.LEFT:
						transform.position = new Vector3(oldPoint.x-1f, height, oldPoint.z);
						break;
				case PLAYER_DIRECTION_TYPE.RIGHT:
						transform.position = new Vector3(oldPoint.x+1f, height, oldPoint.z);
						break;
				}
				oldPoint = transform.position;
			}
			else
			{
				transform.position = oldPoint;
			}
			
			if(transform.position.y != 0f)
			{
				Vector3 vec = transform.position;
				vec.y = 0f;
				transform.position = vec;
			}
			
			screen_event_type = SCREEN_EVENT_TYPE.CLICK;
		}
		
		if(Input.GetMouseButton(0) && Input.mousePosition != clickPoint && screen_event_type == SCREEN_EVENT_TYPE.CLICK)
		{
			Vector3 dir = Input.mousePosition - clickPoint;
			if(Mathf.Abs(dir.x) > 20f || Mathf.Abs(dir.y) > 20f)
			{
				angle = Mathf.Atan2(dir.x, dir.y)*57.29578f;
				transform.eulerAngles = new Vector3(0, angle, 0);
				return;
			}
		}
		
		if(Input.GetMouseButtonUp(0) && screen_event_type != SCREEN_EVENT_TYPE.WAIT)
		{
			PlayerDirection();
			
			transform.eulerAngles = new Vector3(0, angle, 0);
			transform.localScale = new Vector3(1f, 1f, 1f);

			WallHit();
			
			transform.position = new Vector3(transform.position.x, height, transform.position.z);			
			
			jumpTarget = transform.position + transform.forward;
		
			center = (transform.position + jumpTarget) * 0.5f;
			center -= new Vector3(0.0f, 0.3f, 0.0f);
			riseCenter = transform.position - center;
			setCenter = jumpTarget - center;
			startTime = Time.time;
			
			if(!IsWall)
			{
				IsGrounded = false;
			}
		}
		
		if(!IsGrounded && !IsWall)
		{
			if(Vector3.Distance(transform.position, jumpTarget) > 0.1f)
			{
				float fracComplete = (Time.time - startTime) / 0.15f;
				transform.position = ( Vector3.Slerp(riseCenter, setCenter, fracComplete) + center );
			}
			else
			{
				IsGrounded = true;
				ActionResult = true;
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Handles the first touch in three phases. Began snaps to the next cell, Moved turns the
	/// player toward the swipe, and Ended rounds the angle, checks for a wall and sets up the hop.
	/// The final block advances an active hop every frame, even with no touch.
	/// </summary>
	private void TouchMove()
	{
		if(screen_event_type == SCREEN_EVENT_TYPE.IDLE)
			return;
		
		if(Input.touchCount > 0 )
		{
			Touch touch = Input.GetTouch (0);
			
			if (touch.phase == TouchPhase.Began)
			{
				// Physics is frozen and velocity zeroed so nothing moves the player during the
				// gesture.
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
				
				ActionResult = false;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				
				downPoint = touch.position;
				
				// Presses in the top 10% of the screen are excluded. On a 1920-high screen that is
				// y above 1728.
				if(downPoint.y > Screen.height - Screen.height*0.1f)
				{
					screen_event_type = SCREEN_EVENT_TYPE.WAIT;
					return;
				}
				
				// Restarts the idle-jump timer.
				touchTime = 0f;
				
				transform.localScale = new Vector3(1.1f, 0.8f, 1.1f);
				StepSound();
				// The grid cell is committed here, on the next press, so the previous hop always
				// ends exactly on the grid. Example: oldPoint (2,0,3) with RIGHT gives
				// (3,height,3).
				if(!IsWall)
				{
					switch(direction_type)
					{
					case PLAYER_DIRECTION_TYPE.WAIT:
							direction_type = PLAYER_DIRECTION_TYPE.FORWARD;
							break;
					case PLAYER_DIRECTION_TYPE.FORWARD:
							transform.position = new Vector3(oldPoint.x, height, oldPoint.z+1f);
							break;
					case PLAYER_DIRECTION_TYPE.BACK:
							transform.position = new Vector3(oldPoint.x, height, oldPoint.z-1f);
							break;
					case PLAYER_DIRECTION_TYPE.LEFT:
							transform.position = new Vector3(oldPoint.x-1f, height, oldPoint.z);
							break;
					case PLAYER_DIRECTION_TYPE.RIGHT:
							transform.position = new Vector3(oldPoint.x+1f, height, oldPoint.z);
							break;
					}
					oldPoint = transform.position;
				}
				else
				{
					transform.position = oldPoint;
				}
				
				// Y is then forced to 0, whatever height is.
				if(transform.position.y != 0f)
				{
					Vector3 vec = transform.position;
					vec.y = 0f;
					transform.position = vec;
				}
				
				screen_event_type = SCREEN_EVENT_TYPE.CLICK;
			}
			if(touch.phase == TouchPhase.Moved && touch.position != downPoint && screen_event_type == SCREEN_EVENT_TYPE.CLICK)
			{
				// Atan2(x, y) measures clockwise from screen-up, and 57.29578 converts it to
				// degrees. A swipe of (30, 0) gives 90, facing +X. Returning skips the rest of the
				// method this frame.
				Vector3 dir = touch.position - downPoint;
				if(Mathf.Abs(dir.x) > 20f || Mathf.Abs(dir.y) > 20f)
				{
					angle = Mathf.Atan2(dir.x, dir.y)*57.29578f;
					transform.eulerAngles = new Vector3(0, angle, 0);
					return;
				}
			}
			if(touch.phase == TouchPhase.Ended && screen_event_type != SCREEN_EVENT_TYPE.WAIT)
			{
				PlayerDirection();
				
				transform.eulerAngles = new Vector3(0, angle, 0);
				transform.localScale = new Vector3(1f, 1f, 1f);

				// Sets IsWall before deciding whether to hop.
				WallHit();
				
				transform.position = new Vector3(transform.position.x, height, transform.position.z);			
				
				jumpTarget = transform.position + transform.forward;
			
				// Example: start (0,0,0), target (0,0,1). Then center is (0,-0.3,0.5), with
				// riseCenter (0,0.3,-0.5) and setCenter (0,0.3,0.5). The slerp midpoint is
				// (0,0.283,0.5), so the path arcs above the straight line.
				center = (transform.position + jumpTarget) * 0.5f;
				center -= new Vector3(0.0f, 0.3f, 0.0f);
				riseCenter = transform.position - center;
				setCenter = jumpTarget - center;
				startTime = Time.time;
				
				if(!IsWall)
				{
					IsGrounded = false;
				}
			}
		}
				
		// fracComplete reaches 1 after 0.15 s, and Vector3.Slerp clamps it, so the player stops at
		// the target. Within 0.15 of the target it lands and frees the constraints, letting
		// physics resume.
		if(!IsGrounded && !IsWall)
		{
			if(Vector3.Distance(transform.position, jumpTarget) > 0.15f)
			{
				float fracComplete = (Time.time - startTime) / 0.15f;
				transform.position = ( Vector3.Slerp(riseCenter, setCenter, fracComplete) + center );
			}
			else
			{
				IsGrounded = true;
				ActionResult = true;
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
		}
	}
	
	private void AnimationUpdate()
	{
		if(IsGrounded)
		{
			AnimationPlay(IdleAni, 0f);
		}
		else
		{
			AnimationPlay(WalkAni, 4f);
		}
	}
	
	/// <summary>
	/// Cross-fades to clip over 0.2 s. A positive speed is written to the WalkAni state; a null
	/// clip does nothing.
	/// </summary>
	private void AnimationPlay(AnimationClip clip, float speed)
	{
		if(clip != null)
		{
			if(speed > 0f)
			{
				animation[WalkAni.name].speed = speed;
			}
			animation.CrossFade(clip.name, 0.2f);
		}
	}
	
	/// <summary>
	/// Snaps angle to the nearest of four headings. Exactly ±45 or ±135 matches no branch, leaving
	/// both values unchanged. Example: 100 gives 90 (RIGHT); -170 gives 180 (BACK).
	/// </summary>
	private void PlayerDirection()
	{
		if(angle > -45f && angle < 45f)
		{
			angle = 0f;
			direction_type = PLAYER_DIRECTION_TYPE.FORWARD;
		}
		else if(angle > 45f && angle < 135f)
		{
			angle = 90f;
			direction_type = PLAYER_DIRECTION_TYPE.RIGHT;
		}
		else if(angle < -135f || angle > 135f)
		{
			angle = 180f;
			direction_type = PLAYER_DIRECTION_TYPE.BACK;
		}
		else if(angle < -45f && angle > -135f)
		{
			angle = -90f;
			direction_type = PLAYER_DIRECTION_TYPE.LEFT;
		}
	}	
	
	/// <summary>
	/// Casts a 0.9-unit ray forward from height 0.5. Any of the five blocking tags sets IsWall;
	/// every other result clears it.
	/// </summary>
	private bool WallHit()
	{
		Vector3 directionRay = transform.TransformDirection(Vector3.forward);
		Vector3 rayPos = transform.position;
		rayPos.y = 0.5f;
		Debug.DrawLine(rayPos, rayPos+directionRay, Color.red);
		RaycastHit hit;
		if (Physics.Raycast(rayPos, directionRay, out hit, 0.9f))
		{ 
			if(hit.transform.tag == "WALL" || hit.transform.tag == "WOOD" || hit.transform.tag == "IRON" || hit.transform.tag == "ENEMYHOME" || hit.transform.tag == "SWITCH") 
			{
				IsWall = true;
				return true;
			}
			
		}
		
		IsWall = false;
		return false;
	}

	/// <summary>
	/// Spawns Poop at the player's position and rotation.
	/// </summary>
	public void ButtonPoopClick()
	{
		ActionResult = true;
		
		Vector3 vec = transform.position;
		FartSound();
		
		Instantiate(Poop, vec, transform.rotation);
		
	}
	
	/// <summary>
	/// Each sound helper plays only when GameDataManager.Sound is on and the source is idle;
	/// otherwise the clip is skipped rather than overlapped.
	/// </summary>
	private void StepSound()
	{
		if(!GameDataManager.Sound)
			return;
		
		if(!audio.isPlaying)
		{
			audio.PlayOneShot(Step); 
		}
	}
	
	private void FartSound()
	{
		if(!GameDataManager.Sound)
			return;
		
		if(!audio.isPlaying)
		{
			audio.PlayOneShot(Fart); 
		}
	}
	
	private void CoinSound()
	{
		if(!GameDataManager.Sound)
			return;
		
		if(!audio.isPlaying)
		{
			audio.PlayOneShot(Coin); 
		}
	}
	
	private void JumpSound()
	{
		if(!GameDataManager.Sound)
			return;
		
		if(!audio.isPlaying)
		{
			audio.PlayOneShot(Jump); 
		}
	}
	
	private void DieSound()
	{
		if(!GameDataManager.Sound)
			return;
		
		// dieSound is set only after the clip actually plays, so the call retries on each DIE
		// frame until the source is free.
		if(dieSound)
			return;
		
		if(!audio.isPlaying)
		{
			audio.PlayOneShot(Die);
			dieSound = true;
		}
	}
	
	/// <summary>
	/// Raise or lower the grid height by one unit for later snaps and hops.
	/// </summary>
	public void PlusHeight()
	{
		height += 1f;
	}
	
	public void MinusHeight()
	{
		height -= 1f;
	}
}
