// Builds the scenes the way example/ does and runs their frames, as the host does.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static void Begin(int level)
    {
        PlayerPrefs.DeleteAll();
        BubblesGenerator.score = 0;
        Engine.buildScene = Game.Build;
        Engine.Load(level);
        Engine.Frame();
    }

    public static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
            Engine.Frame();
    }

    public static GameObject[] Bubbles => Engine.scene.Where(g => g.GetComponent<BubbleController>() != null).ToArray();
}
