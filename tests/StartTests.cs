/*
 * Checks the opening scene: only the main menu panel is shown, and the title keeps pulsing through
 * a pause. Also checks the layout when the scene is loaded on a taller screen.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void OpensOnTheMainMenuWithTheTitlePulsingThroughAPause()
    {
        Assert.NotNull(Find("Panel"));
        foreach (var panel in new[] { "SelectPanel", "SettingPanel", "AchievementPanel", "WinPanel", "PausePanel", "TeamPanel" })
        {
            Assert.Null(Find(panel));
        }
        // Even after OnPauseClick, half a second shrinks the title's scale by at least 0.05, and
        // it stays at 0.8 or more.
        Do("call GameManager OnPauseClick");
        var title = Find("Title").transform;
        var scale = title.localScale.x;
        Run(0.5f);
        Assert.InRange(title.localScale.x, 0.8f, scale - 0.05f);
    }

    [Fact]
    public void ATallScreenStretchesTheBackgroundsAndMovesTheLayoutUp()
    {
        Assert.Equal(-4.5f, Find("Player").transform.localPosition.y);
        // Loading scene 1 at height 2340 instead of 1920 stretches GameBG's y scale to 1.13. The
        // layout moves up 0.6: the player goes from -4.5 to -3.9 and the vine from -6 to -5.4.
        Screen.height = 2340;
        Engine.Load(1);
        Assert.Equal(1.13f, Get<tk2dSprite>("GameBG").scale.y);
        Assert.Equal(0.59f, Find("GameBGz").transform.localPosition.y);
        Assert.Equal(-1.8f, Find("TopGroup").transform.localPosition.y);
        Assert.Equal(-5.4f, Find("VineController").transform.localPosition.y, 3);
        Assert.Equal(-6.9f, Find("VineBottom").transform.localPosition.y, 3);
        Assert.Equal(-3.9f, Find("Player").transform.localPosition.y, 3);
    }
}
