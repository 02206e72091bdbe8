/*
 * Spawns enemies and acts as a destructible home. Once OnStartGame starts CreateEnemy, a spawn is
 * tried every STime seconds while the controller's enemy pool is above zero. It succeeds only when
 * fewer ENEMY-tagged objects than ScreenEnemy exist. Each SetExplode arms the home for one bomb
 * particle hit. The first two hits swap its material, and the third hides the mesh, shows
 * Particle, records the count and destroys the home 0.7 seconds later.
 */
using UnityEngine;
using System.Collections;

public class EnemyHome : MonoBehaviour 
{
	public GameObject 	Enemy;
	public Material[] 	HomeMaterials;
	public GameObject	Particle;
	
	public float STime = 20;
	
	/// <summary>
	/// Also indexes HomeMaterials; values 0 to 2 select a material.
	/// </summary>
	private int explodeCount = 0;
	private bool explode;
	private bool stateColl;
	
	// Use this for initialization
	void Start () 
	{
		SetMaterial( explodeCount );
	}
	
	IEnumerator CreateEnemy()
	{
		while( GameController.GC.AllEnemy > 0 )
		{
			EnemyCreate();
			// A skipped spawn still waits the full STime before the next try.
			yield return new WaitForSeconds( STime ); 
		}
	}
	
	void EnemyCreate()
	{	
		// Counts the enemies from every home, not only this one.
		GameObject[] enemys = GameObject.FindGameObjectsWithTag("ENEMY");
		
		if( enemys.Length < GameController.GC.ScreenEnemy && GameController.GC.AllEnemy > 0 )
		{
			GameController.GC.AllEnemy--;
			
			GameObject go = Instantiate(Enemy,new Vector3(transform.position.x,0.1f,transform.position.z), Quaternion.identity) as GameObject;
			
			GameController.GC.LCEnemy++;
			
			// The spawned enemy walks back to this position when no game is running.
			go.GetComponent<EnemyController>().EnemyHome = transform.position;
		}
	}
	
	public void SetExplode()
	{
		explode = true;
	}
	
	void SetMaterial( int m ) 
	{
		if( m < 3 && m >= 0 )
		{
			// Both material slots get the same material; HomeMaterials needs at least 3 entries.
			Material[] mats = new Material[2];
			mats[0] = HomeMaterials[m];
			mats[1] = HomeMaterials[m];
			
			GetComponent<Renderer>().sharedMaterials = mats;
		}
	}
	
	public void OnStartGame()
	{
		StartCoroutine("CreateEnemy");
	}
	
	void OnParticleCollision( GameObject other ) 
	{
		if( other.tag == "BOMB" && explode && !stateColl )
		{
			explodeCount++;			
			if( explodeCount == 3 )
			{
				stateColl = true;
				
				StartCoroutine("DestroyObject");
				
				Particle.SetActive(true);
				var mr = gameObject.GetComponent<MeshRenderer>();
            	mr.enabled = false;
				GameController.GC.EnemyHomeBCount++;
				GameDataManager.EnemyHomeCount = GameController.GC.EnemyHomeBCount;
				
				GameCoinCount.GCC.OnSetRestCount();
			}
			else
				SetMaterial(explodeCount);
			
			// Disarms after every counted hit, so destroying the home takes three separate
			// arm-and-hit pairs.
			explode = false;
		}	   
	}
	
	IEnumerator DestroyObject()
	{
		yield return new WaitForSeconds(0.7f);
		Destroy( gameObject );
	}
}
