// The start: does the host's part (a scene, its objects, frames and a player's taps) for the game's
// scripts and prints what each screen shows. Argument: a stage's TMX file, else the shipped sample.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Client.Framework.Behaviours;
using Client.Framework.Behaviours.UI;
using Client.Framework.Tiled;
using Client.Framework.UI.Dialog;
using Client.Game.UI;
using Client.Game.View.UI;
using UnityEngine;
using UnityEngine.UI;

// Reads an instance field by name through reflection, public or not, so the script can print texts
// the screens keep private. A misspelt name makes GetField return null and the GetValue call
// throw.
T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
string Text(object owner, string name) => Field<Text>(owner, name).text;

// Starting from an empty scene and empty saved values keeps earlier objects out of the frame loop
// and the scene lookups.
Host.NewScene();
Application.persistentDataPath = Directory.CreateTempSubdirectory("example").FullName;

var tmx = args.Length > 0 ? File.ReadAllText(args[0]) : Resources.Load<TextAsset>("Stages/stage1").text;
var stage = new PuzzleParam(new TiledData(tmx));
// Move stages report their move count; every other limit type reports its time limit.
var limit = stage.limitType == PuzzleParam.LimitType.Move ? stage.maxMoveCount : stage.timeLimit;
Console.WriteLine($"Stage: limit {stage.limitType} {limit}, goal {stage.clearType} {stage.restValue}, stars at {string.Join("/", stage.clearPointList)}");
Console.WriteLine($"  colour goals 1..6: {string.Join(" ", Enumerable.Range(1, 6).Select(stage.GetRestColors))}");
// The callback is set before the AddPoint calls so that any star they award gets printed.
stage.onAddStar = star => Console.WriteLine($"  star {star} earned");
foreach (var points in new[] { 50, 200 })
{
    Console.WriteLine($"  add {points} points");
    stage.AddPoint(points);
}

var dialog = Host.Place<DialogManager>();
var records = Host.Place<RecordManager>();
var result = Host.Place<ResultContainer>();
result.Play(true, 1, true, 5, true, () => Console.WriteLine("Result: faded in"));
Console.WriteLine($"Result: {Text(result, "titleText")} | {Text(result, "subTitleText")} | {Text(result, "nextText")}");
// Sixty frames of 1/30 s give the placed behaviours two seconds of Update calls before the point
// text is read.
Host.Frames(60);
Console.WriteLine($"  points counted up to {Text(result, "currentPointText")}");
result.OnClickMoviePoint();
Console.WriteLine($"Dialog: {Text(dialog, "messageText")} -> yes");
// Close hides the panel before it runs the callback, so a dialog opened by that callback stays up
// for the next OnClickAccept.
dialog.OnClickAccept();
Console.WriteLine($"Dialog: {Text(dialog, "messageText")} -> OK");
dialog.OnClickAccept();
Host.Frames(60);
Console.WriteLine($"  points counted up again to {Text(result, "currentPointText")}");

// Each clip rotates this array by its index: clip 0 runs red, green, blue; clip 1 runs green,
// blue, red; and clip 2 runs blue, red, green.
var colors = new[] { new Color32(255, 0, 0, 255), new Color32(0, 255, 0, 255), new Color32(0, 0, 255, 255) };
for (int clip = 0; clip < 3; clip++)
{
    // Frames of plain colours stand in for the screen capture; each clip starts on its own colour.
    records.AddRecord(colors.Skip(clip).Concat(colors.Take(clip)).Select(color =>
    {
        var texture = new Texture2D(32, 32);
        texture.SetPixels32(Enumerable.Repeat(color, 32 * 32).ToArray());
        return texture;
    }).ToList());
}
var frame = result.recordFrame;
frame.recordTimeList = new List<int> { 30, 75, 125 };
frame.stageIndex = 1;
result.OnClickRecord();
Console.WriteLine($"Dialog: {Text(dialog, "messageText")} -> yes");
dialog.OnClickAccept();
dialog.OnClickAccept();
Host.Frames(4);
// Take(3) keeps only the first three texts, because Host.Place fills every list field with four
// entries by default.
Console.WriteLine($"Record: clips {string.Join(", ", Field<List<Text>>(frame, "timeTextList").Take(3).Select(text => text.text))}");
frame.OnClickThumbnail(1);
Console.WriteLine($"  tap on clip 2: {Text(frame, "convertTitleText")}, GIF written");
// Two frames let the tapped UniGifImageCustom run Update, which puts a decoded frame on its
// RawImage.
Host.Frames(2);
var preview = Field<RawImage>(Field<List<UniGifImageCustom>>(frame, "unigifImageList")[1], "rawImage").texture;
Console.WriteLine($"  preview shows a {preview.width}x{preview.height} frame");
frame.OnClickTweet();
Console.WriteLine($"Shared: \"{SocialConnector.SocialConnector.lastText}\" {SocialConnector.SocialConnector.lastUrl} {SocialConnector.SocialConnector.lastImagePath}");
frame.OnClickCancel();

var story = Host.Place<ScenarioContainer>();
story.SetText("The cat found a key.");
story.SetBg("room");
story.Shake(() => Console.WriteLine("Story: shake completed"));
Host.Frames(31);
Console.WriteLine($"Story: \"{Text(story, "comment")}\" over {Field<Image>(story, "bgImage").sprite.name}");

// The argument 3 gives every list field of ScorePanel three new objects, so starList holds three
// stars.
var score = Host.Place<ScorePanel>(3);
// One frame runs ScorePanel's Start, if it has one, before its methods are used.
Host.Frames(1);
var stars = Field<List<GameObject>>(score, "starList");
score.SetStar(stars[0], true);
score.SetScore(0, 150, 300);
// Active star objects print as * and inactive ones as -.
Console.WriteLine($"Score: {Text(score, "scoreText")}, bar {Field<Image>(score, "barImage").fillAmount:P0}, stars {string.Join(" ", stars.Select(star => star.activeSelf ? "*" : "-"))}");
