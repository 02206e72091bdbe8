/*
 * At Start, replaces the renderer's two shared materials with new Diffuse materials. Each copies
 * its texture and color and is tiled by the object's world scale.
 */
using UnityEngine;

public class SetMaterial : MonoBehaviour {

	public bool side;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		Material[] mts = new Material[2];
		Vector3 v = transform.lossyScale;

		mts [0] = new Material (Shader.Find ("Diffuse"));
		mts [0].mainTexture = GetComponent<Renderer>().sharedMaterials[0].mainTexture;
		mts[0].mainTextureScale = new Vector2(v.x, v.y);
		mts [0].color = GetComponent<Renderer>().sharedMaterials[0].color;
		
		mts [1] = new Material (Shader.Find ("Diffuse"));
		mts [1].mainTexture = GetComponent<Renderer>().sharedMaterials[1].mainTexture;
		// Slot 1 swaps the axes unless side is set. A lossy scale of (4, 2) tiles it (2, 4), or
		// (4, 2) with side.
		float tileX = v.y;
		float tileY = v.x;
		if (side) {
			tileX = v.x;
			tileY = v.y;
		}
		mts[1].mainTextureScale = new Vector2(tileX, tileY);
		mts [1].color = GetComponent<Renderer>().sharedMaterials[1].color;

		GetComponent<Renderer>().sharedMaterials = mts;
	}
}
