/*
 * When the coin touches an object tagged GROUND, its Rigidbody turns kinematic without gravity,
 * leaving the coin where it landed.
 */
using UnityEngine;

public class Coin : MonoBehaviour 
{

	void OnCollisionEnter(Collision collision)
	{
		switch(collision.gameObject.tag)
		{
		case "GROUND":
			Debug.Log (collision.gameObject.tag); 
			GetComponent<Rigidbody>().useGravity = false;
			GetComponent<Rigidbody>().isKinematic = true;
			break;
		}
	}
}
