/*
 * A wood obstacle that bomb particles can break only after SetExplode. The first such hit shows
 * the particle effect, hides the mesh, updates the coin counter and destroys the object 0.7 s
 * later.
 */
using UnityEngine;
using System.Collections;

public class ObstacleWood : MonoBehaviour
{
	public GameObject	Particle;

	private bool		explode		= false;
	private bool		stateColl	= false;

	public void SetExplode()
	{
		explode	= true;
	}

	void OnParticleCollision(GameObject other)
	{
		if(other.tag == "BOMB" && explode && !stateColl)
		{
			StartCoroutine("DestroyObject");
			// stateColl keeps later particle hits from repeating the break.
			stateColl	= true;

			Particle.SetActive(true);
			gameObject.GetComponent<MeshRenderer>().enabled	= false;
			
			GameCoinCount.GCC.OnSetRestCount();
		}
	}

	IEnumerator DestroyObject()
	{
		yield return new WaitForSeconds(0.7f);
		Destroy(gameObject);
	}
}
