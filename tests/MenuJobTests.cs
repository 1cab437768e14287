using UnityEngine;
using Xunit;

public class MenuJobTests
{
	[Fact]
	public void LaunchLoadsTheMenuAndShowsTheCounts()
	{
		using (GameSession game = new GameSession(2.0f))
		{
			Assert.NotNull(MainMenuDirectorScript.instance);
			Assert.Equal(1, Application.loadedLevel);
			string screen = game.Screen();
			Assert.Contains("click  PlayButton", screen);
			Assert.Contains("label  EmeraldCount: 0", screen);
			Assert.Contains("label  KeyCount: 0", screen);
			Assert.Contains("AdMobAndroid.createBanner", game.log.ToString());
			Assert.True(MainMenuDirectorScript.instance.musicAudioSource.isPlaying);
		}
	}
}
