/*
 * Checks the items picked up by touching them in level 0. The time item adds 5 seconds, is capped
 * at 60 and moves the banner. Thunder stuns the player, shows a bolt and changes the face sprite.
 * A player tagged invincible is still hit by thunder but is not stopped by a hat.
 */
using UnityEngine;
using Xunit;

public class ItemTests : GameTest
{
    [Fact]
    public void TheTimeItemAddsFiveSecondsWithAPopAndMovesTheBannerRight()
    {
        // Ten seconds in, the item adds 5 seconds, plays the "money" clip and moves the banner
        // right by 0.5. It also enlarges the timer and lowers the red in its color.
        Do("call StartUI OnClickLv 0", "wait 10");
        var banner = Find("Banner").transform;
        var x = banner.localPosition.x;
        var left = Tick.TimeSecond;
        Do("touch TimeAddItem", "wait 0.6");
        Assert.Equal("money", Get<tk2dSpriteAnimator>("Effect").CurrentClip);
        Assert.Equal(left + 5, Tick.TimeSecond);
        Assert.Equal(x + 0.5f, banner.localPosition.x, 3);
        Assert.True(Find("Timer").transform.localScale.x > 1);
        Assert.True(Get<tk2dTextMesh>("Timer").color.r < 1);
        Assert.Null(Find("TimeAddItem"));
    }

    [Fact]
    public void AddedTimeStopsAtSixtyAndANegativeAmountAddsNothing()
    {
        Do("call StartUI OnClickLv 0", "wait 2");
        // A negative amount leaves the count as it was, at 57. The time item then raises it only
        // to the 60 cap, which puts the banner back at x 0.
        Tick.AddTime(-3);
        Assert.Equal(57, Tick.TimeSecond);
        Do("touch TimeAddItem");
        Assert.Equal(60, Tick.TimeSecond);
        Assert.Equal(0, Find("Banner").transform.localPosition.x);
    }

    [Fact]
    public void ThunderStunsThePlayerAndStrikesTheFace()
    {
        // Thunder plays the "thunder" clip and sets IsDizzy. After 0.25 s the face shows sprite 43
        // and the bolt is at y -1.62. The bolt is gone 1.2 s later. Dizziness ends within the next
        // 3.6 s, but the face only returns to sprite 1 after another 0.4 s.
        Do("call StartUI OnClickLv 0", "touch ThunderItem");
        Assert.Equal("thunder", Get<tk2dSpriteAnimator>("Effect").CurrentClip);
        Assert.True(Sigleton<NewSpawnManager>.Instance.IsDizzy);
        Assert.Null(Find("ThunderItem"));
        var face = Get<tk2dSprite>("Face");
        Run(0.25f);
        Assert.Equal(43, face.spriteId);
        Assert.Equal(-1.62f, Find("Bolt").transform.localPosition.y, 3);
        Run(1.2f);
        Assert.Null(Find("Bolt"));
        Run(3.6f);
        Assert.False(Sigleton<NewSpawnManager>.Instance.IsDizzy);
        Assert.Equal(43, face.spriteId);
        Run(0.4f);
        Assert.Equal(1, face.spriteId);
    }

    [Fact]
    public void AnInvinciblePlayerIsStruckByThunderButPassesThroughHats()
    {
        // The tag is set before the level starts, so the hat touch that follows leaves play
        // running.
        Find("PlayerCollider").tag = "invincible";
        Do("call StartUI OnClickLv 0", "touch GreenHatEnemy(Clone)", "touch ThunderItem");
        Assert.True(Game.IsPlaying);
        Assert.True(Sigleton<NewSpawnManager>.Instance.IsDizzy);
    }
}
