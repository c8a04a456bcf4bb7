using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HospitalTests : GameTest
	{
		GameHospitalSceneManager Hospital;

		void GoToHospital()
		{
			PlayerLoop.RunFrames(5);
			Click("Main_Start");
			Assert.True(GoesTo(GameSceneId.Map));
			PlayerLoop.RunFrames(600);
			Click("Building_Hospital");
			Assert.True(GoesTo(GameSceneId.Hospital));
			PlayerLoop.RunFrames(30);
			Hospital = GameHospitalSceneManager.SharedHospitalController;
		}

		static Vector2 ScreenOf(GameObject go)
		{
			if (UICamera.FindFor(go) != null) return UICamera.ScreenPositionOf(go);
			var p = Camera.main.WorldToScreenPoint(go.transform.position);
			return new Vector2(p.x, p.y);
		}

		// Presses the tool, moves it onto the target, holds it there for the given seconds and lets go.
		static void Hold(string tool, string target, float seconds = 0.5f)
		{
			var go = GameHost.Find(tool);
			Vector2 from = UICamera.ScreenPositionOf(go), to = ScreenOf(GameHost.Find(target));
			UICamera.BeginDrag(go);
			PlayerLoop.Frame();
			for (int i = 0; i < 6; i++) { UICamera.MoveDrag((to - from) / 6); PlayerLoop.Frame(); }
			for (int k = 0; k * PlayerLoop.FrameSeconds < seconds; k++) { UICamera.MoveDrag(k % 2 == 0 ? Vector2.right : Vector2.left); PlayerLoop.Frame(); }
			UICamera.EndDrag();
			PlayerLoop.RunSeconds(1f);
		}

		static bool Ticked(string name) { return GameHost.Find("CureList").transform.Find("List/Finish_" + name).gameObject.activeSelf; }

		[Fact]
		public void WashCleansTheThreeBlots()
		{
			GoToHospital();
			for (int i = 0; i < 3; i++) Hold("Tool_Wash", "Blot_" + i, 1f);
			System.Console.WriteLine("DBG wash " + Hospital.washCompleteNum);
			PlayerLoop.RunSeconds(1f);
			Assert.True(Ticked("wash"));
		}
	}
}
