using System.Collections.Generic;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RaceTests : GameTest
	{
		protected readonly List<string> Log = new List<string>();

		public RaceTests()
		{
			Application.logMessageReceived += (c, s, t) => { if (t == LogType.Exception || t == LogType.Error) Log.Add(c + "\n" + s); };
		}

		protected void ToRace()
		{
			PlayerLoop.RunFrames(5);
			Click("Main_Start");
			Assert.True(GoesTo(GameSceneId.Map));
			// A first map shows the power tip aimed at dress-up; closing it opens the map.
			System.IO.File.AppendAllText("/tmp/i11/log.txt", "found tip " + PlayerLoop.RunUntil(() => GameObject.Find("PowerLess_Close") != null, 900) + "\n");
			PlayerLoop.RunFrames(20);
			Click("PowerLess_Close");
			PlayerLoop.RunFrames(30);
			GameStrengthController.SharedController.AddStrengthValue(100f, 0f);
			System.IO.File.AppendAllText("/tmp/i11/log.txt", "before race " + GameStrengthController.SharedController.CurrentPowerValue + " " + typeof(GameMapSceneManager).GetField("mPlayStatus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(GameHost.CurrentScene) + " btn " + Controller.IsGameButtonClicked + " wall " + GameObject.FindWithTag("CameraWall").GetComponent<Collider>().enabled + "\n");
			Click("Building_Race");
			Assert.True(GoesTo(GameSceneId.Race));
		}

		[Fact]
		public void Explore()
		{
			Application.logMessageReceived += (c, s, t) => System.IO.File.AppendAllText("/tmp/i11/log.txt", t + ": " + c + "\n" + (t == LogType.Exception ? s : ""));
			try { ToRace(); PlayerLoop.RunFrames(600); } finally { System.IO.File.AppendAllText("/tmp/i11/log.txt", "[scene " + Controller.CurrentSceneId + "]"); }
			Assert.Empty(Log);
		}
	}
}
