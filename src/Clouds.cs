using UnityEngine;

public class Clouds : MonoBehaviour {
	// Update is called once per frame
	public void Update () {
		// Two layers scroll at different rates so the clouds appear to shift against each other.
		renderer.material.SetTextureOffset("_MainTex", new Vector2(Time.time * 0.005f , 0));
		renderer.material.SetTextureOffset("_MainTex2", new Vector2(Time.time * 0.003f , 0));
	}
}
