/*
 * Each time this component is enabled, it switches every object in ChildObj back on.
 */
using UnityEngine;

public class CharecterChildObject : MonoBehaviour 
{
	public GameObject[] ChildObj;
	public GameObject[] CharacterView;

	void OnEnable()
	{
		for (int i=0; i < ChildObj.Length; i++)
		{
			ChildObj[i].active = true;
		}
	}
}
