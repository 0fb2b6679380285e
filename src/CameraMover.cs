/*
 * Keeps the camera on a sphere of radius Constants.kRadius + heightAbove around the origin,
 * looking at the origin. Arrow keys slide it along its own right and up axes. With no key held,
 * after FocusOnto, it glides toward the point above the focused transform.
 */
using UnityEngine;

public class CameraMover : MonoBehaviour {
	private Vector3 target;
	private Vector3 targetAbove;
	public float heightAbove = 4;
	public float speed = 2;
	
	public void FocusOnto(Transform tr) {
		target = tr.position;
		// Scales the target's direction to the camera sphere, so the glide ends directly above it.
		targetAbove = target.normalized * (Constants.kRadius + heightAbove);	
	}
	
	// Update is called once per frame
	public void Update () {
		var pos = transform.position;
		bool keypressed = false;
		if (Input.GetKey("left")) {
			pos -= transform.right * Time.deltaTime * speed;
			keypressed = true;
			// Any arrow key cancels the focus. Vector3.zero means no target, so a target exactly
			// at the origin is also ignored.
			target = Vector3.zero;
		}	
		if (Input.GetKey("right")) {
			pos += transform.right * Time.deltaTime * speed;
			keypressed = true;
			target = Vector3.zero;
		}	
		if (Input.GetKey("up")) {
			pos += transform.up * Time.deltaTime * speed;
			keypressed = true;
			target = Vector3.zero;
		}	
		if (Input.GetKey("down")) {
			pos -= transform.up * Time.deltaTime * speed;
			keypressed = true;
			target = Vector3.zero;
		}

		if (!keypressed) {
			if (target == Vector3.zero)
				return;
			// Stops once within 0.1 units of the goal (squared distance 0.01).
			if ((pos - targetAbove).sqrMagnitude < .01f)
				return;
			pos += (targetAbove - pos).normalized * Time.deltaTime * speed;
		}
		// Pulls the straight-line step back onto the sphere.
		pos = pos.normalized * (Constants.kRadius + heightAbove);

		transform.position = pos;
		transform.LookAt(Vector3.zero, transform.up);
	}
}
