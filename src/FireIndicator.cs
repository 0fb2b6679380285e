/*
 * Draws a 20-point line starting 0.2 units along the object's forward direction and curving over a
 * sphere of radius 3.02. Each point extends the previous step and is projected back onto the
 * sphere.
 */
using UnityEngine;

public class FireIndicator : MonoBehaviour {

	// Update is called once per frame
	public void Update () {
		var mylinerenderer = GetComponent(typeof(LineRenderer)) as LineRenderer;
		float dist0 = 3.02f;
		Vector3 nextAdd = transform.forward * 0.2f;
		Vector3 nextPoint = transform.position;
		mylinerenderer.SetVertexCount (20);
		for (int i=0;i<20;i++) {
			Vector3 np = nextPoint + nextAdd;
			np = np.normalized * dist0;
			nextAdd = np - nextPoint;
			nextPoint = np;
			mylinerenderer.SetPosition (i, np);
			
		}
		
	}
}
