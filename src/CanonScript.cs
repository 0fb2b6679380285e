/*
 * Runs one cannon for a single shot. Each frame it turns aim keys into yaw and pitch, times how
 * long space is held to set power, and redraws the power bar. Releasing space spawns a rocket
 * whose speed comes from that power.
 */
using UnityEngine;
using System;

public class CanonScript : MonoBehaviour {

	internal float alpha;
	internal float betha = 15;
	float power;
	float powerMax = 5;
	DateTime fireTime = DateTime.Now;
	bool fireDown;
	bool fired;

	public float angleStep;
	public GameObject rocket;
	
	Transform m_Vidurys;
	Transform m_Interm;
	GUITexture m_UI;

	// Use this for initialization
		void Start() {
		m_Vidurys = transform.Find("Padas/Vidurys");
		m_Interm = transform.Find("Padas/Vidurys/Interm");
		m_UI = transform.Find("/UI/PowerBar").guiTexture;
	}
	
	// Update is called once per frame
	void Update() {
		float angle = angleStep * Time.deltaTime;

		if (Input.GetKey("a"))
			alpha -= angle;
		if (Input.GetKey("d"))
			alpha += angle;

		if (Input.GetKey("s"))
			betha -= angle;
		if (Input.GetKey("w"))
			betha += angle;

		// Pitch stays between -5 and 120 degrees; yaw has no limit.
		betha = Mathf.Clamp(betha, -5, 120);

		if (!fired) {
			if (Input.GetKeyDown("space")) {
				fireTime = DateTime.Now;
				fireDown = true;
			}
		} else
			power = 0;
		
		if (!fired && Input.GetKey("space")) {
			TimeSpan span = DateTime.Now - fireTime;
			// Power ramps with hold time and wraps every 4 s: a 5000 ms hold gives 1000 % 4000 =
			// 1000, so 5 * 1000 / 4000 = 1.25.
			power = powerMax * ((int)span.TotalMilliseconds % 4000) /4000;
		}
				

		// fireDown is set only by a press made while not fired, so each cannon launches one
		// rocket.
		if (fireDown && Input.GetKeyUp("space"))
			FireRocket();

		m_Vidurys.localRotation = Quaternion.AngleAxis(alpha, Vector3.up);
		m_Interm.localRotation = Quaternion.AngleAxis(betha, -Vector3.right);

		Rect rect = m_UI.pixelInset;
		// The bar is 22 px wide at zero power and 256 px at full power.
		rect.width = 22 + (power / powerMax) * 234;
		m_UI.pixelInset = rect;
		m_UI.color = new Color(.5f, .5f, .5f, fired ? .1f : .5f);
	}

	public void FireRocket() {
		fired = true;
		fireDown = false;
		GameObject spawned = (GameObject)Instantiate(rocket, m_Interm.position + m_Interm.forward * .3f, m_Interm.rotation);
		RocketScript rscript = (RocketScript)spawned.GetComponent(typeof(RocketScript));
		rscript.speedDirection = m_Interm.forward;
		// Launch speed ranges from 1 to 6.
		rscript.speed = 1 + power;
		rscript.Init();

	}
}
