/*
 * Checks that the rewarded-video manager passes true to its callback only when a video finishes,
 * and false when the placement is unready, skipped or failed. The constructor resets the scene and
 * the static advertisement settings, then sends console output into a writer that the tests search
 * for "video finished" lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Client.Framework.Ad;
using Client.Framework.Core;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdTests
{
    StringWriter log = new StringWriter();
    List<bool> results = new List<bool>();

    public AdTests()
    {
        Host.NewScene();
        // Unready placements and the show result are static, so each test resets them before
        // running.
        Advertisement.unready.Clear();
        Advertisement.result = ShowResult.Finished;
        Console.SetOut(log);
    }

    static AdPlugin Plugin()
    {
        return GameSingleton<AdVideoManager>.Instance.Field<AdPlugin>("plugin");
    }

    [Fact]
    public void FinishedVideoRewardsCallerAndController()
    {
        GameSingleton<AdVideoManager>.Instance.Show(results.Add);
        var plugin = Plugin();
        Host.Place<AdVideoTimerButton>().ShowMovie(results.Add);

        Assert.IsType<UnityAdsPlugin>(plugin);
        Assert.Same(plugin, Plugin());
        Assert.Equal(new[] { true, true }, results);
        // Two occurrences split the log into three pieces, hence the minus one.
        Assert.Equal(2, log.ToString().Split("video finished True").Length - 1);
    }

    [Fact]
    public void SkippedFailedOrMissingVideoGivesNoReward()
    {
        Advertisement.unready.Add("rewardedVideo");
        GameSingleton<AdVideoManager>.Instance.Show(results.Add);
        // An unready placement leaves the plugin state at Initalised.
        Assert.Equal(AdPlugin.State.Initalised, Plugin().state);

        Advertisement.unready.Clear();
        Advertisement.result = ShowResult.Skipped;
        GameSingleton<AdVideoManager>.Instance.Show(results.Add);
        Advertisement.result = ShowResult.Failed;
        GameSingleton<AdVideoManager>.Instance.Show(results.Add);

        Assert.Equal(new[] { false, false, false }, results);
        Assert.DoesNotContain("video finished", log.ToString());
    }
}
