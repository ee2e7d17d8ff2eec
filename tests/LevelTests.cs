/*
 * Checks one level's play: the starting swarm, turning the cannon, previewing and firing,
 * sticking, popping three of a colour, and bouncing off a wall. Swarm finds the object tagged
 * bubbleswarm. Shot is the only bubble with no parent, so Single throws if there are none or
 * several.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static Transform Swarm => GameObject.FindGameObjectWithTag("bubbleswarm").transform;

    static GameObject Shot => Play.Bubbles.Single(b => b.transform.parent == null);

    [Theory]
    [InlineData(1, "bubbleRed bubbleYellow")]
    [InlineData(2, "bubbleRed bubbleGreen bubbleYellow")]
    [InlineData(3, "bubbleRed bubbleGreen bubbleYellow bubbleBlue")]
    public void LevelStartsWithTwoRowsOfItsColours(int level, string colours)
    {
        Play.Begin(level);
        var bubbles = Play.Bubbles;
        Assert.Equal(24, bubbles.Length);
        Assert.All(bubbles, b => Assert.Contains(b.tag, colours.Split(' ')));
        Assert.All(bubbles, b => Assert.True(b.rigidbody.isKinematic && b.transform.parent == Swarm));
        // Two rows at y 8 and 9, each spanning x -5 to 6.
        Assert.Equal(new[] { 8f, 9f }, bubbles.Select(b => b.transform.position.y).Distinct().Order());
        Assert.Equal(Enumerable.Range(-5, 12).Select(x => (float) x), bubbles.Select(b => b.transform.position.x).Distinct().Order());
        Assert.Contains("Level: " + level, GUI.drawn);
    }

    [Theory]
    [InlineData("left", 0.6f, 54f)]
    [InlineData("right", 359.4f, 301f)]
    public void HoldingAKeyTurnsTheCannonUpToItsClamp(string key, float firstFrame, float clamp)
    {
        Play.Begin(1);
        var cannon = GameObject.FindGameObjectWithTag("cannon").transform;
        Input.Press(key);
        Play.Frames(1);
        // Turning right by 0.6 reads 359.4, because eulerAngles wraps into 0 to 360. After 200
        // more frames the angle must sit at its clamp.
        Assert.Equal(firstFrame, cannon.eulerAngles.z, 3);
        Play.Frames(200);
        Input.Release(key);
        Assert.Equal(clamp, cannon.eulerAngles.z, 3);
    }

    [Fact]
    public void SpaceShowsTheNextBubbleAndReleaseFiresItUpTheBarrel()
    {
        Play.Begin(1);
        Input.Press("space");
        Play.Frames(1);
        var preview = Shot;
        // The preview is expected half a unit above and 0.1 right of the cannon at (0.5, -6).
        Assert.Equal((0.6f, -5.5f), (preview.transform.position.x, preview.transform.position.y));
        Assert.True(preview.rigidbody.isKinematic);
        Input.Release("space");
        Play.Frames(11);
        Assert.NotSame(preview, Shot);
        Assert.Equal(preview.tag, Shot.tag);
        Assert.Equal(0.5f, Shot.transform.position.x, 3);
        // This is 20 - 1.962 = 18.038: a launch speed of 20 upward, less ten steps of 9.81 × 0.02.
        Assert.Equal(20 - 10 * 9.81f * 0.02f, Shot.rigidbody.velocity.y, 3);
    }

    // Fires the next bubble straight up at two swarm bubbles moved to (0, 3) and (1, 3), of its own
    // colour or another; the rest of the swarm is removed.
    static GameObject[] FireAtPair(bool sameColour)
    {
        Play.Begin(1);
        Input.Press("space");
        Play.Frames(1);
        var colour = Shot.tag;
        // Take(2) needs two swarm bubbles whose match with the shot's colour equals sameColour.
        var pair = Play.Bubbles.Where(b => b.transform.parent != null && (b.tag == colour) == sameColour).Take(2).ToArray();
        foreach (var b in Play.Bubbles.Where(b => b.transform.parent != null).Except(pair))
            Object.Destroy(b);
        // These are world positions, and Transform stores them as offsets from the swarm.
        pair[0].transform.position = new Vector3(0, 3, 5);
        pair[1].transform.position = new Vector3(1, 3, 5);
        Input.Release("space");
        Play.Frames(1);
        // The shot is captured one frame after the release, then flies for 29 more frames.
        var three = pair.Append(Shot).ToArray();
        Play.Frames(29);
        return three;
    }

    [Fact]
    public void ShotSticksToBubblesOfAnotherColour()
    {
        var shot = FireAtPair(false)[2];
        Assert.True(shot.rigidbody.isKinematic);
        Assert.Same(Swarm, shot.transform.parent);
        Assert.InRange(shot.transform.position.y, 2, 3);
        Assert.Equal(0, BubblesGenerator.score);
    }

    [Fact]
    public void ThreeOfOneColourTurnGreyAndPopForPoints()
    {
        var three = FireAtPair(true);
        Assert.All(three, b => Assert.Equal(Color.grey, b.GetComponent<Renderer>().material.color));
        // Three bubbles popped are expected to give three points, and after 50 more frames no
        // bubble is left.
        Assert.Equal(3, BubblesGenerator.score);
        Play.Frames(50);
        Assert.Empty(Play.Bubbles);
    }

    [Fact]
    public void WallPushesTheShotBackTowardsTheMiddle()
    {
        Play.Begin(1);
        // 54 is the left clamp found above.
        GameObject.FindGameObjectWithTag("cannon").transform.eulerAngles = new Vector3(0, 0, 54);
        Input.Press("space");
        Play.Frames(1);
        Input.Release("space");
        var lowest = 0f;
        // Play.Frames sits in the iterator, so the position is read before each of the 30 frames.
        for (var i = 0; i < 30; i++, Play.Frames(1))
            lowest = System.Math.Min(lowest, Shot.transform.position.x);
        // The left wall's inner face is at -6.5 + 0.5 = -6, so a radius-0.5 shot should get no
        // lower than -5.5.
        Assert.InRange(lowest, -5.5f, -5);
        Assert.True(Shot.rigidbody.velocity.x > 0 && Shot.transform.position.x > lowest + 1);
    }
}
