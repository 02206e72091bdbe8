/*
 * Trigger volume that arms any ENEMY-tagged object entering it for a bomb kill.
 */
using UnityEngine;

public class EnemyKilling : MonoBehaviour 
{
	void OnTriggerEnter(Collider other) 
	{
		switch( other.gameObject.tag )
		{
			case "ENEMY" :
				other.gameObject.GetComponent<EnemyController>().SetDie();
			break;			
		}
	}
}
