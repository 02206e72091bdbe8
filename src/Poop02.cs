/*
 * A timed bomb that pulses in size and, after a fixed 3 seconds, plays a sound, shows two sets of
 * particle objects, casts short rays in five directions and applies a tag-based effect to each
 * hit. It then hides its model and destroys itself 0.9 seconds later. Start sets power and
 * particle speed before the ExplodeObject coroutine begins, and Update pulses only until that
 * coroutine clears the poop flag.
 */
using UnityEngine;
using System.Collections;

public class Poop02 : MonoBehaviour {

	public Transform Poop;
	
	public AudioClip Sloppy;
	
	public GameObject[] Particles;
	public GameObject[] ParticleChild;
	
	/// <summary>
	/// Custom Variable
	/// </summary>
	private bool play = true;
	
	private bool poop = true;
	
	private float stime;
	
	private int power;
	
	private float actionTime = 3.0f;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// Adding one means a CurrentPower of 0 still gives rays 1.2 units long.
		power = GameDataManager.CurrentPower + 1;

		SetParticles();
		
		StartCoroutine ("ExplodeObject");
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		stime += Time.deltaTime;
		if (poop) {
			// This counts whole half-seconds elapsed. Even windows grow and odd ones shrink at 0.3
			// per second, so at stime 1.2 check is 2 and the bomb grows.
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
		yield return new WaitForSeconds (3f);
		
		SloppySound ();
		
		PlayParticles ();
		
		// Freezes the pulse at its current scale before the rays fire.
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
			// With power 2, both arrays get speed 5.4. Count, rate and lifetime stay as authored.
			item.GetComponent<ParticleSystem>().startSpeed = power * 2.7f;
		}
		foreach (var item in ParticleChild) {
			item.GetComponent<ParticleSystem>().startSpeed = power * 2.7f;
		}
	}
	/// <summary>
	/// Plaies the particles.
	/// </summary>
	void PlayParticles() {
		foreach (var item in Particles) {
			item.SetActive(true);
		}
		foreach (var item in ParticleChild) {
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
		// The ray origin's height is a fixed world 0.5, not relative to the bomb's own height.
		Vector3 pos = new Vector3 (transform.position.x, 0.5f, transform.position.z);
		RaycastHit hit;
		Vector3[] fvect = new Vector3[5];
		fvect[0] = transform.TransformDirection (Vector3.forward);
		fvect[1] = transform.TransformDirection (Vector3.back);
		fvect[2] = transform.TransformDirection (Vector3.left);
		fvect[3] = transform.TransformDirection (Vector3.right);
		fvect[4] = transform.TransformDirection (Vector3.down);
		
		for (int i=0; i<fvect.Length; i++) {
			float distance = power + 0.2f;
			Vector3 p = pos;
			// The downward ray starts at world height 5.5 and is 5 units longer. For power 2 it is
			// 7.2 long and ends at height -1.7.
			if (i == 4) {
				p.y += 5.0f;
				distance += 5.0f;
			}
			// Only the nearest collider on each ray is reported, so a WALL or IRON hit blocks that
			// direction.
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
			// Enemy kills are counted here as well as triggered.
			GameDataManager.EnemyCount++;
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
