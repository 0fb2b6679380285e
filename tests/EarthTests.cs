/*
 * Drives level 2 through Play, fires rockets into the globe and checks how the Earth component
 * removes country pieces, scales each player's health bar and ends the game once a player's
 * country is empty. Start loads the level, keeps the canon's rocket prefab in the static rocket
 * field, and must run before Hit, which clones that prefab. Health reads a bar's pixel width,
 * which the tests expect to lie between 24 and 128.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class EarthTests {
	static GameObject rocket;

	static Earth Start() {
		Commands("load 2; frames 1");
		rocket = ((CanonScript)Named("Canon(Clone)")[0].GetComponent(typeof(CanonScript))).rocket;
		return Get<Earth>("/Earth");
	}

	// A rocket just inside the globe, for the host's physics to collide with it in the next frame.
	static string Hit(Vector3 point) {
		var shot = (GameObject)Object.Instantiate(rocket, point * .99f, Quaternion.identity);
		var script = (RocketScript)shot.GetComponent(typeof(RocketScript));
		// Aimed at the globe's centre, so the rocket heads inward from 0.99 of the given point.
		script.speedDirection = -point;
		script.Init();
		return Commands("frames 1");
	}

	static float Health(int player) { return Get<GUITexture>("/UI/Health" + player).pixelInset.width; }

	[Fact]
	public void AHitKnocksOutNearbyPiecesAndReportsTheCountriesThatLostThem() {
		var earth = Start();
		var france = Find("/LaunchSites/LaunchSiteFrance").transform.position;
		Assert.Contains("Sound: hit", Hit(france));
		int left = earth.countryPieces[4].Count, total = earth.countryPieceCount[4];
		Assert.InRange(left, 1, total - 1);
		// Health maps the pieces left onto 24 to 128: with 3 of 4 pieces left it would read 24 +
		// 0.75 × 104 = 102.
		Assert.Equal(24 + (float)left / total * 104, Health(1), 3);
		Assert.Contains(Named("Indicator(Clone)"), i => i.renderer.material.values["_Active"].Equals(4 * 8 / 255f));
		Assert.Contains(Get<MeshFilter>("/Earth").mesh.vertices, v => v == Vector3.zero);

		float health = Health(1);
		// The same spot now holds only knocked-out pieces, so the hit is a miss and neither the
		// count nor the health changes.
		Assert.Contains("Sound: miss", Hit(france));
		Assert.Equal(left, earth.countryPieces[4].Count);
		Assert.Equal(health, Health(1));
	}

	[Fact]
	public void EachBandOfTheMapIsACountryAndABorderPieceCountsForBoth() {
		var earth = Start();
		Assert.Equal(0, earth.countryPieceCount[0]);
		Assert.All(Enumerable.Range(1, 16), c => Assert.InRange(earth.countryPieceCount[c], 1, 400));
		var france = earth.countryPieces[4].Cast<int>();
		Assert.NotEmpty(france.Intersect(earth.countryPieces[5].Cast<int>()));
		Assert.Empty(france.Intersect(earth.countryPieces[6].Cast<int>()));

		// This point is expected to lie on a border, so both bars drop below the full 128.
		Hit(Program.OnGlobe(90, 0) * 3);
		Assert.True(Health(1) < 128 && Health(2) < 128);
	}

	[Fact]
	public void APlayerWhoseCountryIsGoneLosesAndTheIntroReturnsAfter18s() {
		var earth = Start();
		// Sweeps longitudes 52 to 92 and latitudes -88 to 88 in 8-degree steps, and stops each
		// column once France has no pieces left.
		for (int lon = 52; lon < 100; lon += 8)
			for (int lat = -88; lat < 90 && earth.countryPieces[4].Count > 0; lat += 8)
				Hit(Program.OnGlobe(lon, lat) * 3);
		Assert.Empty(earth.countryPieces[4]);
		Assert.Equal(24, Health(1));
		Commands("frames 30");
		// Thirty frames after the last hit, the losing country's label is fully shown, the canon
		// and players are removed and the God view shows the winner's flag.
		Assert.Contains(GUI.drawn, d => d.StartsWith("Label \"France\"") && d.EndsWith("alpha 1"));
		Assert.Empty(Named("Canon(Clone)"));
		Assert.Empty(Named("Player(Clone)"));
		Assert.True(Find("/Main Camera/God/Plane").active);
		Assert.Equal("Germany big flag", Get<Renderer>("/Main Camera/God/Flag").material.mainTexture.name);
		// 30 + 840 = 870 frames is still short of 18 s, while 910 frames is past it, at 50 frames
		// a second.
		Assert.DoesNotContain("Loaded level 0", Commands("frames 840"));
		Assert.Contains("Loaded level 0", Commands("frames 40"));
	}

	[Fact]
	public void AHitPlayersHealthBarMapsItsPiecesLeftOnto24To128() {
		Start();
		// Country 5 feeds player 2's bar: 24 + 30 / 120 × 104 = 50, while player 1's bar stays
		// full.
		Camera.main.SendMessage("HitCountry", new CountryHit { country = 5, left = 30, total = 120 });
		Assert.Equal(50, Health(2));
		Assert.Equal(128, Health(1));
	}

	[Fact]
	public void ACountryOfNoPlayerShowsItsHistoryWhichANewOneReplacesAndPlayGoesOn() {
		Start();
		// Country 1 belongs to neither player, so only its history label appears: the canon stays,
		// the God view stays off and no health changes.
		Camera.main.SendMessage("HitCountry", new CountryHit { country = 1, left = 0, total = 90 });
		Commands("frames 100");
		Assert.Contains(GUI.drawn, d => d.StartsWith("Label \"China\""));
		Assert.Single(Named("Canon(Clone)"));
		Assert.False(Find("/Main Camera/God").active);
		Assert.Equal(128, Health(1));
		Camera.main.SendMessage("HitCountry", new CountryHit { country = 7, left = 0, total = 90 });
		Commands("frames 400");
		Assert.Contains(GUI.drawn, d => d.StartsWith("Label \"Japan\"") && d.EndsWith("alpha 1"));
		Assert.DoesNotContain(GUI.drawn, d => d.Contains("China"));
		// Gone after fade in, 8 s and fade out.
		Commands("frames 60");
		Assert.Empty(GUI.drawn);
	}
}
