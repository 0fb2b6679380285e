/*
 * Drives the intro, credits and country menus of levels 0 and 1 with keys, clicks and frames
 * through Play, and reads colours, positions and the text each run prints. Clicks use pixel
 * coordinates on a 1024-wide screen, which the credits test changes and then restores.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests {
	[Fact]
	public void IntroMenuLightsAnItemMovesTheLightAndRunsIt() {
		Commands("load 0; frames 150");
		// The lit item is half-bright yellow and the others are half-bright white; two demo
		// rockets fly outside radius 3.
		Assert.Equal(Color.yellow * .5f, Get<GUITexture>("/Start").color);
		var rockets = Named("Rocket(Clone)");
		Assert.Equal(2, rockets.Count);
		Assert.All(rockets, r => Assert.True(r.transform.position.sqrMagnitude > 9));

		// Up from Start wraps to Quit; down twice from Quit goes past Start to the credits item,
		// and return runs it.
		Commands("key up");
		Assert.Equal(Color.yellow * .5f, Get<GUITexture>("/Quit").color);
		Assert.Equal(Color.white * .5f, Get<GUITexture>("/Start").color);
		Assert.Contains("Sound: credits", Commands("key down; key down; key return"));
		Assert.True(Find("/Main Camera/Credits1").active);
		// Space also runs the lit item, here Start, which loads level 1.
		Assert.Contains("Loaded level 1", Commands("key up; key space"));
		Assert.Contains("Quit", Commands("load 0; key up; key return"));
	}

	[Fact]
	public void ClickOnAnIntroItemSendsItsFunctorToTheCamera() {
		Assert.Contains("Sound: credits", Commands("load 0; click 512 461"));
		// With a functor that nothing receives, SendMessage to the camera reports an error and
		// runs nothing.
		Get<IntroMenuItem>("/Quit").functor = "DoNothing";
		Assert.Contains("Error: SendMessage DoNothing has no receiver!", Commands("click 512 538"));
	}

	[Fact]
	public void CreditsWaitSlideToTheScaledLimitWaitSlideBackAndTurnOff() {
		Commands("load 0; click 512 461");
		// Screen is shared engine state, so the finally puts the width back for later tests.
		Screen.width = 1536;
		try {
			Commands("frames 45");
			var credit = Find("/Main Camera/Credits1");
			Assert.Equal(-12, credit.transform.localPosition.x);
			Commands("frames 150");
			// The slide's limit scales with the width: at 1536 it is 8.5 × 3 / 4 × 2 = 12.75.
			Assert.Equal(8.5f * 3 / 4 * 2, credit.transform.localPosition.x, 3);
			Commands("frames 250");
			Assert.Equal(-12, credit.transform.localPosition.x, 3);
			Assert.False(credit.active);
		} finally {
			Screen.width = 1024;
		}
	}

	[Fact]
	public void MusicPlaysOnThroughTheMenuAndFadesOutInTheGame() {
		Commands("load 0; key return; frames 50");
		var music = Get<AudioSource>("/Music");
		Assert.Equal(1, music.volume);
		// These clicks pick China, then the second country for player 2, then Start; the music
		// then halves in 50 frames and is destroyed within 60 more.
		Commands("click 400 130; click 600 165; click 512 690; frames 50");
		Assert.Equal(.5f, music.volume, 2);
		Commands("frames 60");
		Assert.False(music);
	}

	[Fact]
	public void CountryMenuTakesOneCountryEachAndStartsTheGame() {
		// The first Start click, with no countries chosen, does nothing; China is refused to
		// player 2 while player 1 holds it, so Start stays disabled.
		var shown = Commands("load 1; frames 1; click 512 690; click 400 130; click 600 130; click 512 690; show");
		Assert.Contains("Toggle \"China\" (x:307.2, y:115.2, width:194.6, height:32.6) on alpha 1", shown);
		Assert.Contains("Toggle \"China\" (x:522.2, y:115.2, width:194.6, height:32.6) disabled alpha 1", shown);
		Assert.Contains("Button \"Start!\" (x:256, y:660.5, width:512, height:69.1) disabled alpha 1", shown);
		Assert.DoesNotContain("Loaded level 2", shown);

		Assert.Contains("Loaded level 2", Commands("click 600 165; click 512 690; frames 1"));
		// China and USA are stored as indexes 0 and 1.
		Assert.Equal(0, ChosenPlayers.instance.player1);
		Assert.Equal(1, ChosenPlayers.instance.player2);
		Assert.Equal("USA big flag", Get<GUITexture>("/UI/Flag2").texture.name);
	}

	[Fact]
	public void EscapeStepsBackALevel() {
		Assert.Contains("Loaded level 1", Commands("load 2; frames 2; key escape"));
		Assert.Contains("Loaded level 0", Commands("key escape"));
	}
}
