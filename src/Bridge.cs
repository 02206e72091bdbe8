/*
 * OnSwitch flips open and the gate's active state, then Update plays two stages: the switch sinks
 * toward local y -0.25 at 1.5 units a second while the plank's X angle turns toward OpenAngle or
 * 0, and once the plank is within 0.01 degrees the switch rises back to y 0. Start fixes the
 * sinking target from the switch's resting position and begins with the gate inactive.
 */
using UnityEngine;

/// <summary>
/// A switch swings the plank between closed (flat) and open (raised). The gate under it is active
/// only while open, so whoever walks onto the open bridge falls in.
/// </summary>
public class Bridge : MonoBehaviour 
{
	public	GameObject	Switch;
	public	Transform	Plank;
	public	GameObject	BridgeGate;
	public	float		OpenAngle = -80f;

	private	bool		start;
	private	bool		button;
	private	bool		open;

	private	Vector3		switchTarget = Vector3.zero;

	void Start () 
	{
		switchTarget = Switch.transform.localPosition;
		switchTarget.y = -0.25f;

		BridgeGate.SetActive(false);
	}
	
	void Update () 
	{
		if(start)
		{
			Switch.transform.localPosition = Vector3.MoveTowards(Switch.transform.localPosition,
			                                                     switchTarget, 
			                                                     Time.deltaTime * 1.5f);

			Vector3 angle = Plank.localEulerAngles;
			// Euler angles read back from 0 to 360, so 280 becomes -80 here to compare with
			// OpenAngle.
			float x = Mathf.Abs(angle.x) > 180f ? angle.x - 360f : angle.x;
			float to = open ? OpenAngle : 0f;
			x = x + Mathf.Clamp(to - x, -90f * Time.deltaTime, 90f * Time.deltaTime);
			Plank.localEulerAngles = new Vector3(x, angle.y, angle.z);

			if(Mathf.Abs(to - x) < 0.01f)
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
		open = !open;
		Debug.Log (open ? "Bridge open" : "Bridge closed");
		BridgeGate.SetActive(open);

		start = true;
	}
}
