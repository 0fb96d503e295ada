// The start: builds the scene, then runs it from typed commands, one a line, printing the active
// UI after each. Stands in for the engine's frame loop and the player's fingers.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Build wires every script under an inactive root and then activates it; the one Frame that
    /// follows lets Start run on the active scripts, so the first printout shows the UI after
    /// Start.
    /// </summary>
    public static void Main()
    {
        Scene.Build();
        Engine.Frame();
        Print();
        string line;
        // Reads until end of input; each nonblank line is echoed, run and followed by a fresh
        // printout, even when the command failed.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line);
            // A bad command, such as send with no object name (index out of range) or wait abc
            // (format error), prints its message and the loop goes on.
            try
            {
                Do(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Print();
        }
    }

    // send <object> <method> [arg] | swipe up|down|left|right | tilt <x> | wait <seconds>
    public static void Do(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "send":
                // Find only sees active objects, so a script on a hidden screen or dialog can't be
                // reached until it is shown.
                var target = GameObject.Find(w[1]);
                if (target == null)
                    Console.WriteLine("no active object " + w[1]);
                else
                    target.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                break;
            case "swipe":
                // Any word other than up, down or left swipes right; every direction is a 200-unit
                // drag.
                var d = w[1] == "up" ? new Vector2(0, 200) : w[1] == "down" ? new Vector2(0, -200) : w[1] == "left" ? new Vector2(-200, 0) : new Vector2(200, 0);
                var start = new Vector2(500, 500);
                // A swipe spans three frames: Began at (500,500), then Moved and Ended at the end
                // point, for example (500,700) for up, so scripts that read Input.touches each
                // frame see the whole gesture; the array is emptied afterwards so no touch
                // lingers.
                Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = start } };
                Engine.Frame();
                Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = start + d } };
                Engine.Frame();
                Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = start + d } };
                Engine.Frame();
                Input.touches = new Touch[0];
                break;
            case "tilt":
                // Only the x tilt is set, and it stays until the next tilt command; the invariant
                // culture makes 0.5 parse the same under any locale.
                Input.acceleration = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), 0, 0);
                break;
            case "wait":
                // Runs whole frames of 0.02 seconds each, so wait 1 is 50 frames.
                Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            default:
                Console.WriteLine("commands: send <object> <method> [arg], swipe up|down|left|right, tilt <x>, wait <seconds>");
                break;
        }
    }

    // The active UI and camera overlays as an indented tree: name: text, or name: sprite (and its fill when not full).
    public static void Print()
    {
        // Only the children of these two roots are printed, not the roots themselves; both must be
        // active, since Find gives null for an inactive object.
        foreach (var name in new[] { "Canvas", "Camera" })
            foreach (Transform t in GameObject.Find(name).transform)
                Print(t, "");
    }

    static void Print(Transform t, string indent)
    {
        // An inactive object hides its whole subtree, children included.
        if (!t.gameObject.activeSelf)
            return;
        var text = t.GetComponent<Text>();
        var image = t.GetComponent<Image>();
        // Text wins over image; an image without a sprite prints just its name.
        string shown = text != null ? ": " + text.text : image != null && image.sprite != null ? ": " + image.sprite.name : "";
        // The fill is printed only below 1: a half-spent nitro timer prints fillImg: NitroTimer
        // 0.50.
        if (image != null && image.fillAmount < 1)
            shown += string.Format(" {0:0.00}", image.fillAmount);
        Console.WriteLine(indent + t.name + shown);
        foreach (Transform c in t)
            Print(c, indent + "  ");
    }
}
