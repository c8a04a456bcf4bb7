/*
 * Drives the hospital scene with the taps and drags a player makes. Each test boots to the title,
 * goes through the map into the hospital and works tools on named targets. Success is read from
 * the scene manager's completion counters and from the tick beside each cure-list entry. Each
 * helper performs one mission and then runs extra seconds so its animation ends before anything is
 * checked.
 */
using System.Linq;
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
			EnterThrough("Building_Hospital", GameSceneId.Hospital);
			PlayerLoop.RunFrames(30);
			Hospital = GameHospitalSceneManager.SharedHospitalController;
		}

		// Presses the tool, moves it onto each target in turn, holding it there for the given seconds, and lets go.
		static void Hold(string tool, string target, float seconds = 0.5f) { Hold(tool, new[] { target }, seconds); }
		static void Hold(string tool, string[] targets, float seconds)
		{
			// Every target name is resolved before the drag starts. The second run after release
			// lets the tool settle before any counter is read.
			GameHost.Drag(GameHost.Find(tool), targets.Select(GameHost.Find), seconds);
			PlayerLoop.RunSeconds(1f);
		}

		/// <summary>
		/// Reads CureList/List/Finish_&lt;name&gt;, so Ticked("wash") checks whether Finish_wash is
		/// active.
		/// </summary>
		static bool Ticked(string name) { return GameHost.Find("CureList").transform.Find("List/Finish_" + name).gameObject.activeSelf; }

		void Wash() { for (int i = 0; i < 3; i++) Hold("Tool_Wash", "Blot_" + i, 1f); }
		/// <summary>
		/// Thorns go from index 2 down to 0, and each one is dragged onto its thorn and then on to
		/// the tray.
		/// </summary>
		void Tweezers() { for (int i = 2; i >= 0; i--) Hold("Tool_Clip", new[] { "Thorn_" + i, "Sprite_Tray" }, 0.6f); }
		void Spray() { for (int i = 0; i < 3; i++) Hold("Tool_Spray", "Scar_" + i, 2f); }
		void Thermometer() { Hold("Tool_Thermometer", "ThermometerCheck", 0.3f); PlayerLoop.RunSeconds(4f); }
		void Medicine() { Hold("Tool_Medicine", "ThermometerCheck", 0.3f); PlayerLoop.RunSeconds(4f); }
		void Injection() { Hold("Tool_Injection", "Injection", 0.3f); PlayerLoop.RunSeconds(3f); }
		void Stethoscope() { Hold("Tool_Echometer", "EchometerCheck", 0.3f); PlayerLoop.RunSeconds(4f); }
		string XRay()
		{
			string bone = null;
			// Keeps the last of XRayCollider0 to XRayCollider2 that is found. With only
			// XRayCollider1 present, bone is hospital_splice_bone_1, and its last character, 1,
			// picks the collider to drag to. With none present, bone stays null and the Substring
			// call throws.
			for (int i = 0; i < 3; i++) if (GameObject.Find("XRayCollider" + i) != null) bone = "hospital_splice_bone_" + i;
			Hold("Tool_XRay", "XRayCollider" + bone.Substring(bone.Length - 1), 1.5f);
			return bone;
		}

		[Fact]
		public void WashCleansTheThreeBlots()
		{
			GoToHospital();
			Wash();
			Assert.Equal(3, Hospital.washCompleteNum);
			Assert.True(Ticked("wash"));
		}

		[Fact]
		public void TweezersPutTheThreeThornsInTheTray()
		{
			GoToHospital();
			Tweezers();
			Assert.Equal(3, Hospital.thornCompleteNum);
			Assert.True(Ticked("clip"));
		}

		[Fact]
		public void SprayHealsTheThreeScars()
		{
			GoToHospital();
			Spray();
			Assert.Equal(3, Hospital.sprayCompleteNum);
			Assert.True(Ticked("spray"));
		}

		[Fact]
		public void TheThermometerGivesTheMouthBackForTheMedicine()
		{
			GoToHospital();
			Thermometer();
			Assert.True(Ticked("thermometer"));
			Assert.True(GameObject.Find("ThermometerCheck") != null);
			Medicine();
			Assert.Equal(1, Hospital.medicineCompleteNum);
			Assert.True(Ticked("medicine"));
		}

		[Fact]
		public void TheInjectionGoesIn()
		{
			GoToHospital();
			Injection();
			Assert.True(Ticked("injection"));
			Assert.True(GameObject.Find("Injection") == null);
		}

		[Fact]
		public void TheStethoscopeHearsTheHeart()
		{
			GoToHospital();
			Stethoscope();
			Assert.True(Ticked("echometer"));
		}

		[Fact]
		public void TheXRayFindsTheHiddenBrokenBoneToSplice()
		{
			GoToHospital();
			string bone = XRay();
			// The X-ray shows a clone of the bone under Center. Tapping Fracture splices it and
			// removes the clone.
			var view = GameObject.Find(bone + "(Clone)");
			Assert.True(view != null && view.transform.parent.name == "Center");
			Click("Fracture");
			PlayerLoop.RunSeconds(1.5f);
			Assert.Equal(1, Hospital.spliceBoneCompleteNum);
			Assert.True(Ticked("xRay"));
			Assert.True(GameObject.Find(bone + "(Clone)") == null);
		}

		[Fact]
		public void TheBandagesPickedCoverTheWoundsAndArePeeledOntoTheTrayOnceHealed()
		{
			GoToHospital();
			Click("Tool_Woundplast");
			PlayerLoop.RunSeconds(1f);
			Click("Style_1");
			PlayerLoop.RunSeconds(1f);
			Assert.False(Active("Plate"));
			Assert.Equal("Hospital_woundplast_2", GameHost.Find("Woundplast_0").GetComponent<UISprite>().spriteName);
			var bandage = GameHost.Find("Woundplast_0").transform;
			Vector3 onWound = bandage.localPosition;
			// Peeled at once, the bandage stays on the wound and counts nothing. After ten more
			// seconds, all three peels count.
			Hold("Woundplast_0", new[] { "Woundplast_1_bg", "Sprite_Tray" }, 0.6f);
			Assert.Equal(onWound, bandage.localPosition);
			Assert.Equal(0, Hospital.woundplastCompleteNum);

			PlayerLoop.RunSeconds(10f);
			for (int i = 0; i < 3; i++) Hold("Woundplast_" + i, new[] { "Woundplast_1_bg", "Sprite_Tray" }, 0.6f);
			Assert.Equal(3, Hospital.woundplastCompleteNum);
			Assert.True(Ticked("woundplast"));
		}

		[Fact]
		public void TheBackKeyStepsBackThroughTheOpenPanels()
		{
			GoToHospital();
			Click("SpriteCheckList");
			PlayerLoop.RunSeconds(1f);
			var list = GameHost.Find("CureList").GetComponent<GameHospitalCureListData>();
			Assert.True(list.IsCheckListShow);
			GameHost.Back();
			PlayerLoop.RunSeconds(1f);
			Assert.False(list.IsCheckListShow);

			string bone = XRay();
			Assert.True(GameObject.Find(bone + "(Clone)") != null);
			GameHost.Back();
			PlayerLoop.RunSeconds(1f);
			Assert.True(GameObject.Find(bone + "(Clone)") == null);

			Click("Tool_Woundplast");
			PlayerLoop.RunSeconds(1f);
			Assert.True(GameObject.Find("Plate") != null);
			GameHost.Back();
			PlayerLoop.RunSeconds(1f);
			Assert.True(GameObject.Find("Plate") == null);
			// Each Back closes the topmost panel, first the checklist, then the X-ray view, then
			// the bandage plate, while the scene stays the hospital. Only the fourth Back leaves
			// for the map.
			Assert.Equal(GameSceneId.Hospital, Controller.CurrentSceneId);

			GameHost.Back();
			Assert.True(GoesTo(GameSceneId.Map));
		}

		[Fact]
		public void EightMissionsEndTheVisitWithTheGiftAndTheWayToTheMap()
		{
			GoToHospital();
			Wash(); Tweezers(); Spray(); Thermometer(); Medicine(); Injection(); Stethoscope();
			// Seven missions give no gift and keep the hospital open. The eighth, the splice,
			// brings the slider to 100%, then the gift effect, then the map.
			Assert.True(GameObject.Find("effect_get_gift(Clone)") == null);
			Assert.Equal(GameSceneId.Hospital, Controller.CurrentSceneId);
			XRay();
			Click("Fracture");
			PlayerLoop.RunSeconds(1f);
			Assert.Equal("100%", GameHost.Find("CureList/Slider/Label").GetComponent<UILabel>().text);
			Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectOfType<GameFeedGiftEffect>() != null, 600));
			Assert.True(GoesTo(GameSceneId.Map));
		}
	
		[Fact]
		public void AToolLetGoShortOfItsWorkGoesBackAndCountsNothing()
		{
			GoToHospital();
			Hold("Tool_Wash", "Blot_0", 0.15f);
			var blot = GameHost.Find("Blot_0").GetComponent<GameHospitalSickDatas>().targetEffectSprite;
			// A 0.15 s wash only partly fades the blot, leaving its alpha between 0.2 and 1, and
			// the wash counter stays at zero.
			Assert.True(blot.alpha < 1f && blot.alpha >= 0.2f);
			Assert.Equal(0, Hospital.washCompleteNum);

			var injection = GameHost.Find("Tool_Injection");
			// An injection dropped on a blot returns to its local origin with its collider
			// enabled. Because of that, the later Injection call can still use it and tick the
			// list.
			Hold("Tool_Injection", "Blot_1", 0.3f);
			Assert.Equal(Vector3.zero, injection.transform.localPosition);
			Assert.True(injection.GetComponent<Collider>().enabled);
			Assert.False(Ticked("injection"));
			Injection();
			Assert.True(Ticked("injection"));
		}
	}
}
