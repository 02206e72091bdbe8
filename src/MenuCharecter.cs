/*
 * Behaviour of one character model on the selection carousel. When its x is within 0.3 of _Target
 * it grows to double size, plays the choice sound once and writes its localized name and cost into
 * two shared TextMesh objects found by tag. Every model spins 30 degrees per second, and an object
 * with no _Target does nothing. On enable, unowned characters numbered above 1 are shown with
 * black materials.
 */
using UnityEngine;

public class MenuCharecter : MonoBehaviour
{
	public Transform _Target;
	public AudioClip Choice;
	public int MyNumber;

	private GameObject nameObj;
	private GameObject costObj;
	private AudioSource audio;
	/// <summary>
	/// Set on entering the centre band and cleared on leaving it, so the sound plays once per
	/// visit.
	/// </summary>
	private bool play;

	private Material[] cmaters;
	private string Name;
	private string Cost;

	void Start()
	{
		if(_Target)
		{
			audio		= GetComponent<AudioSource>();
			nameObj		= GameObject.FindGameObjectWithTag("MenuCharecterName");
			costObj		= GameObject.FindGameObjectWithTag("MenuCharecterCost");

			if(1 < MyNumber)
			{
				cmaters = GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterials;
			}

			LangXML	lang		= new LangXML();
			Name		= lang.GetNode(transform.name);

			// Only these three names can show a cost, and only while not owned.
			if(transform.name == "Lion" || transform.name == "Giraffe" || transform.name == "Robot")
			{
				if(!GameDataManager.Characters[MyNumber])
				{
					Cost		= lang.GetNode("Cost");
				}
				else
				{
					Cost		= string.Empty;
				}
			}
			else
			{
				Cost		= string.Empty;
			}
		}
	}

	void Update()
	{
		if(_Target)
		{
			float	x	= transform.position.x - _Target.position.x;
			if(Mathf.Abs(x) < 0.3f)
			{
				if(!play)
				{
					play	= true;
					ChoiceSound();
				}

				transform.localScale			= new Vector3(2, 2, 2);
				nameObj.GetComponent<TextMesh>().text		= Name;
				costObj.GetComponent<TextMesh>().text		= Cost;
			}
			else
			{
				play = false;
				transform.localScale	= new Vector3(1, 1, 1);
			}
			transform.localEulerAngles	+= new Vector3(0, 30 * Time.deltaTime, 0);
		}
	}

	void ChoiceSound()
	{
		if(!GameDataManager.Sound)	return;

		if(!audio.isPlaying)	audio.PlayOneShot(Choice);
	}

	void OnEnable()
	{
		if(!_Target)	return;
		// Characters 0 and 1 are never blacked out.
		if(MyNumber <= 1)	return;

		if(!GameDataManager.Characters[MyNumber])
		{
			int size	= GetComponentInChildren<SkinnedMeshRenderer>().materials.Length;
			Material[] cMaters	= new Material[size];
			for(int i = 0; i < size; ++i)
			{
				// One new black Standard material per slot hides the model's look while it is
				// locked.
				cMaters[i]	= new Material(Shader.Find("Standard"));
				cMaters[i].color	= Color.black;
			}
			GetComponentInChildren<SkinnedMeshRenderer>().materials	= cMaters;
		}
		else
		{
			// An owned character shows no cost.
			Cost		= string.Empty;
		}
	}
}
