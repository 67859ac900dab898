/*
 * Steps the tutorial scene (scene 1) and the single-image scene (scene 6) through clicks and
 * waits, reading the shown sprite from the `show` dump. After the last image, a click starts a
 * transition: the scene is still loaded 0.4 s later and has become scene 2 by 0.6 s.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void ClicksStepThroughIntroTutorialAndOutroThenLoadTheBossRound()
    {
        Game.Start(1);
        Assert.Contains("MainImage 0.00 0.00 sprite=Intro0", Game.Do("wait 0.6", "show"));
        foreach (var name in new[] { "Intro1", "Tutorial0", "Tutorial1", "Tutorial2", "Outro0" })
        {
            var shown = Game.Do("click 0 0", "wait 1", "show");
            // The trailing newline pins the whole sprite name.
            Assert.Contains($"MainImage 0.00 0.00 sprite={name}\n", shown);
            // The Skip button is present exactly while a Tutorial image shows.
            Assert.Equal(name.StartsWith("Tutorial"), shown.Contains("Skip"));
        }
        Game.Do("click 0 0", "wait 0.4");
        Assert.Equal(1, Game.Scene);
        Game.Do("wait 0.2");
        Assert.Equal(2, Game.Scene);
    }

    [Fact]
    public void SkipGoesToTheOutroAndHidesTheButton()
    {
        Game.Start(1);
        // Two clicks move Intro0 to Intro1, then to Tutorial0.
        Game.Do("wait 0.6", "click 0 0", "wait 1", "click 0 0", "wait 1");
        // The click at 7.5 -4.5 jumps from Tutorial0 straight to Outro0.
        var shown = Game.Do("click 7.5 -4.5", "wait 1", "show");
        Assert.Contains("sprite=Outro0", shown);
        Assert.DoesNotContain("Skip", shown);
        Game.Do("click 0 0", "wait 0.6");
        Assert.Equal(2, Game.Scene);
    }

    [Fact]
    public void SingleImageShowsTheSharedSpriteAndClickAfterFadeInLoadsTheNextScene()
    {
        SceneSharedData.RestartValues();
        SceneSharedData.SingleImageSceneSprite = new Sprite("Won");
        SceneSharedData.SingleImageSceneAfterIndex = 2;
        Commands.Start(6);
        // This first click comes during the fade-in and leaves scene 6 loaded.
        Assert.Contains("Image 0.00 0.00 sprite=Won", Game.Do("click 0 0", "wait 1", "show"));
        Assert.Equal(6, Game.Scene);
        // SingleImageSceneAfterIndex set above makes scene 2 the destination.
        Game.Do("click 0 0", "wait 0.4");
        Assert.Equal(6, Game.Scene);
        Game.Do("wait 0.2");
        Assert.Equal(2, Game.Scene);
    }
}
