using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Play
{
	/// <summary>
	/// The start: boots the game as the Unity player would, then takes commands on standard input:
	/// frames N | click NAME | drag NAME TO NAME [TO NAME ...] [HOLD SECONDS] | swipe left|right|up|down | pinch in|out | back |
	/// pause | resume | quit.
	/// </summary>
	public static class Program
	{
		public static int Main()
		{
			GameHost.BootToTitle();
			PrintScene();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#")) continue;
				Console.WriteLine("> " + line.Trim());
				try
				{
					if (!Run(words)) break;
				}
				catch (ArgumentException e) { Console.WriteLine("? " + e.Message); }
				PrintScene();
			}
			PlayerLoop.Quit();
			return 0;
		}

		static bool Run(string[] w)
		{
			switch (w[0])
			{
				case "frames": PlayerLoop.RunFrames(w.Length > 1 ? int.Parse(w[1]) : 1); break;
				case "click": GameHost.Click(GameHost.Find(Rest(w, 1))); break;
				case "drag":
					// drag NAME TO NAME drops onto the target; more targets or a HOLD hold the dragged object on each in turn.
					var parts = Rest(w, 1).Split(new[] { " TO " }, StringSplitOptions.None);
					if (parts.Length < 2) throw new ArgumentException("drag NAME TO NAME [TO NAME ...] [HOLD SECONDS]");
					var hold = parts[parts.Length - 1].Split(new[] { " HOLD " }, StringSplitOptions.None);
					parts[parts.Length - 1] = hold[0];
					var from = GameHost.Find(parts[0]);
					if (parts.Length == 2 && hold.Length == 1) GameHost.Drag(from, GameHost.Find(parts[1]));
					else GameHost.Drag(from, parts.Skip(1).Select(GameHost.Find).ToArray(), hold.Length > 1 ? float.Parse(hold[1], CultureInfo.InvariantCulture) : 0f);
					break;
				case "swipe": GameHost.Swipe(w.Length > 1 ? w[1] : "left"); break;
				case "pinch": GameHost.Pinch(w.Length > 1 && w[1] == "out"); break;
				case "back": GameHost.Back(); break;
				case "pause": PlayerLoop.Pause(true); PlayerLoop.Frame(); break;
				case "resume": PlayerLoop.Pause(false); PlayerLoop.Frame(); break;
				case "quit": return false;
				default: throw new ArgumentException("unknown command " + w[0]);
			}
			return !PlayerLoop.HasQuit;
		}

		static string Rest(string[] w, int from) { return string.Join(" ", w, from, w.Length - from); }

		static void PrintScene()
		{
			var c = GameMainController.SharedController;
			Console.WriteLine("[scene " + (c == null ? "none" : c.CurrentSceneId + (GameHost.ScenePlays ? "" : " (not playing)")) + "]");
		}
	}
}
