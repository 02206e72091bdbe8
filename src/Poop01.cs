/*
 * A timed bomb that pulses in size, then plays a sound, shows its particle objects, casts short
 * rays around itself and applies a tag-based effect to whatever each ray hits, then hides its
 * model and destroys itself. Start sets power and sizes the particles before the ExplodeObject
 * coroutine begins. Update's pulsing stops once that coroutine clears the poop flag.
 */
using UnityEngine;
using System.Collections;

public class Poop01 : MonoBehaviour {

	public Transform Poop;

	public AudioClip Sloppy;

	public GameObject[] Particles;

	/// <summary>
	/// Custom Variable
	/// </summary>
	private bool play = true;
	
	private bool poop = true;
	
	private float stime;
	
	private int power;

	/// <summary>
	/// Set only when an object tagged HELPHAND exists and is active at Start. It lengthens the fuse
	/// from 3 to 5 seconds.
	/// </summary>
	private GameObject helphand;

	private float actionTime = 3.0f;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// Adding one means a CurrentPower of 0 still gives rays 1.2 units long.
		power = GameDataManager.CurrentPower + 1;
		
		SetParticles();
		
		GameObject obj = GameObject.FindGameObjectWithTag("HELPHAND");
		if (obj != null && obj.activeSelf == true) {
			helphand = obj;	
		}

		if (helphand == null) {
			actionTime = 3.0f;	
		} else {
			actionTime = 5.0f;	
		}

		StartCoroutine ("ExplodeObject");
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		stime += Time.deltaTime;
		if (poop) {
			// This counts whole half-seconds elapsed. Even windows grow and odd ones shrink at 0.3
			// per second, about 0.15 per window, so at stime 0.7 check is 1 and the bomb shrinks.
			int check = (int)(stime / 0.5f);
			if (check%2 == 0) {
				float scale = 0.3f * Time.deltaTime;
				transform.localScale += new Vector3 (scale, scale, scale);
			} else {
				float scale = 0.3f * Time.deltaTime;
				transform.localScale -= new Vector3 (scale, scale, scale);
			}
		}
	}
	/// <summary>
	/// Explodes the object.
	/// </summary>
	/// <returns>The object.</returns>
	IEnumerator ExplodeObject() {
		yield return new WaitForSeconds (actionTime);
		
		SloppySound ();
		
		PlayParticles ();
		
		poop = false;
		
		yield return new WaitForSeconds (0.1f);
		
		Explode ();
		
		Poop.gameObject.SetActive (false);
		
		yield return new WaitForSeconds (0.9f);
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Sets the particles.
	/// </summary>
	void SetParticles() {
		foreach (var item in Particles) {
			// With power 2 this gives speed 6.6, 32 max particles, emission 32 and lifetime 0.6.
			item.GetComponent<ParticleSystem>().startSpeed = power * 3.3f;
			item.GetComponent<ParticleSystem>().maxParticles = 20 + (power * 6);
			item.GetComponent<ParticleSystem>().emissionRate = 20 + (power * 6);
			item.GetComponent<ParticleSystem>().startLifetime = power * 0.3f;
		}
	}
	/// <summary>
	/// Plaies the particles.
	/// </summary>
	void PlayParticles() {
		foreach (var item in Particles) {
			item.SetActive(true);
		}
	}

	/// <summary>
	/// Sloppies the sound.
	/// </summary>
	void SloppySound() {
		if (!GameDataManager.Sound) {
			return;
		}
		if (!GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().PlayOneShot(Sloppy);
		}
	}

	/// <summary>
	/// Explode this instance.
	/// </summary>
	void Explode() {
		Vector3 pos = new Vector3 (transform.position.x, transform.position.y + 0.5f, transform.position.z);
		RaycastHit hit;
		Vector3[] fvect = new Vector3[5];
		fvect[0] = transform.TransformDirection (Vector3.forward);
		fvect[1] = transform.TransformDirection (Vector3.back);
		fvect[2] = transform.TransformDirection (Vector3.left);
		fvect[3] = transform.TransformDirection (Vector3.right);
		fvect[4] = transform.TransformDirection (Vector3.down);
		
		for (int i=0; i<fvect.Length; i++) {
			// Horizontal rays reach power + 0.2, for example 2.2 for power 2.
			float distance = power + 0.2f;
			Vector3 p = pos;
			// The downward ray starts 5 units higher and is 5 longer. From 5.5 above the bomb, a
			// length of 7.2 ends 1.7 below it.
			if (i == 4) {
				p.y += 5.0f;
				distance += 5.0f;
			}
			// Only the nearest collider on each ray is reported, so a WALL or IRON hit shields
			// anything behind it in that direction.
			if (Physics.Raycast (p, fvect [i], out hit, distance)) {
				Impact (hit);
			}
		}
	}
	/// <summary>
	/// Impact the specified hit.
	/// </summary>
	/// <param name="hit">Hit.</param>
	void Impact(RaycastHit hit) {
		// IRON, WALL and any unlisted tag have no effect.
		switch (hit.transform.tag) {
		case "IRON":
		case "WALL":
			break;
		case "WOOD":
			GameDataManager.WoodCount++;
			hit.transform.GetComponent<ObstacleWood>().SetExplode();
			break;
			
		case "ENEMYHOME":
			hit.transform.GetComponent<EnemyHome>().SetExplode();
			break;
			
		case "ENEMY":
			hit.transform.GetComponent<EnemyController>().SetDie();
			break;
			
		case "Player":
			hit.transform.GetComponent<PlayerController>().SetDie();
			break;
			
		case "SWITCH":
			hit.transform.GetComponent<Switch>().OnSwitch();
			break;
			
		}
	}
}
