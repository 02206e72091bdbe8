/*
 * Drives one enemy through a state machine stepped in Update. A new enemy walks toward the player
 * character while a game is running, and back to its spawn point otherwise. Collisions switch it
 * to winning, to sinking at a bridge gate, or to being armed for a bomb kill, and a bomb particle
 * then kills an armed enemy. Each death path stops the NavMeshAgent, slides the body downward,
 * releases carried coins, counts the kill and destroys the object. After every state step,
 * AnimationUpdate cross-fades to the clip matching the new state.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour 
{
	public AnimationClip IdleAni;
	public AnimationClip WalkAni;
	public AnimationClip WinAni;
	public AnimationClip DieAni;
	
	public AudioClip	Monster;
	public AudioClip	Die;
	public AudioClip	CoinClip;
	
	public GameObject	WaterParticle;
	public GameObject	ChildCoin;
	
	/// <summary>
	/// Playback speed given to the walk clip while in WALK.
	/// </summary>
	public float AniSpeed = 5f;
	/// <summary>
	/// Set by the spawning EnemyHome to its own position; this is the walk target whenever no game
	/// is running.
	/// </summary>
	public Vector3 EnemyHome = Vector3.zero;
	
	/// <summary>
	/// Latches once the death sound has played, so it plays at most once.
	/// </summary>
	private bool		die;
	/// <summary>
	/// Set by SetDie; a bomb particle hit kills the enemy only while this is true.
	/// </summary>
	private bool		expload;
	private Animation	animation;
	private ENEMY_STATE enemyState;
	
	private int point;
	
	/// <summary>
	/// Coins picked up and hidden while carried; at most 5 are added.
	/// </summary>
	private List<GameObject> coins = new List<GameObject>();
	private Vector3 downMove = Vector3.zero;
	/// <summary>
	/// Target of the downward slide: 2 units below for the water path, 5 below for a normal death.
	/// </summary>
	private Vector3 diePoint = Vector3.zero;
	
	/// <summary>
	/// Seconds since the last growl; every 7 seconds the enemy growls and gains 0.05 speed.
	/// </summary>
	private float soundtime = 0;
	
	private NavMeshAgent agent;
	
	GameObject water;
	
	/// <summary>
	/// Set once a bomb kill starts; from then on collisions and further particle hits are ignored.
	/// </summary>
	private bool stateColl;
	
	void Start() 
	{
		stateColl = false;
		
		agent = GetComponent<NavMeshAgent>();
		animation = GetComponent<Animation>();
		
		agent.speed = GameController.GC.EnemySpeed;
		
		// For example, EnemySpeed 3 with EnemyBCount 5 gives 3 + 0.08 * 5 = 3.4; with fewer than 3
		// kills there is no bonus.
		if( GameController.GC.EnemyBCount >= 3 )
			agent.speed += (0.08f * GameController.GC.EnemyBCount);
		
		enemyState = ENEMY_STATE.CREATE;
	}
	
	void Update()
	{
		soundtime += Time.deltaTime;
		// Only the DIE state is excluded, so the timer keeps running in the sinking and destroy
		// states.
		if( soundtime >= 7 && enemyState != ENEMY_STATE.DIE ) 
		{
			MonsterSound();
			soundtime = 0;			
			agent.speed += 0.05f;			
		}
		
		switch( enemyState )
		{
			case ENEMY_STATE.IDLE :
			break;
			
			// CREATE lasts a single frame and only hands over to WALK.
			case ENEMY_STATE.CREATE :
				enemyState = ENEMY_STATE.WALK;
			break;
			
			case ENEMY_STATE.WALK :
				// The destination is reset every frame so the agent follows a moving player.
				if( GameController.GC.StartGame && GameController.GC.PlayerCharacter != null)
				{
					agent.SetDestination(GameController.GC.PlayerCharacter.transform.position);
				}
				else
					agent.SetDestination(EnemyHome);
				
			break;
			
			case ENEMY_STATE.WATER :
				// WATER runs for one frame. It detaches the transform from the agent so the
				// position can be moved directly, and it makes the collider a trigger so the body
				// can sink through the ground.
				agent.Stop();
				agent.updatePosition = false;
				
				GetComponent<CapsuleCollider>().isTrigger = true;
				
				diePoint = new Vector3( transform.position.x , transform.position.y-2, transform.position.z);
				enemyState = ENEMY_STATE.WATER_MOVE;
			break;
			
			case ENEMY_STATE.WATER_MOVE :
				// At 0.8 units per second, the 2-unit drop takes about 2.5 seconds.
				transform.position = Vector3.MoveTowards( transform.position , diePoint , Time.deltaTime * 0.8f );
				// The null check spawns the splash only once, at height 0.5 and tilted -90 degrees
				// about x.
				if( transform.position.y <= -0.1f && water == null )	
				{
					Vector3 pos = transform.position;
					pos.y = 0.5f;
					Quaternion rot = Quaternion.identity;
					rot.eulerAngles = new Vector3(-90,0,0);
					water = Instantiate(WaterParticle,pos,rot) as GameObject;
					water.GetComponent<ParticleSystem>().Play();					
				}
				
				// MoveTowards lands exactly on the target, so the equality holds. DIE then sets a
				// new target 5 units lower still.
				if( transform.position == diePoint )
					enemyState = ENEMY_STATE.DIE;
			break;
			
			case ENEMY_STATE.DIE :
				// DIE also lasts one frame: it stops the agent, sets the 5-unit target and moves
				// on to DIE_MOVE.
				DieSound();
				agent.Stop();
				agent.updatePosition = false;
				
				GetComponent<CapsuleCollider>().isTrigger = true;
				
				enemyState = ENEMY_STATE.DIE_MOVE;
				
				diePoint = new Vector3( transform.position.x , transform.position.y-5, transform.position.z);
			break;
			
			case ENEMY_STATE.DIE_MOVE :
				transform.position = Vector3.MoveTowards( transform.position , diePoint , Time.deltaTime * 0.8f );
				
				// Coins carried into water are released at y <= -2, before the kill is counted at
				// -3, back where they were picked up.
				if( transform.position.y <= -2 && coins.Count > 0 )
				{
					foreach( GameObject coin in coins )
					{
						if( coin != null )
						{
							coin.SetActive(true);
							coin.GetComponent<Rigidbody>().useGravity = true;
							coin.GetComponent<Rigidbody>().isKinematic = false;
						}
						
					}
					coins.Clear();
				}
					
				// The kill is counted once, because the state leaves DIE_MOVE in the same frame;
				// the total is mirrored to GameDataManager.
				if( transform.position.y <= -3 )
				{
					GameController.GC.EnemyBCount++;
					GameDataManager.EnemyCount = GameController.GC.EnemyBCount;
					enemyState = ENEMY_STATE.DIE_DESTROY;
				}
			break;
			
			// Destruction happens the frame after the kill is counted.
			case ENEMY_STATE.DIE_DESTROY :
				Destroy(this.gameObject);
			break;
		}
		
		// States without a case here (CREATE, WATER_MOVE, DIE_DESTROY) leave the current clip
		// playing.
		AnimationUpdate();
	}
	
	void AnimationUpdate()
	{
		switch( enemyState )
		{
			case ENEMY_STATE.IDLE :
				animation.CrossFade(IdleAni.name,0.2f);
			break;
			
			case ENEMY_STATE.WALK :
				animation[WalkAni.name].speed = AniSpeed;
				animation.CrossFade(WalkAni.name,0.2f);
			break;
			
			case ENEMY_STATE.WATER :
				animation[WalkAni.name].speed = 2;
				animation.CrossFade(WalkAni.name,0.2f);
			break;
			
			case ENEMY_STATE.DIE :
			case ENEMY_STATE.DIE_MOVE :
				animation.CrossFade(DieAni.name,0.2f);
			break;
			
			case ENEMY_STATE.WIN :
				animation.CrossFade(WinAni.name,0.2f);
			break;
		}
	}
	
	void DieSound()
	{
		// DIE lasts one frame, so if the source is busy then, the death sound is skipped rather
		// than retried.
		if( !GetComponent<AudioSource>().isPlaying && die == false )
		{
			if( !GameDataManager.Sound )
				return;
			
			die = true;
			GetComponent<AudioSource>().PlayOneShot(Die);
		}
	}
	
	void MonsterSound()
	{
		if( !GameDataManager.Sound )
			return;
		
		// All three sounds share one AudioSource and never interrupt a clip that is still playing.
		if( !GetComponent<AudioSource>().isPlaying )
		{
			GetComponent<AudioSource>().PlayOneShot(Monster);
		}
	}
	
	void CoinSound()
	{
		if( !GameDataManager.Sound )
			return;
		
		if( !GetComponent<AudioSource>().isPlaying )
		{
			GetComponent<AudioSource>().PlayOneShot( CoinClip );
		}
	}
	
	/// <summary>
	/// This only arms the enemy; the death itself starts in OnParticleCollision.
	/// </summary>
	public void SetDie()
	{
		expload = true;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if( stateColl )
			return ;
		
		switch( collision.gameObject.tag )
		{
			case "Player" :
				enemyState = ENEMY_STATE.WIN;
				agent.Stop();
				agent.updatePosition = false;	
			
				// Turns the enemy to face the world -z direction.
				transform.LookAt(transform.position + Vector3.back);
			break;
			
			case "BRIDGEGATE" :
				agent.Stop();
				agent.updatePosition = false;
				
				// The WATER case in Update finishes the setup on the next frame.
				enemyState = ENEMY_STATE.WATER;
			break;
			
			case "HIGHVOLT" :
				SetDie();
			break;
			
			case "COIN" :
				// Once 5 coins are carried, further coins touched stay active in the scene. The
				// ChildCoin indicator is shown on the first pickup.
				if( coins.Count < 5 )
				{
					coins.Add(collision.gameObject);
					collision.gameObject.SetActive(false);
				}
				
				if( ChildCoin.activeSelf == false )
				{
					ChildCoin.SetActive(true);
					ChildCoin.GetComponent<Animator>().SetBool("bRotate",true);
					ChildCoin.GetComponent<Animator>().SetBool("bGround",false);
				}
			break;
		}
	}
	
	void OnParticleCollision( GameObject other ) 
	{
		// Needs a prior SetDie, and acts only on the first qualifying hit.
		if( other.tag == "BOMB" && expload && !stateColl )
		{
			stateColl = true;
			
			ChildCoin.SetActive(false);
			
			float move = 0;
			
			// Coins are dropped at the enemy's position, at ChildCoin's height, spaced 0.03 apart
			// along x; the third coin lands at +0.06.
			foreach( GameObject coin in coins )
			{
				if( coin != null )
				{
					Vector3 pos = transform.position;
					pos.y = ChildCoin.transform.position.y;
					pos.x += move;
					
					coin.transform.position = pos;
					
					coin.SetActive(true);
					coin.GetComponent<Rigidbody>().useGravity = true;
					coin.GetComponent<Rigidbody>().isKinematic = false;
					move += 0.03f;
					
					CoinSound();
				}
			}
			coins.Clear();
			
			GameCoinCount.GCC.OnSetRestCount();
			
			// Update runs the DIE case on the next frame.
			enemyState = ENEMY_STATE.DIE;
		}	   
	}
}
