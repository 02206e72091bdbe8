/*
 * Moves a platform between its start position and world height Height each time OnSwitch is
 * called. The Switch is pressed down to local y -0.25 during the move and raised back to 0
 * afterwards. Both move at 1.5 units per second.
 */
using UnityEngine;

public class Elevator : MonoBehaviour 
{
	public	GameObject	Switch;
	public	float		Height;

	private	bool		start;
	private	bool		button;

	private	Vector3		local = Vector3.zero;
	private	Vector3		switchTarget = Vector3.zero;

	private	Vector3		point = Vector3.zero;
	
	void Start () 
	{
		switchTarget = Switch.transform.localPosition;
		// Only y changes, so the switch sinks straight down.
		switchTarget.y = -0.25f;

		local = transform.position;
	}
	
	void Update () 
	{
		if(start)
		{
			Switch.transform.localPosition = Vector3.MoveTowards(Switch.transform.localPosition,
			                                                     switchTarget, 
			                                                     Time.deltaTime * 1.5f);

			transform.position = Vector3.MoveTowards(transform.position, 
			                                         point, 
			                                         Time.deltaTime * 1.5f);

			// On arrival, button lets the switch rise back in the next frames.
			if(transform.position == point)
			{
				start = false;

				button = true;
			}
		}
		else if(button)
		{
			Vector3 p = Switch.transform.localPosition;
			p.y = 0;

			Switch.transform.localPosition = Vector3.MoveTowards(Switch.transform.localPosition,
			                                                      p, 
			                                                      Time.deltaTime * 1.5f);

			if(Switch.transform.localPosition == p)
			{
				button = false;
			}
		}
	}

	public	void	OnSwitch()
	{
		// A press while the platform is away from its start, including mid-rise, sends it back
		// down and lowers the player's height.
		if(transform.position == local)
		{
			Debug.Log ("Ground1");
			point = local;
			// Height is an absolute world y, not an offset from the start.
			point.y = Height;

			GameController.GC.PlayerCharacter.GetComponent<PlayerController>().PlusHeight();
		}
		else
		{
			Debug.Log ("Ground0");
			point = local;

			GameController.GC.PlayerCharacter.GetComponent<PlayerController>().MinusHeight();
		}

		start = true;
	}
}
