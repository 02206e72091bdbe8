/*
 * Forwards CoinAction to SetFinishAction on the parent's GameLevelEndScreen, which the parent must
 * carry.
 */
using UnityEngine;

public class CoinAni : MonoBehaviour 
{
	public	void	CoinAction()
	{
		transform.parent.gameObject.GetComponent<GameLevelEndScreen>().SetFinishAction();
	}
}
