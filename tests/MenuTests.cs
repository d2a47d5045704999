/*
 * Checks the menu panels opened through StartUI calls: settings, the music and effect switches and
 * their saved state, pause, achievements, the team panel and exit.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void TheSettingPanelOpensAndCloses()
    {
        Do("call StartUI OpenSettingPanel");
        Assert.NotNull(Find("SettingPanel"));
        Do("call StartUI CloseSettingPanel");
        Assert.Null(Find("SettingPanel"));
    }

    /// <summary>
    /// Each case gives the switch button, the object whose AudioSource it mutes, and the prefix of
    /// its sprite names. The restart reads the same save, so the switch still shows "_off"; a
    /// second click unmutes it and shows "_on".
    /// </summary>
    [Theory]
    [InlineData("btnSound", "MusicController", "sound")]
    [InlineData("btnEffect", "StartUI", "effect")]
    public void ASoundSwitchMutesAndIsKeptAcrossARestart(string button, string source, string sprite)
    {
        Do("call StartUI OpenSettingPanel", "click " + button);
        Assert.True(Get<AudioSource>(source).mute);
        Restart();
        Do("call StartUI OpenSettingPanel");
        Assert.True(Get<AudioSource>(source).mute);
        Assert.Equal(sprite + "_off", Get<Image>(button).sprite.name);
        Do("click " + button);
        Assert.False(Get<AudioSource>(source).mute);
        Assert.Equal(sprite + "_on", Get<Image>(button).sprite.name);
    }

    [Fact]
    public void PauseFreezesTheCountdownAndTheHatsUntilResumed()
    {
        // Clicking btnPause plays "♪ btnclick" as the last console line, and ShowPausePanel opens
        // the panel. For two paused seconds the hat does not fall and the count stays at 59.
        // HidePausePanel with OnPauseClick resumes both.
        Do("call StartUI OnClickLv 0", "wait 0.5", "click btnPause");
        Assert.EndsWith("♪ btnclick\n", output.ToString());
        Do("call StartUI ShowPausePanel");
        var hat = Find("GreenHatEnemy(Clone)").transform;
        var y = hat.localPosition.y;
        Run(2);
        Assert.NotNull(Find("PausePanel"));
        Assert.Equal(y, hat.localPosition.y);
        Assert.Equal(59, Tick.TimeSecond);
        Do("call StartUI HidePausePanel", "call GameManager OnPauseClick", "wait 1");
        Assert.Null(Find("PausePanel"));
        Assert.True(hat.localPosition.y < y);
        Assert.Equal(58, Tick.TimeSecond);
    }

    [Fact]
    public void AchievementsShowTheClearedLevelsAndTheBestStarsOutOf24()
    {
        var save = Sigleton<SaveManager>.Instance;
        // Levels 0 to 3 are saved with 3 stars, then level 0 again with 1. The total stays 12, so
        // the higher count is kept. 12 of 24 fill the bar to 0.5, and four cleared levels show
        // Honor3 but not Honor4.
        for (var i = 0; i < 4; i++) save.Save(i, 3);
        save.Save(0, 1);
        Do("call StartUI ShowAchievementPanel");
        Assert.NotNull(Find("Honor3"));
        Assert.Null(Find("Honor4"));
        Assert.Equal("12/24", Get<tk2dTextMesh>("StarsNum").text);
        Assert.Equal(0.5f, Get<Image>("Bar").fillAmount);
        Do("call StartUI ReturnAchievementPanel");
        Assert.Null(Find("AchievementPanel"));
    }

    [Fact]
    public void TheTeamPanelShowsAndExitEndsTheProgram()
    {
        Do("call StartUI ShowTeamMember");
        Assert.NotNull(Find("TeamPanel"));
        // Exit sets Engine.Quit, which the GameTest constructor reset to false.
        Do("call StartUI Exit");
        Assert.True(Engine.Quit);
    }
}
