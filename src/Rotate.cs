using System;
using UnityEngine;

[Serializable]
public class Rotate : MonoBehaviour {

	public Vector3 speed=new Vector3(0,10,0);
	
	// Update is called once per frame
	public void Update () {
		// Degrees per second, so the default turns 10 degrees a second around Y.
		transform.Rotate(speed*Time.deltaTime);
	}
}
