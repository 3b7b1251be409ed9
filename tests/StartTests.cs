/*
 * Checks that a first launch opens the welcome screen and that turning the audio off there is
 * still in effect after a restart.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchOpensTheWelcomeScreenAndASecondRunContinuesTheSavedSettings()
    {
        TestScene.Launch();
        Assert.StartsWith("screens: welcomeScreen", TestScene.Run("wait 1", "screen"));

        TestScene.Run("press SettingsTranslator.AudioOnOff");
        Assert.Equal(0, AudioListener.volume);

        TestScene.Restart();
        Assert.Equal(0, AudioListener.volume);
        Assert.Empty(Engine.Exceptions);
    }
}
