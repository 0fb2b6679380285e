/*
 * Flies a launched rocket under an inverse-distance pull toward the origin plus drag. On impact it
 * reports the hit and is destroyed. Whenever it is disabled, whether by impact or by the 20 s
 * timeout, it passes the turn.
 */
using UnityEngine;

public class RocketScript : MonoBehaviour {
	public Vector3 speedDirection;
	public float speed;
	public float friction;
	float fa = 10;
	bool enableCollisions = true;

	public void Init() {
		rigidbody.velocity = speed * speedDirection;
		Destroy(gameObject, 20);
	}

	public void Init(bool collisions) {
		Init();
		// Set after Init so it only changes collision and turn handling.
		enableCollisions = collisions;
	}

	void OnDisable() {
		// Passes the turn only when the manager still exists.
		if (enableCollisions && GameManagerScript.instance)
			GameManagerScript.instance.SendMessage("SwitchPlayer");
	}

	void FixedUpdate() {
		// Aerodynamics - use vel as the pointy end
		transform.LookAt(transform.position + rigidbody.velocity, transform.up);
		// Gravity
		rigidbody.AddForce(-transform.position / transform.position.sqrMagnitude * fa - friction * rigidbody.velocity);
	}
	
	void OnCollisionEnter(Collision col) {
		if (enableCollisions) {
			// The target gets only the first contact point and may have no handler.
			col.gameObject.SendMessage("YouAreHit", col.contacts[0], SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
	}
}
