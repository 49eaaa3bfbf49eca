// Stands in for the Unity player: loads the first scene, runs frames about 30 a second in real time,
// and feeds the device's input, read as commands from standard input, between frames.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine.StandIn;

namespace Player
{
	public static class Program
	{
		const float DT = 1f / 30;

		public static void Main()
		{
			Scenes.Register();
			Host.LoadScene(Scenes.First);

			BlockingCollection<string> commands = new BlockingCollection<string>();
			Thread reader = new Thread(() => {
				string line;
				while ((line = Console.ReadLine()) != null)
					commands.Add(line);
				commands.Add("quit");
			});
			reader.IsBackground = true;
			reader.Start();

			int waitFrames = 0;
			bool upPending = false;
			float upX = 0, upY = 0;
			Stopwatch clock = Stopwatch.StartNew();
			long frame = 0;
			while (!Host.QuitRequested) {
				string cmd;
				if (waitFrames > 0) {
					waitFrames--;
				} else if (upPending) {
					Host.Up(upX, upY);
					upPending = false;
				} else if (commands.TryTake(out cmd)) {
					string[] a = cmd.Trim().Split(' ', 2);
					string[] xy = a.Length > 1 ? a[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
					switch (a[0]) {
					case "tap":
						Host.Down(F(xy[0]), F(xy[1]));
						upX = F(xy[0]);
						upY = F(xy[1]);
						upPending = true;
						break;
					case "down": Host.Down(F(xy[0]), F(xy[1])); break;
					case "move": Host.Move(F(xy[0]), F(xy[1])); break;
					case "up": Host.Up(F(xy[0]), F(xy[1])); break;
					case "type": Host.Type(a.Length > 1 ? a[1] : string.Empty); break;
					case "back": Host.Back(); break;
					case "wait": waitFrames = (int)Math.Round(F(xy[0]) / DT) - 1; break;
					case "screen":
						foreach (string s in Host.Screen())
							Console.WriteLine(s);
						Console.WriteLine(".");
						break;
					case "quit": Environment.Exit(0); break;
					}
				}
				// Each frame is handed a fixed step of 1/30 s, unlike Unity, where the step
				// follows the real time a frame took; when frames fall behind, the sleep is
				// skipped and frames run back to back until the clock catches up.
				Host.Frame(DT);
				frame++;
				long sleep = (long)(frame * DT * 1000) - clock.ElapsedMilliseconds;
				if (sleep > 0)
					Thread.Sleep((int)sleep);
			}
			Environment.Exit(0);
		}

		static float F(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}
	}
}
