/*
 * Spawns drums at StartPoint every GTime seconds into a ring of eight slots: a slot is
 * instantiated on first use, then repositioned and reactivated after that. Direction sets each
 * drum's yaw, frozen rotation axis and spin axis. The speed, drawn once between 5 and 15 in Start,
 * applies to every drum of this road. With RandomState set, each tick skips spawning with chance 1
 * in 3, without advancing the slot.
 */
using UnityEngine;

public class DrumRoad : MonoBehaviour 
{
	public	GameObject	Drum;
	public	Vector3		Direction;
	public	Transform	StartPoint;

	public	float		GTime = 2.0f;

	public	bool		RandomState;
	
	private	float		stime;
	private	int			pos;
	private float		velocity;

	/// <summary>
	/// A ninth spawn reuses slot 0, moving that drum back to the start even if it is still rolling.
	/// </summary>
	private GameObject[]	drum = new GameObject[8];
	
	void Start () 
	{
		velocity = Random.Range (5f, 15f);
		stime = Time.time;
	}
	
	void Update () 
	{
		if((Time.time - stime) > GTime)
		{
			stime = Time.time;

			if(RandomState)
			{
				// The integer range excludes 4, so rand is 1, 2 or 3, and only 3 skips.
				int rand = Random.Range(1, 4);
				if(rand > 2)
					return;
			}

			if(drum[pos] == null)
			{
				drum[pos] = Instantiate (this.Drum, StartPoint.position, Quaternion.identity) as GameObject;
			}
			else
			{
				drum[pos].transform.position = StartPoint.position;
				drum[pos].active = true;
			}

			// Direction must equal one of the four axis vectors. Any other value leaves the
			// orientation and spin unset.
			if(Direction == Vector3.forward)
			{
				drum[pos].transform.eulerAngles = new Vector3(0, 90.0f, 0);

				drum[pos].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationZ;

				drum[pos].GetComponent<Drum>().SetAngleVelocity (Vector3.right * velocity);
			}
			else if(Direction == Vector3.back)
			{
				drum[pos].transform.eulerAngles = new Vector3(0, 90.0f, 0);

				drum[pos].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationZ;

				drum[pos].GetComponent<Drum>().SetAngleVelocity (Vector3.left * velocity);
			}
			else if(Direction == Vector3.left)
			{
				drum[pos].transform.eulerAngles = new Vector3(0, 180.0f, 0);

				drum[pos].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX;

				drum[pos].GetComponent<Drum>().SetAngleVelocity (Vector3.forward * velocity);
			}
			else if(Direction == Vector3.right)
			{
				drum[pos].transform.eulerAngles = new Vector3(0, 180.0f, 0);

				drum[pos].GetComponent<Drum>().SetAngleVelocity (Vector3.back * velocity);

				drum[pos].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX;
			}

			pos++;
			// Wraps so pos stays within 0 to 7.
			if(pos >= 8) pos = 0;
		}
	}
}
