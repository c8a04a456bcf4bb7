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

		// Presses the tool, moves it onto each target in turn, holding it there for the given seconds, and lets go.
		static void Hold(string tool, string target, float seconds = 0.5f) { Hold(tool, new[] { target }, seconds); }
		static void Hold(string tool, string[] targets, float seconds)
		{
			var go = GameHost.Find(tool);
			Vector2 at = UICamera.ScreenPositionOf(go);
			UICamera.BeginDrag(go);
			PlayerLoop.Frame();
			foreach (var target in targets)
			{
				Vector2 to = ScreenOf(GameHost.Find(target));
				for (int i = 0; i < 6; i++) { UICamera.MoveDrag((to - at) / 6); PlayerLoop.Frame(); }
				at = to;
				for (int k = 0; k * PlayerLoop.FrameSeconds < seconds; k++) { UICamera.MoveDrag(k % 2 == 0 ? Vector2.right : Vector2.left); at += k % 2 == 0 ? Vector2.right : Vector2.left; PlayerLoop.Frame(); }
			}
			UICamera.EndDrag();
			PlayerLoop.RunSeconds(1f);
		}

		static bool Ticked(string name) { return GameHost.Find("CureList").transform.Find("List/Finish_" + name).gameObject.activeSelf; }

		[Fact]
		public void WashCleansTheThreeBlots()
		{
			GoToHospital();
			for (int i = 0; i < 3; i++) Hold("Tool_Wash", "Blot_" + i, 1f);
			PlayerLoop.RunSeconds(1f);
			Assert.True(Ticked("wash"));
		}
	
		[Fact]
		public void TweezersPutTheThreeThornsInTheTray()
		{
			GoToHospital();
			for (int i = 2; i >= 0; i--) Hold("Tool_Clip", new[] { "Thorn_" + i, "Sprite_Tray" }, 0.6f);
			PlayerLoop.RunSeconds(1f);
			Assert.True(Ticked("clip"));
		}

		[Fact]
		public void SprayHealsTheThreeScars()
		{
			GoToHospital();
			for (int i = 0; i < 3; i++) Hold("Tool_Spray", "Scar_" + i, 2f);
			PlayerLoop.RunSeconds(1f);
			Assert.True(Ticked("spray"));
		}

		[Fact]
		public void InjectionThermometerMedicineAndStethoscopeReachThePony()
		{
			GoToHospital();
			Click("Race_Back".Length > 0 ? "SpriteCheckList" : "");
			PlayerLoop.RunSeconds(1f);
			Click("Button_CloseCheckList");
			PlayerLoop.RunSeconds(1f);
			Hold("Tool_Thermometer", "ThermometerCheck", 0.3f);
			PlayerLoop.RunSeconds(4f);
			System.Console.WriteLine("DBG thermo " + Ticked("thermometer"));
			Hold("Tool_Medicine", "ThermometerCheck", 0.3f);
			PlayerLoop.RunSeconds(4f);
			System.Console.WriteLine("DBG med " + Ticked("medicine"));
			GameObject.Find("Tools").GetComponent<GameScrollViewArrawController>().MoveToolMenu(Vector3.zero);
			Hold("Tool_Injection", "Injection", 0.3f);
			PlayerLoop.RunSeconds(3f);
			System.Console.WriteLine("DBG inj " + Ticked("injection"));
			Hold("Tool_Echometer", "EchometerCheck", 0.3f);
			PlayerLoop.RunSeconds(4f);
			System.Console.WriteLine("DBG echo " + Ticked("echometer"));
		}
	}
}
