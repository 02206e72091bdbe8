// The start's helpers for building scene objects: blank objects, texts, buttons, blocks.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		if (tag != null) go.tag = tag;
		go.SetActive(active);
		return go;
	}

	public static Text Label(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<Text>();
	}

	public static TextMesh Mesh(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		return Obj(name, parent, x, y, z).AddComponent<TextMesh>();
	}

	public static GameObject Btn(string name, Transform parent, Action click, bool active = true)
	{
		GameObject go = Obj(name, parent, active: active);
		go.AddComponent<Image>();
		go.AddComponent<Button>().onClick = click;
		return go;
	}

	public static Material Mat() { return new Material(Shader.Find("Diffuse")) { mainTexture = new Texture() }; }

	public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	public static AnimationClip Anim(string name) { return new AnimationClip { name = name }; }

	public static BoxCollider Box(GameObject go, float sx = 1, float sy = 1, float sz = 1, float cy = 0)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(sx, sy, sz);
		box.center = new Vector3(0, cy, 0);
		return box;
	}

	// A block on a tile: a unit box from the floor up, with two materials that SetMaterial tiles.
	public static GameObject Block(string name, string tag, float x, float z, Transform parent = null)
	{
		GameObject go = Obj(name, parent, x, 0, z, tag);
		Box(go, 1, 1, 1, 0.5f);
		go.AddComponent<MeshRenderer>().sharedMaterials = new[] { Mat(), Mat() };
		go.AddComponent<SetMaterial>();
		return go;
	}

	public static GameObject Effect(string name, Transform parent, string tag = null, float lifetime = 1f)
	{
		GameObject go = Obj(name, parent, tag: tag, active: false);
		go.AddComponent<ParticleSystem>().startLifetime = lifetime;
		return go;
	}

	public static GameObject Camera(string name, Transform parent, float x, float y, float z)
	{
		GameObject cam = Obj(name, parent, x, y, z, "MainCamera");
		cam.AddComponent<Camera>();
		return cam;
	}

	// The close window: GameClose slides its panel in from the left.
	public static GameObject CloseWindow(GameObject mainObject)
	{
		GameObject root = Obj("CloseWindow", active: false);
		GameClose close = root.AddComponent<GameClose>();
		close.CloseWindow = Obj("ClosePanel", root.transform, -670, 0, 0);
		close.MainObject = mainObject;
		Btn("CloseYes", close.CloseWindow.transform, close.OnGameClose);
		Btn("CloseNo", close.CloseWindow.transform, close.OnGamePlay);
		return root;
	}

	public static T Prefab<T>(GameObject go, T value) { Engine.Prefab(go); return value; }
}

// Fires the events that a scene's animation would fire at its end: once the animator's bool is
// set (any bool with "*", or while the object is active with none), after Delay.
public class AnimationEvents : MonoBehaviour
{
	public string Bool;
	public float Delay = 1f;
	public string[] Messages;
	public bool Reset;
	private float stime;

	void Update()
	{
		Animator animator = GetComponent<Animator>();
		bool on = Bool == null || (Bool == "*" ? animator.bools.ContainsValue(true) : animator.GetBool(Bool));
		if (!on)
		{
			stime = 0f;
			return;
		}
		stime += Time.deltaTime;
		if (stime < Delay) return;
		stime = 0f;
		if (Reset) animator.SetBool(Bool, false);
		foreach (string message in Messages) gameObject.SendMessage(message);
	}
}
