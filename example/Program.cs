// The host's entry point: loads the scene, runs the frame loop in real time and reads a user's
// commands from standard input (see the README).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace OpenTV.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string server = "http://127.0.0.1:8080", data = "data";
            // Options are read in pairs. An unknown flag is skipped together with its value, and a
            // last argument without a value is ignored.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--server") server = args[i + 1];
                else if (args[i] == "--data") data = args[i + 1];
            }
            // With the invariant culture, "wait 1.5" parses and numbers print the same on every
            // machine locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Directory.CreateDirectory(data);
            Application.persistentDataPath = Path.GetFullPath(data);
            bool quit = false;
            // Application.Quit raises quitting, which ends the frame loop below.
            Application.quitting += () => quit = true;

            var commands = new BlockingCollection<string>();
            // Reading on a separate thread lets frames keep running while no input arrives.
            // CompleteAdding marks the end of input.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                commands.CompleteAdding();
            }) { IsBackground = true }.Start();

            var host = new Host(server);
            var clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            while (!quit)
            {
                double now = clock.Elapsed.TotalSeconds;
                Engine.Frame((float)(now - last));
                last = now;
                // At most one command runs per frame, and none until a wait expires. E.g. "wait 2"
                // at now = 5 holds later commands until 7 while frames continue.
                if (now >= waitUntil && commands.TryTake(out var command))
                {
                    Console.WriteLine("> " + command);
                    var parts = command.Trim().Split(' ', 2);
                    if (parts[0] == "quit") break;
                    // A wait whose seconds do not parse falls through to Execute, which prints the
                    // command list.
                    if (parts[0] == "wait" && parts.Length > 1 && double.TryParse(parts[1], out var seconds)) waitUntil = now + seconds;
                    else Console.Write(Terminated(host.Execute(command)));
                }
                else if (now >= waitUntil && commands.IsCompleted) break;
                Thread.Sleep(15);
            }
        }

        /// <summary>
        /// A newline is appended when the output lacks one; empty output prints nothing.
        /// </summary>
        static string Terminated(string output) { return output.Length == 0 || output.EndsWith("\n") ? output : output + "\n"; }
    }
}
