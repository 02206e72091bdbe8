using UnityEngine;

/// <summary>
/// Labels a won bomb item the way the menu labels items: power as "Nm", fuse as "Nsec".
/// </summary>
public class BombItemSet : MonoBehaviour {
	public TextMesh Label;

	public void SetPower (int power) {
		Label.text = power.ToString() + "m";
	}

	public void SetTime (int time) {
		Label.text = time.ToString() + "sec";
	}
}
