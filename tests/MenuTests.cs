/*
 * Checks the main menu scene through the Play helper. Begin clears PlayerPrefs and the score,
 * loads a level and runs one frame. Each test then sets GUI.typed or GUI.clicked, advances frames,
 * and inspects GUI.drawn and PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuDrawsPlayButtonAndHighScores()
    {
        Play.Begin(0);
        Assert.Contains("[Play Game!]", GUI.drawn);
        Assert.Contains("HIGHSCORES", GUI.drawn);
    }

    [Fact]
    public void SubmitStoresNamesThatTheLevelShows()
    {
        Play.Begin(0);
        GUI.typed[0] = "Ann";
        GUI.typed[1] = "ace";
        Play.Frames(1);
        GUI.clicked = "Submit";
        Play.Frames(1);
        Assert.Equal(("Ann", "ace"), (PlayerPrefs.GetString("pname"), PlayerPrefs.GetString("uname")));
        Assert.Contains("Saved!", GUI.drawn);
        GUI.clicked = "Play Game!";
        Play.Frames(2);
        Assert.Contains("Player: ace (Ann)", GUI.drawn);
    }

    [Fact]
    public void PlayGameStartsLevelOneAtScoreZero()
    {
        Play.Begin(0);
        // A nonzero score makes the later "Score: 0" check prove that Play Game! resets it.
        BubblesGenerator.score = 7;
        GUI.clicked = "Play Game!";
        Play.Frames(2);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains("Score: 0", GUI.drawn);
    }

    [Fact]
    public void TableShowsDefaultRowsOnFirstLaunchThenStoredScores()
    {
        Play.Begin(0);
        for (var i = 1; i <= 5; i++)
            Assert.Contains(i + ". Nickname (Player)  - 0", GUI.drawn);
        // Only pname0 and uname1 are set, so each row shows the stored values and falls back to
        // the defaults for missing keys.
        PlayerPrefs.SetInt("score0", 9);
        PlayerPrefs.SetString("pname0", "Bo");
        PlayerPrefs.SetString("uname1", "ace");
        // Reloading the menu makes the table show the newly stored values.
        Engine.Load(0);
        Play.Frames(1);
        Assert.Contains("1. Nickname (Bo)  - 9", GUI.drawn);
        Assert.Contains("2. ace (Player)  - 0", GUI.drawn);
    }
}
