/*
 * Plays level 2 with keys and frames through Play and checks the canon, rockets, turn passing,
 * camera and launch sites. Canon and Rocket return the first clone of that name, so they need one
 * to exist. Near compares squared distances, which avoids a square root. Every test starts with a
 * load command, because engine state carries over from test to test.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests {
	static CanonScript Canon() { return (CanonScript)Named("Canon(Clone)")[0].GetComponent(typeof(CanonScript)); }
	static RocketScript Rocket() { return (RocketScript)Named("Rocket(Clone)")[0].GetComponent(typeof(RocketScript)); }
	static bool Near(Vector3 a, Vector3 b, float within) { return (a - b).sqrMagnitude < within * within; }

	[Fact]
	public void GameStartsWithBothCountriesAndTheCameraGlidesAbovePlayerOnesCanon() {
		Commands("load 2; frames 400");
		Assert.Equal("France big flag", Get<GUITexture>("/UI/Flag1").texture.name);
		Assert.Equal("Germany big flag", Get<GUITexture>("/UI/Flag2").texture.name);
		Assert.Equal(4 * 8 / 255f, Get<Renderer>("/UICountry1").material.values["_Active"]);
		Assert.Equal(5 * 8 / 255f, Get<Renderer>("/UICountry2").material.values["_Active"]);
		Assert.Equal(2, Named("Player(Clone)").Count);
		var site = Find("/LaunchSites/LaunchSiteFrance").transform;
		Assert.Equal(site.position, Canon().transform.position);
		Assert.Equal(site.up, Canon().transform.up);
		var camera = Find("/Main Camera").transform.position;
		// The glide ends 7 units out above the French site; one more frame that leaves the camera
		// where it is shows the glide is over.
		Assert.True(Near(camera, site.position.normalized * 7, .1f));
		Commands("frames 1");
		Assert.Equal(camera, Find("/Main Camera").transform.position);
	}

	[Fact]
	public void AMissingLaunchSiteIsLogged() {
		Commands("load 2");
		var sites = new GameObject("MoreSites");
		// The component is added while the object is inactive, so its sitenames are already set
		// when activation makes it look up the sites.
		sites.active = false;
		sites.AddComponent<LaunchSites>().sitenames = new[] { "Atlantis" };
		sites.active = true;
		Assert.Contains("Cant find launch site #0: Atlantis", Printed);
	}

	[Fact]
	public void CanonTurnsTiltsDrawsItsGuideAndFiresAlongTheBarrel() {
		// Ten frames each of a and w move the aim 0.9 degrees a frame from its 0 and 25 start,
		// which gives alpha -9 and betha 34.
		Commands("load 2; key a 10; key w 10");
		var canon = Canon();
		Assert.Equal(-9, canon.alpha, 3);
		Assert.Equal(34, canon.betha, 3);
		var interm = canon.transform.Find("Padas/Vidurys/Interm");
		// Yaw by alpha about the canon's up, then tilt by betha about -right, applied to forward.
		var expected = canon.transform.rotation * Quaternion.AngleAxis(-9, Vector3.up) * Quaternion.AngleAxis(34, -Vector3.right) * Vector3.forward;
		Assert.True(Near(interm.forward, expected, 1e-4f));
		var line = ((LineRenderer)interm.GetComponent(typeof(LineRenderer))).positions;
		Assert.Equal(20, line.Length);
		// The guide starts 0.2 along the barrel, and each of its 20 points is projected onto a
		// sphere of radius 3.02.
		Assert.Equal((interm.position + interm.forward * .2f).normalized * 3.02f, line[0]);
		Assert.All(line, p => Assert.Equal(3.02, Math.Sqrt(p.sqrMagnitude), 4));

		Commands("key space");
		Assert.Equal(interm.forward, Rocket().speedDirection);
		// A press held for no frames fires at speed 1, and the rocket appears 0.3 along the
		// barrel.
		Assert.Equal(1, Rocket().speed, 1);
		Assert.True(Near(Rocket().transform.position, interm.position + interm.forward * .3f, .1f));
	}

	[Fact]
	public void CanonTiltStopsAtItsLimitsAndFiresOnceATurn() {
		Commands("load 2; key w 200");
		// Tilt stops at 120 going up and at -5 going down, however long the key is held.
		Assert.Equal(120, Canon().betha);
		Commands("key s 300");
		Assert.Equal(-5, Canon().betha);
		// The second space comes after the rocket is out, so it fires nothing, and the power bar
		// turns grey and faint.
		Commands("key space; key space");
		Assert.Single(Named("Rocket(Clone)"));
		Assert.Equal(new Color(.5f, .5f, .5f, .1f), Get<GUITexture>("/UI/PowerBar").color);
	}

	// The only test on the wall clock: 4.5 s held wraps past the 4 s top to 0.625.
	[Fact]
	public void PowerGrowsWithTheTimeSpaceIsHeldAndWrapsEvery4s() {
		Commands("load 2; frames 1");
		// Paced runs follow the wall clock, which the power timer reads; at 50 frames a second,
		// 225 frames is the 4.5 s.
		Commands("key space 225", paced: true);
		Assert.InRange(Rocket().speed, 1.2f, 3.5f);
	}

	[Fact]
	public void RocketFallsNoseFirstOntoTheGlobeHitsItAndEndsTheTurn() {
		Commands("load 2; key space; frames 5");
		var rocket = Rocket();
		Assert.True(Near(rocket.transform.forward, rocket.rigidbody.velocity.normalized, .1f));
		var shown = Commands("frames 300");
		Assert.Contains("Sound: hit", shown);
		// A destroyed object compares false in Unity, so this checks that the hit removed the
		// rocket.
		Assert.False(rocket);
		Assert.Equal(1, GameManagerScript.instance.GetActivePlayer());
	}

	[Fact]
	public void ARocketThatHitsNothingIsGoneAfter20sAndTheTurnPasses() {
		Commands("load 2; key space");
		var rocket = Rocket();
		UnityEngine.Object.Destroy(Find("/Earth"));
		// With the Earth gone nothing stops the rocket: it is still there at 990 frames and gone
		// at 1010, which fits a 20 s life at 50 frames a second.
		Commands("frames 990");
		Assert.True(rocket);
		Commands("frames 20");
		Assert.False(rocket);
		Assert.Equal(1, GameManagerScript.instance.GetActivePlayer());
	}

	[Fact]
	public void ADemoRocketIgnoresCollisionsAndNeverPassesTheTurn() {
		Commands("load 2; frames 1");
		var rocket = (GameObject)UnityEngine.Object.Instantiate(Canon().rocket, new Vector3(0, 2, 0), Quaternion.identity);
		var script = (RocketScript)rocket.GetComponent(typeof(RocketScript));
		script.speedDirection = Vector3.up;
		// Init(false) makes a demo rocket; although it starts inside the globe at height 2, it
		// survives, and destroying it by hand leaves player 0 active.
		script.Init(false);
		Commands("frames 5");
		Assert.True(rocket);
		UnityEngine.Object.Destroy(rocket);
		Commands("frames 1");
		Assert.Equal(0, GameManagerScript.instance.GetActivePlayer());
	}

	[Fact]
	public void TurnsPassTheCanonAndEachPlayerKeepsItsAim() {
		// Player 0 turns with a and fires, and 300 frames let the rocket land and hand the canon
		// to player 1 at the German site with Germany's own 0 and 25 aim.
		Commands("load 2; key a 10; key space; frames 300");
		Assert.Equal(1, GameManagerScript.instance.GetActivePlayer());
		Assert.Single(Named("Canon(Clone)"));
		Assert.Equal(Find("/LaunchSites/LaunchSiteGermany").transform.position, Canon().transform.position);
		Assert.Equal(0, Canon().alpha);
		Assert.Equal(25, Canon().betha);
		Assert.Equal(.15f, Get<GUITexture>("/UI/Flag1").color.a);
		Assert.Equal(.5f, Get<GUITexture>("/UI/Flag2").color.a);
		Assert.True(Get<Renderer>("/UICountry1").enabled);
		Assert.False(Get<Renderer>("/UICountry2").enabled);

		Commands("key space; frames 300");
		Assert.Equal(0, GameManagerScript.instance.GetActivePlayer());
		// Player 0's -9 comes back with the turn, so each player's aim is kept separately.
		Assert.Equal(-9, Canon().alpha, 3);
	}

	[Fact]
	public void ArrowKeysOrbitTheCameraAtItsHeightAndCancelAGlide() {
		Commands("load 2; frames 2");
		var camera = Find("/Main Camera").transform;
		var start = camera.position;
		Commands("key left 20");
		var at = camera.position;
		// Twenty frames of the left arrow move the camera a clear distance but keep it 7 from the
		// centre and facing it.
		Assert.True((at - start).sqrMagnitude > .5f);
		Assert.Equal(7, Math.Sqrt(at.sqrMagnitude), 4);
		Assert.True(Near(camera.forward, -at.normalized, 1e-3f));
		Commands("frames 50");
		// After only 2 frames the glide from loading would still be running; the arrows stopped
		// it, so the camera holds still.
		Assert.Equal(at, camera.position);
	}
}
