/*
 * Checks that SmoothFollow settles behind its target, and that the level 0 scenery animates to
 * values computed from Time.time after a set number of frames.
 */
using UnityEngine;
using Xunit;
using static Play;

public class SceneryTests {
	[Fact]
	public void SmoothFollowStaysBehindItsTargetAtItsHeightLookingAtIt() {
		Commands("load 1");
		var target = new GameObject("Target");
		target.transform.position = new Vector3(1, 2, 3);
		target.transform.rotation = Quaternion.Euler(0, 90, 0);
		var camera = new GameObject("Follower", typeof(SmoothFollow));
		Commands("frames 10");
		// Without a target the follower stays at the origin.
		Assert.Equal(Vector3.zero, camera.transform.position);

		((SmoothFollow)camera.GetComponent(typeof(SmoothFollow))).target = target.transform;
		Commands("frames 600");
		// The target at (1,2,3) faces +x, so 600 frames settle the follower 10 behind it and 5
		// above it: (-9,7,3).
		Assert.True((camera.transform.position - new Vector3(-9, 7, 3)).sqrMagnitude < 1e-4f);
		Assert.True((camera.transform.forward - (target.transform.position - camera.transform.position).normalized).sqrMagnitude < 1e-6f);
	}

	[Fact]
	public void CloudsScrollTheCorePulsesRoundItsColourAndTheGlobeSpins() {
		Commands("load 0; frames 50");
		var clouds = Get<Renderer>("/Earth/Clouds").material.values;
		Assert.Equal(new Vector2(Time.time * .005f, 0), clouds["_MainTex"]);
		Assert.Equal(new Vector2(Time.time * .003f, 0), clouds["_MainTex2"]);
		var core = Get<Renderer>("/Earth/EarthInside").material.color;
		Assert.Equal(.8f + Mathf.Cos(Time.time * 2.1f) * .1f, core.r, 5);
		Assert.Equal(.3f + Mathf.Cos(Time.time * 1.3f) * .1f, core.g, 5);
		// Fifty frames turn the globe to 10 degrees about y.
		Assert.Equal(10, Find("/Earth").transform.eulerAngles.y, 3);
	}
}
