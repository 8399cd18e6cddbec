// The start: plays the Unity player's part and no more. It reads the scene descriptions (the
// serialized values the scenes would hold, Scenes.json), loads the first scene ("GamePreprocesser",
// or the one --scene NAME names, as a player built with another first scene would), and runs the
// frame loop in real time, 30 frames a second, printing the game's log, until the game calls
// Application.Quit or the time limit passes (--seconds N, 30 by default). --key S presses a key
// (Space) once, S seconds into the run; --click S TEXT (repeatable) clicks the immediate-mode control
// (GUI, GUILayout) of that text S seconds into the run. The player then shuts down: OnApplicationQuit, then every
// object is destroyed.
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        int at = Array.IndexOf(args, "--seconds");
        double seconds = at >= 0 && at + 1 < args.Length ? double.Parse(args[at + 1], CultureInfo.InvariantCulture) : 30;
        at = Array.IndexOf(args, "--scene");
        string scene = at >= 0 && at + 1 < args.Length ? args[at + 1] : "GamePreprocesser";
        at = Array.IndexOf(args, "--key");
        double key = at >= 0 && at + 1 < args.Length ? double.Parse(args[at + 1], CultureInfo.InvariantCulture) : -1;
        var clicks = new Queue<(double, string)>();
        for (int i = 0; i + 2 < args.Length; i++)
            if (args[i] == "--click") clicks.Enqueue((double.Parse(args[i + 1], CultureInfo.InvariantCulture), args[i + 2]));
        const float frame = 1f / 30;

        Host.LoadSceneDescriptions(Path.Combine(AppContext.BaseDirectory, "Scenes.json"));
        Host.LoadScene(scene);
        Stopwatch clock = Stopwatch.StartNew();
        for (int n = 1; !Host.QuitRequested && clock.Elapsed.TotalSeconds < seconds; n++)
        {
            if (key >= 0 && n * frame >= key) { Host.PressKey(KeyCode.Space); key = -1; }
            if (clicks.Count > 0 && n * frame >= clicks.Peek().Item1) Host.ClickGUI(clicks.Dequeue().Item2);
            Host.Step(frame);
            int wait = (int)(n * frame * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
        Host.Reset();
        return 0;
    }
}
