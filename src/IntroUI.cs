/*
 * Runs a keyboard menu over the items textures. Exactly one entry is tinted activeColor, the up
 * and down keys move the highlight with wrap-around, and space or return runs the action for the
 * highlighted position. Start highlights the first entry and spawns two rockets from rocketPrefab.
 */
using System;
using UnityEngine;

[Serializable]
public class IntroUI : MonoBehaviour {

	public GUITexture[] items;
	public Color activeColor=Color.yellow*0.5f;

	public GameObject rocketPrefab;

	public GameObject earthPrefab;

	private int index=0;

	public SmoothMover[] credits;

	public AudioClip creditsAudio;

	public void Start() {
		items[index].color=activeColor;

		LaunchDemoRocket(new Vector3(0,0,3).normalized*4,new Vector3(-1,1,0.2f).normalized,3.5f);
		LaunchDemoRocket(new Vector3(0,0,3).normalized*4.5f,new Vector3(1,1,0.2f).normalized,3.5f);
	}

	public void LaunchDemoRocket(Vector3 pos, Vector3 dir, float pw) {
		var rocket=(GameObject)Instantiate(rocketPrefab, pos, Quaternion.AngleAxis(0,dir));

		var th=(RocketScript)rocket.GetComponent("RocketScript");
		th.speedDirection=dir;
		th.speed=pw;
		th.Init(false);
	}

	public void Update() {
		var newIndex=index;
		
		// move up/down
		if (Input.GetKeyDown("up")) {
			newIndex--;
			// Wraps from the first entry to the last; with three items, pressing up at 0 gives 2.
			if (newIndex<0) newIndex=items.Length-1;
		}
		if (Input.GetKeyDown("down")) {
			newIndex++;
			if (newIndex>=items.Length) newIndex=0;
		}
		
		if (newIndex!=index) {
			// The old entry returns to half-brightness white before the new one is tinted, so only
			// one entry stays highlighted.
			items[index].color=Color.white*0.5f;
			items[newIndex].color=activeColor;
			index=newIndex;
		}

		// action
		if (Input.GetKeyDown("space") || Input.GetKeyDown("return")) {
			switch(index) {
			case 0:
				DoStart();
				break;
			case 1:
				DoCredits();
				break;
			case 2:
				DoQuit();
				break;
			}
		}
	}

	public void DoStart() {
		Application.LoadLevel(Application.loadedLevel+1);
	}

	public void DoCredits() {
		AudioSource.PlayClipAtPoint(creditsAudio, Vector3.zero,1);
		foreach (SmoothMover cred in credits) {
			cred.gameObject.active=true;
		}
	}

	public void DoQuit() {
		Application.Quit();
	}
}
