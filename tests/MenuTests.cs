using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests {
	[Fact]
	public void IntroMenuLightsAnItemMovesTheLightAndRunsIt() {
		Commands("load 0; frames 150");
		Assert.Equal(Color.yellow * .5f, Get<GUITexture>("/Start").color);
		var rockets = Named("Rocket(Clone)");
		Assert.Equal(2, rockets.Count);
		Assert.All(rockets, r => Assert.True(r.transform.position.sqrMagnitude > 9));

		Commands("key up");
		Assert.Equal(Color.yellow * .5f, Get<GUITexture>("/Quit").color);
		Assert.Equal(Color.white * .5f, Get<GUITexture>("/Start").color);
		Assert.Contains("Sound: credits", Commands("key down; key down; key return"));
		Assert.True(Find("/Main Camera/Credits1").active);
		Assert.Contains("Loaded level 1", Commands("key up; key space"));
		Assert.Contains("Quit", Commands("load 0; key up; key return"));
	}
}
