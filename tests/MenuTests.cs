/*
 * Drives the main menu, scene 0, by clicks at fixed places once its 0.6 s intro is over.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayFadesOutThenLoadsTheTutorial()
    {
        Game.Start(0);
        // Play starts a fade. The tutorial, scene 1, loads only after about 0.6 s.
        Game.Do("wait 0.6", "click 0 1", "wait 0.3");
        Assert.Equal(0, Game.Scene);
        Assert.DoesNotContain("Fade 0.00 0.00 hidden", Game.Do("show"));
        Game.Do("wait 0.3");
        Assert.Equal(1, Game.Scene);
    }

    [Fact]
    public void VolumeSliderSetsTheListenerVolume()
    {
        Game.Start(0);
        Game.Do("wait 0.6", "click -0.8 -2");
        // A click at x -0.8 on the slider sets the listener volume to 0.3.
        Assert.Equal(0.3f, AudioListener.volume, 3);
    }

    [Fact]
    public void CreditsPanelOpensAndCloses()
    {
        Game.Start(0);
        Assert.DoesNotContain("CreditsPanel", Game.Do("wait 0.6", "show"));
        Assert.Contains("CreditsPanel", Game.Do("click 0 -0.5", "show"));
        Assert.DoesNotContain("CreditsPanel", Game.Do("click 3 3", "show"));
    }
}
