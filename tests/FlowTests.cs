/*
 * Tests level flow and the five-slot high-score table. Each test starts a scene with Play.Begin,
 * changes BubblesGenerator's static score or the swarm directly, advances with Play.Frames, then
 * checks the loaded level, GUI.drawn and PlayerPrefs. Scores reads slots score0 to score4, where a
 * missing key gives 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests
{
    static void DestroyAllBubbles()
    {
        foreach (var b in Play.Bubbles)
            Object.Destroy(b);
    }

    static int[] Scores => Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetInt("score" + i)).ToArray();

    [Fact]
    public void SwarmSinksAndGainsARowEvery5000Frames()
    {
        Play.Begin(2);
        // The third row is expected exactly at the 4999th frame, taking 24 bubbles to 36, twelve
        // on each of y 7, 8 and 9.
        Play.Frames(4998);
        Assert.Equal(24, Play.Bubbles.Length);
        Play.Frames(1);
        Assert.Equal(36, Play.Bubbles.Length);
        Assert.All(new[] { 7f, 8f, 9f }, y => Assert.Equal(12, Play.Bubbles.Count(b => b.transform.position.y == y)));
    }

    [Fact]
    public void SwarmReachingTheLineTurnsBlackAndSavesTheScoreOnce()
    {
        Play.Begin(1);
        BubblesGenerator.score = 5;
        // Moving the parent moves every child by the same amount, because a child's position is
        // the parent's plus its offset.
        GameObject.FindGameObjectWithTag("bubbleswarm").transform.position = new Vector3(0, -12, 0);
        var low = Play.Bubbles.First(b => b.transform.position.y < -3.5f);
        Play.Frames(1);
        Assert.Equal(Color.black, low.GetComponent<Renderer>().material.color);
        Assert.Equal(0, Application.loadedLevel);
        // Only slot 0 holds 5, so the score must be saved once and not on every frame.
        Assert.Equal(new[] { 5, 0, 0, 0, 0 }, Scores);
    }

    [Fact]
    public void EscapeSavesTheScoreAndReturnsToTheMenu()
    {
        Play.Begin(2);
        BubblesGenerator.score = 3;
        Input.Press("escape");
        Play.Frames(1);
        // The release comes after the frame, because GetKeyDown holds only for the frame after
        // Press.
        Input.Release("escape");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(3, Scores[0]);
    }

    [Fact]
    public void ClearedLevelShowsItsLabelThenLoadsTheNextWithTheScore()
    {
        Play.Begin(1);
        BubblesGenerator.score = 2;
        DestroyAllBubbles();
        Play.Frames(2);
        Assert.Contains("LEVEL 1 COMPLETE!", GUI.drawn);
        // This pins the delay: still level 1 after 151 frames (3.02 s at 0.02 s a frame) and level
        // 2 by 153.
        Play.Frames(149);
        Assert.Equal(1, Application.loadedLevel);
        Play.Frames(2);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Contains("Score: 2", GUI.drawn);
    }

    [Fact]
    public void ClearingLevelThreeSavesTheScoreAndReturnsToTheMenu()
    {
        Play.Begin(3);
        BubblesGenerator.score = 4;
        DestroyAllBubbles();
        Play.Frames(2);
        Assert.Contains("CONGRATULATIONS YOU HAVE COMPLETED THE GAME!!", GUI.drawn);
        Assert.Equal(4, Scores[0]);
        Play.Frames(150);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void SavedScoreTakesItsPlaceBelowEqualScores()
    {
        Play.Begin(0);
        foreach (var (slot, score) in new[] { (0, 9), (1, 5), (2, 2) })
        {
            PlayerPrefs.SetInt("score" + slot, score);
            PlayerPrefs.SetString("pname" + slot, "P" + slot);
        }
        BubblesGenerator.score = 5;
        BubblesGenerator.pname = "New";
        BubblesGenerator.saveScore();
        Assert.Equal(new[] { 9, 5, 5, 2, 0 }, Scores);
        // The new 5 goes below the existing 5, the lower entries shift down one slot, and the
        // empty last slot is expected to read "Player".
        Assert.Equal(new[] { "P0", "P1", "New", "P2", "Player" }, Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetString("pname" + i)));
    }
}
