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
}
