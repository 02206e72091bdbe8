/*
 * Drives a rolling drum. Update reapplies the spin given by SetAngleVelocity every frame and
 * deactivates the drum once it drops below y -10. Hitting a Player or ENEMY object plays one of
 * two clash sounds. A WATER hit plays a splash at the drum, stops its spin, makes its collider a
 * trigger and, for 1.5 seconds, moves it toward y -10.
 */
using UnityEngine;

public class Drum : MonoBehaviour 
{
	public	GameObject WaterParticle;
	public	AudioClip	Clash01;
	public	AudioClip	Clash02;

	/// <summary>
	/// Reapplied every frame, so contacts and physics cannot change the spin.
	/// </summary>
	private	Vector3		angleVelocity;

	private	AudioSource audio;

	/// <summary>
	/// Time of the water hit. 0 means the drum is not sinking.
	/// </summary>
	private	float	pTime;

	/// <summary>
	/// First holds the splash spot, then is lowered to serve as the sinking target.
	/// </summary>
	private	Vector3 drumWater = Vector3.zero;
	private GameObject water;
	
	void Start () 
	{
		audio = GetComponent<AudioSource>();

		Quaternion q = Quaternion.identity;
		q.eulerAngles = new Vector3(-90.0f, 0.0f, 0.0f);

		if(water == null)
		{
			// Each drum makes its own splash particle, stopped until a WATER hit moves and plays
			// it.
			water = Instantiate(WaterParticle, drumWater, q) as GameObject;
			water.GetComponent<ParticleSystem>().Stop();
		}
		else
		{
			water.GetComponent<ParticleSystem>().Clear();
		}
	}
	
	void Update () 
	{
		GetComponent<Rigidbody>().angularVelocity = angleVelocity;

		if(transform.position.y < -10.0f)
		{
			//static angular velocity
			this.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			this.gameObject.SetActive(false);
		}

		if(pTime > 0 && (Time.time - pTime) > 1.5f)
		{
			pTime = 0;
		}

		if(pTime > 0)
		{
			transform.position = Vector3.MoveTowards (transform.position, drumWater, Time.deltaTime * 8.0f);
		}
	}

	public	void SetAngleVelocity(Vector3 angle)
	{
		angleVelocity = angle;
		// Caps the spin at 12. Clearing isTrigger restores a solid collider after a water hit,
		// since DrumRoad reuses drums.
		GetComponent<Rigidbody>().maxAngularVelocity = 12.0f;
		GetComponent<CapsuleCollider>().isTrigger = false;
	}

	void	Clash01Sound()
	{
		if(GameDataManager.Sound == false) 
		{
			return;
		}

		// A new clash is skipped while any clip is still playing, so repeated contacts do not
		// stack sounds.
		if(!audio.isPlaying)
		{
			audio.PlayOneShot(Clash01);
		}
	}

	void	Clash02Sound()
	{
		if(GameDataManager.Sound == false)
		{
			return;
		}

		if(!audio.isPlaying)
		{
			audio.PlayOneShot(Clash02);
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "GROUND")
		{
			return;
		}

		switch(collision.gameObject.tag)
		{
		case "Player":
			Clash02Sound();
			break;
		case "ENEMY":
			Clash01Sound();
			break;
        case "WATER":
			//static position
			drumWater = transform.position;
			drumWater.y = 0.5f;
			water.transform.position = drumWater;
			water.GetComponent<ParticleSystem>().Play();
			pTime = Time.time;

			// The splash keeps y 0.5, while the drum moves toward y -10 at 8 units per second
			// until pTime resets.
			drumWater.y = -10.0f;

			//static angular velocity
			angleVelocity = Vector3.zero;
			this.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			GetComponent<CapsuleCollider>().isTrigger = true;
			break;
		}
	}
}
