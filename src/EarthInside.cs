/*
 * Animates the material each frame. Two texture layers scroll diagonally at different speeds, and
 * each color channel drifts up to 0.1 around the color captured in Start, with alpha fixed at 1.
 */
using UnityEngine;

public class EarthInside : MonoBehaviour {

	Color color;
	// Use this for initialization
	public void Start () {
		color = renderer.material.color;
	}
	
	// Update is called once per frame
	public void Update () {
		var time = Time.time;
		var mat = renderer.material;
		mat.SetTextureOffset("_MainTex", new Vector2(time * 0.11f, time * 0.11f));
		mat.SetTextureOffset("_MainTex2", new Vector2(time * 0.08f, time * 0.08f));
		mat.color = new Color(color.r + Mathf.Cos (time * 2.1f) * 0.1f, 
			color.g + Mathf.Cos (time * 1.3f) * 0.1f, 
			color.b + Mathf.Cos (time * 1.9f) * 0.1f, 1.0f);
	}
}
