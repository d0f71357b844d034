/*
 * Prefs are cleared after the scene is built, because the scene's Reset rereads the saved file.
 * The first frame must then show the tutorial, and once Quit has saved, a rebuilt scene must not.
 */
using UnityEngine;
using Xunit;

public class FirstRunTests {
	[Fact]
	public void TutorialShowsOnTheFirstRunOnly() {
		var first = new Scene();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("times", 4);
		Engine.Frame();
		Assert.True(first.tutorialsi.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("starting"));
		Assert.Equal(0, PlayerPrefs.GetInt("times"));
		Engine.Quit();

		var second = new Scene();
		Engine.Frame();
		Assert.False(second.tutorialsi.activeSelf);
	}
}
