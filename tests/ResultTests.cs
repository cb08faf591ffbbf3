/*
 * Drives the end-of-stage result panel through clear and failure texts and the animated count-up
 * of points. It also covers the navigation callbacks, rewarded-video dialogs that grant an item or
 * repeat the stage's points, and the rectangle ad, which follows the language, the RemoveAd
 * preference and the record panel. Each test starts from a fresh scene with English as the
 * language, videos that finish, the rectangle ad unloaded and 10 stored points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Framework.Core;
using Client.Framework.Sounds;
using Client.Framework.UI.Dialog;
using Client.Game.View.UI;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ResultTests
{
    ResultContainer result;
    DialogManager dialog;
    /// <summary>
    /// Collects every result the panel passes to onClick, in order.
    /// </summary>
    List<ResultContainer.Result> clicks = new List<ResultContainer.Result>();

    public ResultTests()
    {
        Host.NewScene();
        Advertisement.result = ShowResult.Finished;
        Application.systemLanguage = SystemLanguage.English;
        // The loaded flag is static and would otherwise carry over from the previous test.
        IMobileRectangleManager.loaded = false;
        result = Host.Place<ResultContainer>();
        dialog = Host.Place<DialogManager>();
        result.onClick = clicks.Add;
        PlayerPrefs.SetInt("CurrentPoint", 10);
    }

    string Text(object owner, string field)
    {
        return owner.Field<Text>(field).text;
    }

    /// <summary>The point count shown after each of the next frames.</summary>
    List<string> CountUp(int frames)
    {
        // One entry per frame, read after that frame has run.
        var shown = new List<string>();
        for (int i = 0; i < frames; i++)
        {
            Host.Frames(1);
            shown.Add(Text(result, "currentPointText"));
        }
        return shown;
    }

    [Fact]
    public void ClearCountsUpThePoints()
    {
        bool faded = false;
        result.Play(true, 3, true, 5, false, () => faded = true);

        Assert.Equal("Stage Clear!", Text(result, "titleText"));
        Assert.Equal("Stage 3 cleared perfectly", Text(result, "subTitleText"));
        Assert.Equal("Next", Text(result, "nextText"));
        // The stored total is already 10 + 5 = 15 before any frame runs; only the shown figure
        // counts up.
        Assert.Equal(15, PlayerPrefs.GetInt("CurrentPoint"));

        var shown = CountUp(60);
        int first = shown.IndexOf("11");
        // The count starts about 45 frames in, rises by one per frame to 15 and stays there.
        Assert.InRange(first, 44, 46);
        Assert.Equal(new[] { "11", "12", "13", "14", "15" }, shown.Skip(first).Take(5));
        Assert.Equal("15", shown.Last());
        // The sixth audio source is expected to be playing the cancel5 clip.
        var channel = GameSingleton<SoundManager>.Instance.GetComponents<AudioSource>()[5];
        Assert.Equal("cancel5", channel.clip.name);
        Assert.True(channel.isPlaying);
        Assert.True(faded);
    }

    [Fact]
    public void FailureOffersRetryWithoutPoints()
    {
        result.Play(false, 3, false, 0, false, () => { });

        Assert.Equal("Failed", Text(result, "titleText"));
        Assert.Equal("Stage 3 not cleared", Text(result, "subTitleText"));
        Assert.Equal("Retry", Text(result, "nextText"));
        Assert.Same(result.Field<Sprite>("iconRetrySprite"), result.Field<Image>("nextIcon").sprite);
        // A failure hides the retry button, the point row and the point button.
        Assert.False(result.Field<GameObject>("retryButton").activeSelf);
        Assert.False(result.Field<GameObject>("pointRoot").activeSelf);
        Assert.False(result.Field<Component>("pointButton").gameObject.activeSelf);
    }

    [Fact]
    public void NavigationFiresOnceAndEndsTheCount()
    {
        result.Play(true, 3, true, 5, false, () => { });
        Host.Frames(47);
        result.OnClickRetry();
        result.OnClickPlay();

        // Tapping mid-count jumps the shown points to the final 15, and later frames keep that
        // value.
        Assert.Equal("15", Text(result, "currentPointText"));
        Assert.Equal("15", CountUp(10).Last());
        foreach (var tap in new Action<ResultContainer>[] { other => other.OnClickPlay(), other => other.OnClickStageSelect() })
        {
            var other = Host.Place<ResultContainer>();
            other.onClick = clicks.Add;
            tap(other);
        }
        // Only Retry came from the first panel, so its later Play tap reported nothing; the fresh
        // panels supply Play and ToStageSelect.
        Assert.Equal(new[] { ResultContainer.Result.Retry, ResultContainer.Result.Play, ResultContainer.Result.ToStageSelect }, clicks);
    }

    [Fact]
    public void ItemVideoGivesAnItemOnlyWhenWatched()
    {
        result.Play(true, 3, true, 0, false, () => { });

        result.OnClickMovieItemGet();
        Assert.Equal("Watch a video to get an item?", Text(dialog, "messageText"));
        dialog.OnClickAccept();
        // Accepting with a finished video adds one item, and after the second accept the panel's
        // item count reads 1.
        Assert.Equal(1, PlayerPrefs.GetInt("FastItemCount"));
        Assert.Equal("You got an item!", Text(dialog, "messageText"));
        dialog.OnClickAccept();
        Assert.Equal("1", Text(result, "itemCountText"));

        Advertisement.result = ShowResult.Skipped;
        result.OnClickMovieItemGet();
        dialog.OnClickAccept();
        // A skipped video gives a failure notice instead of an item.
        Assert.Equal("The video could not be played.", Text(dialog, "messageText"));
        dialog.OnClickAccept();

        result.OnClickMovieItemGet();
        dialog.OnClickCancel();
        // Declining leaves the item count at 1 and hides the dialog.
        Assert.Equal(1, PlayerPrefs.GetInt("FastItemCount"));
        Assert.False(dialog.Field<GameObject>("panel").activeSelf);
    }

    [Fact]
    public void PointVideoAddsThePointsAgain()
    {
        result.Play(true, 3, true, 5, false, () => { });
        CountUp(60);

        result.OnClickMoviePoint();
        Assert.Equal("Watch a video to get 5 more points?", Text(dialog, "messageText"));
        dialog.OnClickAccept();
        // Accepting adds the stage's 5 points once more: 15 + 5 = 20.
        Assert.Equal(20, PlayerPrefs.GetInt("CurrentPoint"));
        dialog.OnClickAccept();

        var shown = CountUp(60);
        // The shown count resumes from 15 rather than restarting, and ends at 20.
        Assert.Equal("16", shown[shown.LastIndexOf("15") + 1]);
        Assert.Equal("20", shown.Last());
    }

    [Fact]
    public void RectangleAdFollowsLanguagePurchaseAndRecordPanel()
    {
        result.Play(true, 3, true, 0, true, () => { });
        Assert.True(IMobileRectangleManager.showing);
        result.LoadNativeAd();
        Assert.True(IMobileRectangleManager.loaded);

        result.OnClickRecord();
        // Opening the record panel hides the rectangle ad, and closing it brings the ad back.
        Assert.False(IMobileRectangleManager.showing);
        Assert.True(result.recordFrame.IsActive());
        result.recordFrame.OnClickCancel();
        Assert.True(IMobileRectangleManager.showing);
        Assert.False(result.recordFrame.IsActive());

        PlayerPrefs.SetString("RemoveAd", "RemoveAd");
        result.Play(true, 3, true, 0, true, () => { });
        // A RemoveAd preference stops the rectangle ad from showing.
        Assert.False(IMobileRectangleManager.showing);

        PlayerPrefs.SetString("RemoveAd", string.Empty);
        Application.systemLanguage = SystemLanguage.Korean;
        IMobileRectangleManager.loaded = false;
        result.LoadNativeAd();
        result.Play(true, 3, true, 0, true, () => { });
        // With Korean as the language, the ad neither loads nor shows.
        Assert.False(IMobileRectangleManager.loaded);
        Assert.False(IMobileRectangleManager.showing);
    }
}
