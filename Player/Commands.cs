/*
 * Reads the Player's command lines, each a name followed by arguments split on spaces and tabs,
 * and sends them to handlers kept by name. ScreenCommands adds its own commands through Add. Each
 * handler returns whether the run goes on, and Run passes that back: quit returns false, and so
 * does any step that finds the game has asked to quit. The frame commands drive FrameLoop and then
 * print the frame count and game time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The Player's typed commands, one a line: each names a command and its arguments. Add a command with Add in
    /// the constructor (screen commands such as list, click and type go here too).
    /// </summary>
    public sealed class Commands
    {
        private readonly TextWriter output;
        /// <summary>
        /// Handlers are kept by name; help keeps the descriptions in the order they were added, so
        /// help lists itself last.
        /// </summary>
        private readonly Dictionary<string, Func<string[], bool>> handlers = new Dictionary<string, Func<string[], bool>>();
        private readonly List<string> help = new List<string>();

        public Commands(TextWriter output)
        {
            this.output = output;
            Add("frames", "frames [N]: runs N frames (1 by default), 1/60 s of simulated time each", Frames);
            Add("seconds", "seconds S: runs the frames of S simulated seconds", Seconds);
            Add("wait", "wait [S]: waits (up to S real seconds, 30 by default) for web requests in flight, running a frame after each answer", Wait);
            Add("back", "back: presses the device's back button (Escape) for the next frame", Back);
            Add("pause", "pause: sends the app to the background (OnApplicationPause(true))", arguments => Pause(true));
            Add("resume", "resume: brings the app back (OnApplicationPause(false))", arguments => Pause(false));
            Add("quit", "quit: ends the run (OnApplicationQuit)", arguments => false);
            new ScreenCommands(output).AddTo(this);
            Add("help", "help: lists the commands", Help);
        }

        /// <summary>Adds a command; its handler returns false to end the run.</summary>
        public void Add(string name, string description, Func<string[], bool> handler)
        {
            // A repeated name replaces the handler but adds a second help line.
            handlers[name] = handler;
            help.Add(description);
        }

        /// <summary>Runs one line; false when the run should end.</summary>
        public bool Run(string line)
        {
            var parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                // A blank line is skipped and the run goes on.
                return true;
            }
            Func<string[], bool> handler;
            if (!handlers.TryGetValue(parts[0], out handler))
            {
                output.WriteLine("unknown command: " + parts[0] + " (help lists them)");
                return true;
            }
            // For example, "frames  5" gives parts frames and 5, and arguments just 5.
            var arguments = new string[parts.Length - 1];
            Array.Copy(parts, 1, arguments, 0, arguments.Length);
            // Only a FormatException, such as from "frames x", becomes a message; any other
            // exception from a handler goes on to the caller.
            try
            {
                return handler(arguments);
            }
            catch (FormatException exception)
            {
                output.WriteLine("bad arguments: " + exception.Message);
                return true;
            }
        }

        private bool Frames(string[] arguments)
        {
            // With no argument one frame runs; the number is read in the invariant culture.
            FrameLoop.RunFrames(arguments.Length > 0 ? int.Parse(arguments[0], CultureInfo.InvariantCulture) : 1);
            return Report();
        }

        private bool Seconds(string[] arguments)
        {
            FrameLoop.RunSeconds(float.Parse(arguments[0], CultureInfo.InvariantCulture));
            return Report();
        }

        private bool Wait(string[] arguments)
        {
            var limit = arguments.Length > 0 ? double.Parse(arguments[0], CultureInfo.InvariantCulture) : 30.0;
            // RunUntilSettled returns false when requests are still in flight at the limit; the
            // run goes on either way.
            if (!FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(limit)))
            {
                output.WriteLine(FrameLoop.PendingOperations + " web request(s) still in flight");
            }
            return Report();
        }

        private bool Back(string[] arguments)
        {
            // The key is pressed first, so the frame run next sees it.
            Input.PressKey(KeyCode.Escape);
            FrameLoop.RunFrame();
            return Report();
        }

        private bool Pause(bool paused)
        {
            FrameLoop.SetPaused(paused);
            return Report();
        }

        private bool Help(string[] arguments)
        {
            foreach (var line in help)
            {
                output.WriteLine(line);
            }
            return true;
        }

        private bool Report()
        {
            // Time is printed with up to three decimals, so 0.0166 prints as 0.017.
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "frame {0}, time {1:0.###} s", Time.frameCount, Time.time));
            // Returns false once the game has asked to quit, which ends the command loop.
            return !Application.QuitRequested;
        }
    }
}
