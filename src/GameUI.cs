using UnityEngine;

/// <summary>
/// No per-frame behaviour.
/// </summary>
public class GameUI : MonoBehaviour {

	// Update is called once per frame
	public void Update () {
	}
}
