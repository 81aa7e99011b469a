/*
 * Reads command lines on a background thread into a queue, and the main loop takes a queued
 * command only when the last one's wait has passed, then runs a frame and sleeps to keep frames on
 * the wall clock. Input ending stops the loop once the queue drains.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: plays the Unity host's part for the game. It runs 60 frames a second of real time
/// and reads one command a line from standard input; at the end of input it stops.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Both are set: the default covers threads started later, and CurrentCulture covers this
        // already running one.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-host-data");
        // A flag in last place has no value after it and is ignored.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") dataPath = args[i + 1];
            if (args[i] == "--example") return Examples.Run(args[i + 1]);
        }
        GameHost.Start(dataPath);

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        long frame = 0;
        float busyUntil = 0;
        while (!StandIn.quitRequested)
        {
            // A command returning 2 at Time.time 5 holds the queue until 7 while frames keep
            // running.
            if (Time.time >= busyUntil)
            {
                if (lines.TryTake(out var line))
                {
                    float seconds = Commands.Execute(line);
                    busyUntil = Time.time + seconds;
                    // A command taking no time runs no frame, so the next one follows at once.
                    if (seconds == 0) continue;
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
            }
            Commands.Frame();
            frame++;
            // Measured against the total since start, so pacing never drifts; when behind, no
            // sleep lets it catch up.
            var ahead = TimeSpan.FromSeconds(frame * GameHost.FrameTime) - clock.Elapsed;
            if (ahead > TimeSpan.Zero) Thread.Sleep(ahead);
        }
        return 0;
    }
}
