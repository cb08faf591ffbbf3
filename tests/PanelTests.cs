/*
 * Places the story panel and the score panel in a fresh scene and checks that their setters reach
 * the right child widgets: text, colours, the background sprite, a shake that settles back,
 * hiding, the stars and the score bar.
 */
using System.Collections.Generic;
using Client.Game.UI;
using Client.Game.View.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    public PanelTests()
    {
        Host.NewScene();
    }

    [Fact]
    public void StoryPanelShowsTextBackgroundAndShake()
    {
        var story = Host.Place<ScenarioContainer>();
        var bg = story.Field<Image>("bgImage");

        story.SetText("Hello");
        Assert.Equal("Hello", story.Field<Text>("comment").text);
        Assert.False(story.loadingText.gameObject.activeSelf);
        // Empty text brings the loading text back into view.
        story.SetText("");
        Assert.True(story.loadingText.gameObject.activeSelf);
        story.SetTextColor(new Color(1, 0, 0));
        Assert.Equal(new Color(1, 0, 0), story.Field<Text>("comment").color);
        // One colour call tints both the comment and the loading text.
        Assert.Equal(new Color(1, 0, 0), story.loadingText.color);

        story.SetBg("");
        Assert.False(bg.gameObject.activeSelf);
        story.SetBg("room");
        Assert.True(bg.gameObject.activeSelf);
        Assert.Equal("room", bg.sprite.name);
        story.SetBackColor(new Color(0, 0, 1));
        Assert.Equal(new Color(0, 0, 1), story.Field<Image>("backImage").color);

        int completed = 0;
        story.Shake(() => completed++);
        // After one frame the shake has moved the background; forty frames later it is back at the
        // origin and the completion callback has run exactly once.
        Host.Frames(1);
        Assert.NotEqual(new Vector2(0, 0), bg.rectTransform.anchoredPosition);
        Host.Frames(40);
        Assert.Equal(new Vector2(0, 0), bg.rectTransform.anchoredPosition);
        Assert.Equal(1, completed);

        story.Hide();
        Assert.False(story.Field<GameObject>("root").activeSelf);
    }

    [Fact]
    public void ScorePanelShowsStarsAndScore()
    {
        var score = Host.Place<ScorePanel>(3);
        var stars = score.Field<List<GameObject>>("starList");
        // Stars are switched on first, so finding them all off after a frame shows that the panel
        // hid them itself.
        stars.ForEach(star => star.SetActive(true));

        Host.Frames(1);
        Assert.All(stars, star => Assert.False(star.activeSelf));
        score.SetStar(stars[1], true);
        Assert.True(stars[1].activeSelf);
        score.SetScore(0, 150, 300);
        Assert.Equal("150", score.Field<Text>("scoreText").text);
        // The expected fill of 0.5 matches 150 out of 300.
        Assert.Equal(0.5f, score.Field<Image>("barImage").fillAmount);
    }
}
