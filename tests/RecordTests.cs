/*
 * Covers the replay record frame: thumbnails and time labels for recorded clips, turning a tapped
 * clip into a GIF with a preview, sharing and closing, and the consent dialog shown when no
 * ReplayMode preference exists. The constructor gives each test its own persistent data folder
 * holding a leftover RecordGif3.gif. It records two clips of three solid 4x2 frames, then sets the
 * frame's record times, stage and death count.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client.Framework.Behaviours;
using Client.Framework.Behaviours.UI;
using Client.Framework.UI.Dialog;
using Client.Game.UI;
using Sdcb.SimdCodecs.Abstractions;
using Sdcb.SimdCodecs.Gif;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RecordTests
{
    RecordFrame frame;
    DialogManager dialog;
    bool closed;
    List<List<Texture2D>> clips = new List<List<Texture2D>>();
    /// <summary>
    /// One frame per colour, in this order; the decoded GIF is compared against the same order.
    /// </summary>
    static readonly Color32[] Colors = { new Color32(255, 0, 0, 255), new Color32(0, 255, 0, 255), new Color32(0, 0, 255, 255) };

    public RecordTests()
    {
        Host.NewScene();
        // A new temporary folder for each test keeps GIF files written by other tests out of the
        // existence checks.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "RecordGif3.gif"), "old");
        var records = Host.Place<RecordManager>();
        for (int clip = 0; clip < 2; clip++)
        {
            // Plain-coloured frames stand in for the screen capture.
            clips.Add(Colors.Select(color =>
            {
                var texture = new Texture2D(4, 2);
                texture.SetPixels32(Enumerable.Repeat(color, 8).ToArray());
                return texture;
            }).ToList());
            records.AddRecord(clips[clip]);
        }
        dialog = Host.Place<DialogManager>();
        frame = Host.Place<RecordFrame>();
        // 125 seconds reads as 2:05 in the first label, which the test expects to end at 2:15.
        frame.recordTimeList = new List<int> { 125, 30 };
        frame.stageIndex = 7;
        frame.deadCount = 2;
    }

    string Gif(int index)
    {
        return Path.Combine(Application.persistentDataPath, "RecordGif" + index + ".gif");
    }

    void Open()
    {
        frame.Show(true, () => closed = true);
        Host.Frames(3);
    }

    [Fact]
    public void TapWritesAGifPreviewsAndSharesIt()
    {
        PlayerPrefs.SetInt("ReplayMode", 1);
        Open();
        // The leftover RecordGif3.gif is gone once the frame has opened.
        Assert.False(File.Exists(Gif(3)));
        Assert.Same(clips[0][0], frame.Field<List<RawImage>>("thumbnailList")[0].texture);
        Assert.Equal("2:05 - 2:15", frame.Field<List<Text>>("timeTextList")[0].text);

        frame.OnClickThumbnail(0);
        Assert.Equal("Converting", frame.Field<Text>("convertTitleText").text);
        var data = File.ReadAllBytes(Gif(0));
        GifImageDecoder.TryOpenFrames(data, out IImageFrameReader reader);
        // One RGBA canvas of 4 x 2 pixels x 4 bytes receives every decoded frame, so it is copied
        // after each one.
        var canvas = new byte[4 * 2 * 4];
        var frames = reader.EnumerateFramesInto(canvas, 0, PixelFormat.Rgba32).Select(timing => canvas.ToArray()).ToList();
        Assert.Equal(Colors.Select(color => Enumerable.Repeat(new[] { color.r, color.g, color.b, color.a }, 8).SelectMany(pixel => pixel)), frames);

        Host.Frames(2);
        // Two frames after the tap, the converting view has given way to the selection view with
        // its share and close buttons.
        Assert.False(frame.Field<RectTransform>("convertFrame").gameObject.activeSelf);
        Assert.True(frame.Field<RectTransform>("selectFrame").gameObject.activeSelf);
        Assert.True(frame.Field<Component>("tweetButton").gameObject.activeSelf);
        Assert.True(frame.Field<Component>("closeButton").gameObject.activeSelf);
        Assert.NotNull(frame.Field<List<UniGifImageCustom>>("unigifImageList")[0].Field<RawImage>("rawImage").texture);

        frame.OnClickTweet();
        // The share text carries the stage index 7 and the death count 2 set in the constructor.
        Assert.Equal("I played stage 7 and failed 2 times!", SocialConnector.SocialConnector.lastText);
        Assert.Equal("share.example/app", SocialConnector.SocialConnector.lastUrl);
        Assert.Equal(Gif(0), SocialConnector.SocialConnector.lastImagePath);
        frame.OnClickCancel();
        Assert.True(closed);
        Assert.False(frame.IsActive());
    }

    [Fact]
    public void ConsentComesFirstAndASecondTapReselects()
    {
        Open();
        // Without a ReplayMode preference, opening first asks for consent; accepting stores 1 and
        // shows a notice.
        Assert.Equal("Record your play to share it?", dialog.Field<Text>("messageText").text);
        dialog.OnClickAccept();
        Assert.Equal(1, PlayerPrefs.GetInt("ReplayMode"));
        Assert.Equal("Recording is on. You can switch it off in the settings.", dialog.Field<Text>("messageText").text);
        Assert.True(frame.Field<Component>("closeButton").gameObject.activeSelf);

        frame.OnClickThumbnail(0);
        frame.OnClickThumbnail(1);
        // A tap on clip 1 right after clip 0, with no frame in between, writes no file for clip 1.
        Assert.False(File.Exists(Gif(1)));
        Host.Frames(1);
        File.Delete(Gif(0));
        frame.OnClickThumbnail(0);
        // With its file deleted, a repeat tap on clip 0 does not write it again, while clip 1 now
        // gets its file.
        Assert.False(File.Exists(Gif(0)));
        frame.OnClickThumbnail(1);
        Assert.True(File.Exists(Gif(1)));
    }
}
