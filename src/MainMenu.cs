/*
 * While enabled, shows a copy of the current character's prefab at a fixed position, spins it 50
 * degrees per second about Y, and destroys it on disable.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public GameObject[] Charecters;
	private GameObject Choice;

    void Start()
	{
	    
	}

	void Update()
	{
		Choice.transform.localEulerAngles	+= new Vector3(0, 50 * Time.deltaTime, 0);
	}

	void OnDisable()
	{
		Destroy(Choice);
	}

	void OnEnable()
	{
		Choice	= Instantiate(Charecters[GameDataManager.CurrentCharacter], new Vector3(-15f, -1f, 0f), Quaternion.identity) as GameObject;
		if(1 <= GameDataManager.CurrentCharacter)
		{
			Choice.GetComponent<Rigidbody>().useGravity	= false;
			PlayerController[] controller = Choice.GetComponentsInChildren<PlayerController>(true);
			controller[0].enabled	= false;
		}
	}
}
