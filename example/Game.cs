// The host's part of the game: builds the four scenes from the scripts, runs the frames, takes the
// player's commands from standard input and prints the screen after each.
using System;
using UnityEngine;

/// <summary>
/// Holds the host loop, the scene builder and the text screen; static so the prefabs survive
/// Engine.Load.
/// </summary>
public static class Game
{
    /// <summary>
    /// Built on the first level and kept across later loads, because Load clears only Engine.scene
    /// and these objects were never in it.
    /// </summary>
    static Rigidbody[] prefabs;

    public static void Main()
    {
        // Must be set before Load, which calls buildScene with the level index.
        Engine.buildScene = Build;
        Engine.Load(0);
        // The first Frame runs Start on everything Build made, so the first Print already shows
        // the menu's GUI.
        Engine.Frame();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Only the first space splits, so "type 0 my name" gives the command "type" and rest
            // "0 my name".
            var words = line.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1] : "";
            // Stays 1 unless "wait N" parses N. An empty line or a bare "wait" advances one frame,
            // "wait 0" only reprints, and a failed "wait x" falls to default with nothing run.
            var frames = 1;
            switch (words[0])
            {
                case "":
                case "wait" when rest == "" || int.TryParse(rest, out frames):
                    break;
                case "press":
                    Input.Press(rest);
                    break;
                case "release":
                    Input.Release(rest);
                    break;
                case "click":
                    // Button compares against this during the next frame, and GUI.EndFrame clears
                    // it afterwards, so a click lasts one frame.
                    GUI.clicked = rest;
                    break;
                // "type 2 abc" puts "abc" into field 2 for one frame, and "type 2" puts an empty
                // string there.
                case "type" when int.TryParse(rest.Split(' ')[0], out var field):
                    GUI.typed[field] = rest.Contains(' ') ? rest.Split(' ', 2)[1] : "";
                    break;
                default:
                    Console.Error.WriteLine("commands: wait N, press KEY, release KEY, click TEXT, type N TEXT, quit");
                    // An unknown command runs no frames and prints nothing.
                    continue;
            }
            // A key pressed above counts for GetKeyDown only in the first of these frames, because
            // Input.EndFrame clears it.
            for (var i = 0; i < frames; i++)
                Engine.Frame();
            Print();
        }
    }

    // Scene 0 is the menu; scenes 1-3 are the levels.
    public static void Build(int level)
    {
        // Each scene needs its own camera, since Load has just emptied the scene.
        new GameObject { tag = "MainCamera" }.AddComponent<Camera>();
        if (level == 0)
        {
            new GameObject().AddComponent<MenuController>();
            return;
        }
        // Built on the first level only, because of ??=.
        prefabs ??= new[] { Bubble("bubbleRed", Color.red), Bubble("bubbleGreen", Color.green), Bubble("bubbleYellow", Color.yellow), Bubble("bubbleBlue", Color.blue) };
        var generator = new GameObject { tag = "bubbleswarm" }.AddComponent<BubblesGenerator>();
        var cannon = Place("cannon", new Vector3(0.5f, -6, 5), new Vector3(1, 1, 1));
        cannon.AddComponent<CannonController>();
        var shooting = cannon.AddComponent<CannonShootingController>();
        // The chained assignments give the generator and the cannon the same four prefabs, in the
        // order red, green, yellow, blue.
        generator.bubblePrefabRed = shooting.bubblePrefabRed = prefabs[0];
        generator.bubblePrefabGreen = shooting.bubblePrefabGreen = prefabs[1];
        generator.bubblePrefabYellow = shooting.bubblePrefabYellow = prefabs[2];
        generator.bubblePrefabBlue = shooting.bubblePrefabBlue = prefabs[3];
        // Walls and floor have a collider but no Rigidbody, which is the kind of collider that
        // stops moving bodies in Physics.Step.
        Place("leftwall", new Vector3(-6.5f, 1.5f, 5), new Vector3(1, 20, 10));
        Place("rightwall", new Vector3(7.5f, 1.5f, 5), new Vector3(1, 20, 10));
        Place("floor", new Vector3(0.5f, -7.5f, 5), new Vector3(20, 1, 10));
    }

    static GameObject Place(string tag, Vector3 position, Vector3 size)
    {
        var thing = new GameObject { tag = tag };
        thing.transform.position = position;
        thing.AddComponent<BoxCollider>().size = size;
        return thing;
    }

    // A prefab asset: kept out of the scene, so only its copies join it.
    static Rigidbody Bubble(string tag, Color color)
    {
        var bubble = new GameObject { tag = tag };
        Engine.scene.Remove(bubble);
        bubble.AddComponent<SphereCollider>().radius = 0.5f;
        bubble.AddComponent<Renderer>().sharedMaterial = new Material { color = color };
        bubble.AddComponent<BubbleController>().blackBubble = new Material { color = Color.black };
        // Returning the Rigidbody means Instantiate on it returns the copy's Rigidbody.
        return bubble.AddComponent<Rigidbody>();
    }

    // What OnGUI drew, then in a level the board from y 9 down to the floor, columns x -5 to 6:
    // a bubble's colour letter, * once grey, # once black, ^ the cannon, . empty.
    static void Print()
    {
        foreach (var text in GUI.drawn)
            Console.WriteLine(text);
        var cannon = GameObject.FindGameObjectWithTag("cannon");
        // With no cannon, as on the menu, only the GUI text is printed.
        if (cannon == null)
            return;
        // Sixteen rows cover y 9 down to -6, and twelve columns cover x -5 to 6.
        var board = new char[16, 12];
        for (var y = 0; y < 16; y++)
            for (var x = 0; x < 12; x++)
                board[y, x] = '.';
        foreach (var thing in Engine.scene)
        {
            var renderer = thing.GetComponent<Renderer>();
            var mark = renderer == null ? '^' : renderer.material.color.Equals(Color.black) ? '#' : renderer.material.color.Equals(Color.grey) ? '*' : thing.tag[6];
            // This rounds half up. For example, y 8.6 gives Floor(9.1)=9, which is row 0. The
            // cannon at (0.5, -6) gives row 9-(-6)=15 and column Floor(1)+5=6.
            var row = 9 - (int) MathF.Floor(thing.transform.position.y + 0.5f);
            var column = (int) MathF.Floor(thing.transform.position.x + 0.5f) + 5;
            // Later objects in scene order overwrite an earlier mark in the same cell.
            if ((renderer != null || thing == cannon) && row >= 0 && row < 16 && column >= 0 && column < 12)
                board[row, column] = mark;
        }
        for (var y = 0; y < 16; y++)
        {
            for (var x = 0; x < 12; x++)
                Console.Write(board[y, x]);
            Console.WriteLine();
        }
        Console.WriteLine("cannon angle: " + cannon.transform.eulerAngles.z.ToString("0.#"));
    }
}
