/*
 * Survives scene loads; when scene index 2 loads, it fades its audio volume from 1 to 0 over about
 * two seconds, then destroys its object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MusicPlayer : MonoBehaviour {
	public void Awake() {		
		DontDestroyOnLoad (this);
	}
	
	public void OnLevelWasLoaded(int level) {
		if (level==2) StartCoroutine(Fadeout());
	}
	
	private IEnumerator Fadeout() {
		for (float i = 2; i>0;i-=Time.deltaTime) {
			audio.volume=i/2;
			yield return null;
		}
		Destroy(gameObject);
		yield return null;
	}
}
