/*
 * Slides its object along x and/or y with SmoothStep easing. After waitTime it eases from its
 * starting local position to the limits over moveTime seconds, holds for waitTime2, eases back,
 * then deactivates the object.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class SmoothMover : MonoBehaviour {
	public float waitTime=1;
	public float moveTime=2;
	public float waitTime2 = 3;
	
	public float xLimit=8.5f;
	public float yLimit=0;
	public bool moveX=true;
	public bool moveY=false;
	
	public void Start() {
		StartCoroutine(Do());
	}
	
	public IEnumerator Do() {
		yield return new WaitForSeconds(waitTime);
		var aspect=Screen.width*1f/Screen.height;
		// Scales the x target by aspect relative to 4:3; at 16:9, 8.5 * 0.75 * 1.778 is about
		// 11.33.
		var actualXLimit=xLimit*3f/4f*aspect;
		
		var time=moveTime;
		
		float x=transform.localPosition.x;
		float y=transform.localPosition.y;

		while(time>=0) {
			if (moveX) {
				float newX=Mathf.SmoothStep(x, actualXLimit, 1-time/moveTime);
				var pos=transform.localPosition;
				pos.x=newX;
				transform.localPosition=pos;
			}
			if (moveY) {
				float newY=Mathf.SmoothStep(y, yLimit, 1-time/moveTime);
				var pos=transform.localPosition;
				pos.y=newY;
				transform.localPosition=pos;
			}
			
			time-=Time.deltaTime;
			yield return null;
		}
		
		yield return new WaitForSeconds(waitTime2);
		time=moveTime;

		while(time>=0) {
			if (moveX) {
				// Progress runs from 1 down to 0 here, so the same curve is traced backwards to
				// the starting point.
				float newX=Mathf.SmoothStep(x, actualXLimit, time/moveTime);
				var pos=transform.localPosition;
				pos.x=newX;
				transform.localPosition=pos;
			}
			if (moveY) {
				float newY=Mathf.SmoothStep(y, yLimit, time/moveTime);
				var pos=transform.localPosition;
				pos.y=newY;
				transform.localPosition=pos;
			}
			
			time-=Time.deltaTime;
			yield return null;
		}
		
		gameObject.active=false;
		yield return null;
	}
}
