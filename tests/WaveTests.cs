/*
 * Checks the hat spawner in level 0. Normal waves match a pattern of the current stage from
 * Coordinates.json and speed up over time. Special hats fall often and fast from a row. Fallen
 * hats return to a pool and are reused, and the special hat's glow twinkles. Hats are read from
 * SpawnManager's active children, split by isSp, and private spawner fields are read or set by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class WaveTests : GameTest
{
    /// <summary>
    /// A coordinate's x picks the hat's x from this array, and its y is scaled by 1.5. For example,
    /// (4, 2) maps to (3.34, 3).
    /// </summary>
    private static readonly float[] rows = { -3.34f, -1.67f, 0, 1.67f, 3.34f };

    /// <summary>
    /// Only active children count, since fallen hats stay inactive under the spawner.
    /// </summary>
    private static List<GreenHatItem> Hats(bool isSp)
    {
        var spawner = Find("SpawnManager").transform;
        return Enumerable.Range(0, spawner.childCount).Select(i => spawner.GetChild(i).gameObject)
            .Where(g => g.activeSelf).Select(g => g.GetComponent<GreenHatItem>()).Where(h => h.isSp == isSp).ToList();
    }

    /// <summary>
    /// The newest wave: the hats of older waves have fallen below -8 by the time it spawns.
    /// </summary>
    private static string Wave() => Key(Hats(false).Where(h => h.transform.localPosition.y > -1)
        .Select(h => (h.transform.localPosition.x, h.transform.localPosition.y)));

    /// <summary>
    /// Sorting the points makes the key independent of spawn order, so a wave can be compared with
    /// a pattern.
    /// </summary>
    private static string Key(IEnumerable<(float x, float y)> spots) => string.Join(" ", spots.OrderBy(s => s));

    /// <summary>
    /// The file holds one list of patterns per stage, and each pattern is a list of coordinates.
    /// </summary>
    private static IEnumerable<string> Patterns(int stage) => JsonConvert
        .DeserializeObject<List<List<List<Coordinate>>>>(File.ReadAllText("Coordinates.json"))[stage]
        .Select(p => Key(p.Select(c => (rows[c.x], 1.5f * c.y))));

    private static object Spawner(string field) => typeof(SpawnManager)
        .GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Sigleton<SpawnManager>.Instance);

    [Fact]
    public void WavesSpawnAStagePatternWithARisingSpeedThenTheNextStage()
    {
        Do("call StartUI OnClickLv 0");
        // The first wave matches a stage-0 pattern, is white and moves at 12. After 16 s the newly
        // spawned hats move at 14.
        Assert.Contains(Wave(), Patterns(0));
        Assert.All(Hats(false), h => Assert.Equal(Color.white, h.GetComponent<tk2dSprite>().color));
        Assert.All(Hats(false), h => Assert.Equal(12, h.moveSpeed));
        Run(16);
        RunUntil(() => Hats(false).Any(h => h.transform.localPosition.y >= 0));
        Assert.All(Hats(false).Where(h => h.transform.localPosition.y >= 0), h => Assert.Equal(14, h.moveSpeed));
        // Setting startTime 20 s back moves the spawner to stage index 1, and the next wave must
        // match a stage-1 pattern.
        typeof(SpawnManager).GetField("startTime", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(Sigleton<SpawnManager>.Instance, DateTime.Now.AddSeconds(-20));
        RunUntil(() => (int)Spawner("currentGroupIndex") == 1);
        Run(0.5f);
        RunUntil(() => Hats(false).Any(h => h.transform.localPosition.y >= 0));
        Assert.Contains(Wave(), Patterns(1));
    }

    [Fact]
    public void SpecialHatsFallAtThirtyFromARowEveryOneSecondOrLess()
    {
        Do("call StartUI OnClickLv 0");
        var spawns = 0;
        // 640 frames make 10 s. A special hat is counted in the frame it sits at y 0, and it must
        // be on a row, move at 30 and have an empty trail. 10 to 15 such spawns are expected.
        for (var frame = 0; frame < 640; frame++)
        {
            Engine.Frame(1 / 64f);
            var hat = Hats(true).FirstOrDefault(h => h.transform.localPosition.y == 0);
            if (hat == null) continue;
            spawns++;
            Assert.Contains(hat.transform.localPosition.x, rows);
            Assert.Equal(30, hat.moveSpeed);
            Assert.Equal(0, hat.GetComponent<TrailRenderer>().positionCount);
        }
        Assert.InRange(spawns, 10, 15);
    }

    [Fact]
    public void FallenHatsGoBackToTheirPoolAndAreReused()
    {
        Do("call StartUI OnClickLv 0");
        // The first hat is deactivated below -20 and stays in EnemyList until reused. Five seconds
        // later the spawner still has at most 10 children.
        var first = Hats(false)[0].gameObject;
        RunUntil(() => !first.activeSelf);
        Assert.True(first.transform.localPosition.y < -20);
        Assert.Contains(first, (List<GameObject>)Spawner("EnemyList"));
        RunUntil(() => first.activeSelf);
        Run(5);
        Assert.True(Find("SpawnManager").transform.childCount <= 10);
    }

    [Fact]
    public void TwinkleFadesTheGlowInAndOutUntilStopped()
    {
        Do("call StartUI OnClickLv 0");
        var hat = Find("GreenHatSpEnemy(Clone)");
        var glow = Get<tk2dSprite>("GreenHatLighting(Clone)");
        // StartTwinkle brings the glow's alpha to 1 at 0.5 s and back to 0.5 at 0.75 s. After
        // StopTwinkle it ends at 0.
        Do("call GreenHatSpEnemy(Clone) StartTwinkle");
        Run(0.5f);
        Assert.Equal(1, glow.color.a, 3);
        Run(0.25f);
        Assert.Equal(0.5, glow.color.a, 3);
        hat.SendMessage("StopTwinkle");
        Run(0.25f);
        Assert.Equal(0, glow.color.a);
    }
}
