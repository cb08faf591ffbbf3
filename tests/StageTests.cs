/*
 * Builds PuzzleParam from a small Tiled map whose cell layer carries the stage properties. It
 * checks how the stage picks its limit and clear type and reads colour goals, star thresholds and
 * drop rates. It also checks that missing or non-numeric numbers are rejected and that progress is
 * reported through the callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Framework.Tiled;
using Xunit;

public class StageTests
{
    /// <summary>A stage map whose cell layer holds the defaults, changed by key/value pairs; null leaves one out.</summary>
    static PuzzleParam Stage(params string[] changes)
    {
        var values = new Dictionary<string, string>
        {
            ["score1"] = "100", ["score2"] = "200", ["score3"] = "300", ["move"] = "20", ["time"] = "0",
            ["jelly"] = "0", ["itemdrop"] = "0", ["clear_red"] = "5", ["clear_blue"] = "3", ["clear_green"] = "",
            ["droprot_red"] = "10", ["droprot_green"] = "20", ["droprot_blue"] = "30",
            ["droprot_yellow"] = "40", ["droprot_orange"] = "50", ["droprot_purple"] = "60",
        };
        // Changes must come in key, value pairs.
        for (int i = 0; i < changes.Length; i += 2)
        {
            values[changes[i]] = changes[i + 1];
        }
        // Keys set to null are dropped, so their property is absent from the map.
        var rows = values.Where(row => row.Value != null).Select(row => $"<property name=\"{row.Key}\" value=\"{row.Value}\"/>");
        return new PuzzleParam(new TiledData($"<map><layer name=\"cell\"><properties>{string.Concat(rows)}</properties></layer></map>"));
    }

    [Fact]
    public void StageMapSetsLimitGoalsAndThresholds()
    {
        var stage = Stage();

        Assert.Equal(PuzzleParam.LimitType.Move, stage.limitType);
        Assert.Equal(20, stage.restMoveCount);
        Assert.Equal(PuzzleParam.ClearType.Counter, stage.clearType);
        // The remaining goal is red 5 plus blue 3 = 8; the empty green goal adds nothing.
        Assert.Equal(8, stage.restValue);
        Assert.Equal(5, stage.GetRestColors(1));
        Assert.Equal(3, stage.GetRestColors(3));
        Assert.Equal(new[] { 100, 200, 300 }, stage.clearPointList);
        // Colours 1 to 6 map to the droprot entries in the order red, green, blue, yellow, orange,
        // purple.
        Assert.Equal(new[] { 10, 20, 30, 40, 50, 60 }, Enumerable.Range(1, 6).Select(color => stage.dropRotDict[color]));
    }

    [Fact]
    public void LimitAndGoalFollowTheirPriorities()
    {
        // A zero move limit together with a time of 60 switches the stage to a time limit with
        // restTime 60.
        var timed = Stage("move", "0", "time", "60");
        Assert.Equal(PuzzleParam.LimitType.Time, timed.limitType);
        Assert.Equal(60f, timed.restTime);

        // A jelly goal outranks an item drop goal, which in turn outranks the colour goals that
        // are still set by default; with no colour goals, the stage falls back to Score.
        Assert.Equal(PuzzleParam.ClearType.Jelly, Stage("jelly", "4", "itemdrop", "2").clearType);
        var drop = Stage("itemdrop", "2");
        Assert.Equal(PuzzleParam.ClearType.ItemDrop, drop.clearType);
        Assert.Equal(2, drop.value);
        Assert.Equal(2, drop.restValue);
        Assert.Equal(PuzzleParam.ClearType.Score, Stage("clear_red", null, "clear_blue", null).clearType);
    }

    [Fact]
    public void MissingNumbersThrowButAMissingColourGoalCountsZero()
    {
        foreach (var key in new[] { "score2", "move", "time", "jelly", "itemdrop", "droprot_purple" })
        {
            // Dropping any of these properties throws, even time on a move-limited stage, while a
            // dropped colour goal reads as zero.
            Assert.Throws<FormatException>(() => Stage(key, null));
        }
        Assert.Throws<FormatException>(() => Stage("move", "many"));
        Assert.Equal(0, Stage("clear_red", null).GetRestColors(1));
    }

    [Fact]
    public void ProgressGivesStarsAndReportsEachChange()
    {
        var stage = Stage();
        var stars = new List<int>();
        var limits = new List<int>();
        var colors = new List<int>();
        stage.onAddStar = stars.Add;
        stage.onDecLimitValue = limits.Add;
        stage.onDecRestColor = (color, rest) => colors.Add(rest);

        // With thresholds 100, 200 and 300, 250 points cross the first two and report stars 1 and
        // 2; 100 more reaches 350 and the third star.
        Assert.True(stage.AddPoint(250));
        Assert.Equal(new[] { 1, 2 }, stars);
        Assert.True(stage.AddPoint(100));
        // With three stars already held, a further AddPoint returns false.
        Assert.False(stage.AddPoint(1000));
        Assert.Equal(3, stage.currentStar);

        stage.restMoveCount = 19;
        Assert.Equal(19, stage.RestMove());
        var timed = Stage("move", "0", "time", "60");
        timed.onDecLimitValue = limits.Add;
        timed.restTime = 12.7f;
        // RestMove reports the remaining moves, or the rest time truncated (12.7 becomes 12), and
        // sends each value to onDecLimitValue.
        Assert.Equal(12, timed.RestMove());
        Assert.Equal(new[] { 19, 12 }, limits);

        for (int i = 0; i < 4; i++)
        {
            stage.DecRestColors(3);
        }
        // Blue's goal of 3 reports 2, 1 and 0; the fourth decrement reports nothing, and the goal
        // stays at 0.
        Assert.Equal(new[] { 2, 1, 0 }, colors);
        Assert.Equal(0, stage.GetRestColors(3));
    }
}
