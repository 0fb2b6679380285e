/*
 * Clicking this object sends the message named by functor to the main camera.
 */
using UnityEngine;

public class IntroMenuItem : MonoBehaviour {

	public string functor = "";
	
	public void OnMouseDown () {
		Camera.main.SendMessage(functor);
	}
}
