/*
 * Drives the game from the main menu into and out of levels and checks the results: level select
 * locks and stars, starting a level, losing on the countdown or to a hat, winning by nine growths,
 * the vine's lowest point, and the reload flags. Each test starts from a fresh run on an empty
 * save. Saves made inside a test only show once the select panel is built again, either by
 * ReturnMain then OnClickStartButton, or by Restart. Level buttons are found by "Lv" plus the
 * index: their first child is read as the lock, and their second child holds the star icons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests : GameTest
{
    /// <summary>
    /// A level counts as locked while the first child of its "Lv" object is active.
    /// </summary>
    private static bool Locked(int level) => Find("Lv" + level).transform.GetChild(0).gameObject.activeSelf;

    /// <summary>
    /// Counts the active children of the button's second child, so a level saved with 3 stars shows
    /// 3 lit icons.
    /// </summary>
    private static int Stars(int level)
    {
        var stars = Find("Lv" + level).transform.GetChild(1);
        return Enumerable.Range(0, stars.childCount).Count(j => stars.GetChild(j).gameObject.activeSelf);
    }

    [Fact]
    public void LevelSelectOpensOneLevelPastTheClearedOnesAndShowsTheirStars()
    {
        // On an empty save only level 0 is open; levels 1 and 7 are checked as locked.
        Do("call StartUI OnClickStartButton");
        Assert.Null(Find("Panel"));
        Assert.Equal(new[] { false, true, true }, new[] { Locked(0), Locked(1), Locked(7) });
        Sigleton<SaveManager>.Instance.Save(0, 3);
        Sigleton<SaveManager>.Instance.Save(1, 1);
        // Leaving and reopening the select panel rebuilds it from the two saves just made. Cleared
        // levels 0 and 1 open level 2 but not level 3.
        Do("call StartUI ReturnMain");
        Assert.Null(Find("SelectPanel"));
        Do("call StartUI OnClickStartButton");
        Assert.Equal(new[] { false, true }, new[] { Locked(2), Locked(3) });
        Assert.Equal(new[] { 3, 1, 0 }, new[] { Stars(0), Stars(1), Stars(2) });
    }

    [Fact]
    public void EnteringALevelPlaysTheMusicAndCountsDownMovingTheBanner()
    {
        // Entering level 0 closes the select panel, prints "♪ bgm" to the captured console and
        // starts the timer at 60. One second later the timer reads 59 and the banner has moved 0.1
        // to the left.
        Do("call StartUI OnClickStartButton", "call StartUI OnClickLv 0");
        Assert.Null(Find("SelectPanel"));
        Assert.Contains("♪ bgm", output.ToString());
        Assert.True(Game.IsPlaying);
        var timer = Get<tk2dTextMesh>("Timer");
        var banner = Find("Banner").transform;
        var x = banner.localPosition.x;
        Assert.Equal("60", timer.text);
        Run(1);
        Assert.Equal("59", timer.text);
        Assert.Equal(x - 0.1f, banner.localPosition.x, 3);
    }

    [Fact]
    public void TheCountdownReachingZeroLosesOnce()
    {
        // The handler checks that play has already stopped when GameOver fires. Running 61 seconds
        // goes past the end of the 60-second count, and the counter shows the event fired once.
        Do("call StartUI OnClickLv 0");
        var losses = 0;
        Game.GameOver += () =>
        {
            Assert.False(Game.IsPlaying);
            losses++;
        };
        Run(61);
        Assert.Equal(1, losses);
        Assert.NotNull(Find("btnGameOver"));
        // FinalResult shows the seconds left, 0 here. btnNext is absent because no later level is
        // saved.
        Assert.Equal("0", Get<tk2dTextMesh>("FinalResult").text);
        Assert.Null(Find("btnNext"));
        // Entering the level again restarts play, and 1.5 s later the timer reads 59.
        Do("call StartUI OnClickLv 0", "wait 1.5");
        Assert.True(Game.IsPlaying);
        Assert.Equal("59", Get<tk2dTextMesh>("Timer").text);
    }

    [Fact]
    public void AHatLosesWithNextShownWhenALaterLevelIsCleared()
    {
        // Saving level 3 counts it as cleared, so losing on level 2 shows btnNext. The hat touched
        // one second in leaves 58 in FinalResult.
        Sigleton<SaveManager>.Instance.Save(3, 1);
        Do("call StartUI OnClickLv 2", "wait 1", "touch GreenHatEnemy(Clone)");
        Assert.False(Game.IsPlaying);
        Assert.NotNull(Find("GameOverPanel"));
        Assert.Equal("58", Get<tk2dTextMesh>("FinalResult").text);
        Assert.NotNull(Find("btnNext"));
        // On level 3 no later level is saved, so btnNext stays hidden.
        Do("call StartUI OnClickLv 3", "wait 1", "touch GreenHatEnemy(Clone)");
        Assert.Equal("58", Get<tk2dTextMesh>("FinalResult").text);
        Assert.Null(Find("btnNext"));
    }

    [Fact]
    public void NineGrowthsWinStopTheGameAndSaveTheStars()
    {
        // Each GrowUp gets 1.05 s to finish its move. Nine of them win level 0 and raise the vine
        // from -6 by 1.52 per growth, to -6 + 13.68 = 7.68.
        Do("call StartUI OnClickLv 0");
        for (var i = 0; i < 9; i++) Do("call VineController GrowUp", "wait 1.05");
        Assert.False(Game.IsPlaying);
        Assert.NotNull(Find("WinPanel"));
        Assert.False(Get<BoxCollider2D>("GreenHatEnemy(Clone)").enabled);
        Assert.Equal(-6 + 9 * 1.52f, Find("VineController").transform.localPosition.y, 3);
        // After a win the countdown is frozen: two more seconds leave the time unchanged.
        var left = Tick.TimeSecond;
        Run(2);
        Assert.Equal(left, Tick.TimeSecond);
        Assert.Equal(1, Find("Level7").transform.GetChild(0).localScale.x);
        // After a restart, level 0's saved stars equal the seconds left divided by 20; for
        // example, 40 seconds left give 2 stars.
        Restart();
        Assert.Equal(left / 20, Sigleton<SaveManager>.Instance.Load()[0].stars);
    }

    [Fact]
    public void CutDownLowersTheVineButNotBelowTheBottom()
    {
        var vine = Find("VineController").transform;
        // At the bottom a cut keeps the vine at -6, and one growth followed by one cut brings it
        // back to -6.
        Do("call VineController CutDown", "wait 1.1");
        Assert.Equal(-6, vine.localPosition.y);
        Do("call VineController GrowUp", "wait 1.1", "call VineController CutDown", "wait 1.1");
        Assert.Equal(-6, vine.localPosition.y, 3);
        // A cut issued 0.5 s into a growth leaves the vine one step up, at -6 + 1.52 = -4.48.
        Do("call VineController GrowUp", "wait 0.5", "call VineController CutDown", "wait 1");
        Assert.Equal(-6 + 1.52f, vine.localPosition.y, 3);
    }

    [Fact]
    public void ReloadFlagsEnterTheNextOrSameLevelOrTheSelectOnce()
    {
        // NextOne from level 2 enters level 3, and RestartAgain enters the same level again.
        Do("call StartUI OnClickLv 2", "call StartUI NextOne", "wait 0.1");
        Assert.Equal(3, Game.currentIndex);
        Assert.True(Game.IsPlaying);
        Do("call StartUI RestartAgain", "wait 0.1");
        Assert.Equal(3, Game.currentIndex);
        Assert.True(Game.IsPlaying);
        // SetFlagToSelect makes the next TestLoad open the select panel. A second TestLoad without
        // the flag returns to the main menu with play stopped.
        Do("call StartUI SetFlagToSelect", "call StartUI TestLoad", "wait 0.1");
        Assert.NotNull(Find("SelectPanel"));
        Do("call StartUI TestLoad", "wait 0.1");
        Assert.NotNull(Find("Panel"));
        Assert.False(Game.IsPlaying);
    }
}
