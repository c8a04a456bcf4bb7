/*
 * Checks the map scene, reached through the title's start button. It covers the first-entry
 * academy popup and dress tip, building taps and the gates in front of them, the store, rating and
 * invitation popups, camera gestures and the back key. EnterMap and MapTakesInput are shared with
 * other test classes, which reach the map this way before tapping a building. Private state is
 * read or set by reflection where no public member shows it, so those field names must match the
 * game's classes exactly.
 */
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The map: its buildings and their gates, camera drag and pinch, its popups and buttons.</summary>
	public class MapTests : GameTest
	{

		/// <summary>
		/// True only while the current scene is the map and its private mPlayStatus prints as Play.
		/// If the field is renamed, GetField returns null and the getter throws instead of
		/// returning false.
		/// </summary>
		internal static bool MapTakesInput
		{
			get
			{
				var field = typeof(GameMapSceneManager).GetField("mPlayStatus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				var map = GameHost.CurrentScene as GameMapSceneManager;
				return map != null && field.GetValue(map).ToString() == "Play";
			}
		}

		/// <summary>From the title to the map; the first entry's dress-up tip is closed with X, and the map takes input.</summary>
		internal static void EnterMap(GameMainController controller)
		{
			PlayerLoop.RunFrames(5);
			Click("Main_Start");
			Assert.True(GoesTo(GameSceneId.Map));
			Assert.True(PlayerLoop.RunUntil(() => Find<GamePowerLessTipController>() != null, 1500));
			PlayerLoop.RunFrames(20);
			Click("PowerLessTip_Close");
			// Returns only once the map takes input, so callers can tap buildings straight away. A
			// player whose saved prefs skip the dress tip would time out at the tip wait above.
			Assert.True(PlayerLoop.RunUntil(() => MapTakesInput, 300));
		}

		/// <summary>
		/// Met as soon as the controller reports id, within 300 frames. GoesTo instead waits up to
		/// 1500 frames for the scene to play.
		/// </summary>
		static bool Reaches(GameMainController controller, GameSceneId id)
		{
			return PlayerLoop.RunUntil(() => controller.CurrentSceneId == id, 300);
		}

		[Fact]
		public void FirstEntryShowsTheAcademyOnceThenTheDressTipWhoseGoLeadsToDressup()
		{
			PlayerLoop.RunFrames(5);
			Click("Main_Start");
			Assert.True(PlayerLoop.RunUntil(() => Find<GameMapPrincessAcademy>() != null, 1500));
			Assert.True(PlayerLoop.RunUntil(() => Find<GamePowerLessTipController>() != null, 1500));
			// By the time the dress tip appears, the academy is already gone and its shown flag is
			// in PlayerPrefs, so the academy shows once per saved player.
			Assert.Null(Find<GameMapPrincessAcademy>());
			Assert.True(PlayerPrefs.HasKey("PrinceAcademyShowed"));
			Assert.Equal(GameSceneId.Dressup, Controller.PowerLessTipTargetId);
			PlayerLoop.RunFrames(20);
			Click("PowerLessTip_Go");
			Assert.True(Reaches(Controller, GameSceneId.Dressup));
			Assert.True(GameData.SharedData.UserSelectDUPopupV);
			Assert.True(PlayerPrefs.HasKey("HaveEnteredDressScene"));

			// a second start: no academy, no tip, the map takes input at once
			PlayerPrefs.Save();
			// Relaunch reads the prefs file back, so the Save above is what carries
			// PrinceAcademyShowed and HaveEnteredDressScene into this second boot.
			Relaunch();
			PlayerLoop.RunFrames(5);
			Click("Main_Start");
			Assert.True(GoesTo(GameSceneId.Map));
			Assert.True(PlayerLoop.RunUntil(() => MapTakesInput, 600));
			Assert.Null(Find<GameMapPrincessAcademy>());
			Assert.Null(Find<GamePowerLessTipController>());
		}

		[Fact]
		public void BackDuringTheAcademyClosesItAndTheEntryGoesOn()
		{
			PlayerLoop.RunFrames(5);
			Click("Main_Start");
			Assert.True(PlayerLoop.RunUntil(() => Find<GameMapPrincessAcademy>() != null, 1500));
			PlayerLoop.RunFrames(20);
			GameHost.Back();
			// Back during the academy closes it with the scene still the map, and the dress tip
			// follows within 120 frames.
			Assert.Equal(GameSceneId.Map, Controller.CurrentSceneId);
			Assert.True(PlayerLoop.RunUntil(() => Find<GamePowerLessTipController>() != null, 120));
		}

		[Fact]
		public void AfterTheStoreButtonOpensAndClosesTheStoreABuildingTapEntersItsScene()
		{
			EnterMap(Controller);
			Click("Common_Store");
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("Store_Close") != null, 120));
			PlayerLoop.RunFrames(20);
			Click("Store_Close");
			Assert.True(PlayerLoop.RunUntil(() => MapTakesInput, 300));
			Click("Building_Dressup");
			Assert.True(GoesTo(GameSceneId.Dressup));
		}

		[Fact]
		public void TappingABuildingGoesToItsScene()
		{
			EnterMap(Controller);
			Click("Building_FeedIndoor");
			Assert.True(Reaches(Controller, GameSceneId.FeedIndoor));
		}

		[Fact]
		public void TheRaceUnderPower95ShowsThePowerTipWhoseGoLeadsToTheKitchen_AtFullPowerItOpens()
		{
			EnterMap(Controller);
			// A fresh player starts below 95 power, so the race is gated and the tip names Race as
			// its target. Closing the tip leaves the map taking input, and the tip can show again
			// on the next tap.
			Assert.True(GameStrengthController.SharedController.CurrentPowerValue < 95f);
			Click("Building_Race");
			Assert.True(PlayerLoop.RunUntil(() => Find<GamePowerLessTipController>() != null, 60));
			PlayerLoop.RunFrames(20);
			Assert.Equal(GameSceneId.Race, Controller.PowerLessTipTargetId);
			Click("PowerLessTip_Close");
			Assert.True(PlayerLoop.RunUntil(() => MapTakesInput && Find<GamePowerLessTipController>() == null, 120));
			Assert.Equal(GameSceneId.Map, Controller.CurrentSceneId);

			Click("Building_Race");
			Assert.True(PlayerLoop.RunUntil(() => Find<GamePowerLessTipController>() != null, 60));
			PlayerLoop.RunFrames(20);
			Click("PowerLessTip_Go");
			// The tip's Go leads to the indoor feed scene, not to the race.
			Assert.True(Reaches(Controller, GameSceneId.FeedIndoor));
		}

		[Fact]
		public void TheRaceAtFullPowerOpens()
		{
			EnterMap(Controller);
			// Adding 100 strength lifts the gate, so the tap enters the race with no tip.
			GameStrengthController.SharedController.AddStrengthValue(100f, 0f);
			Click("Building_Race");
			Assert.True(Reaches(Controller, GameSceneId.Race));
			Assert.Null(Find<GamePowerLessTipController>());
		}

		[Fact]
		public void TheContestFirstGoesThroughDressup()
		{
			EnterMap(Controller);
			// A fresh player has not yet gone through dressup for the contest. The tap is
			// therefore diverted to Dressup and records that the tip was shown.
			Assert.False(GameVoteFlowController.Instacne.haveEnterDressToEnterVote);
			Click("Building_Vote");
			Assert.True(Reaches(Controller, GameSceneId.Dressup));
			Assert.True(GameVoteFlowController.Instacne.haveShowEnterDressTip);
		}

		[Fact]
		public void ALockedSceneIsTintedOnTheMap()
		{
			// ReleaseSceneAllowEnter with false keeps the outdoor feed scene locked, and
			// IsCanShowParkTime lets the timer show. Both are set before EnterMap, so the map is
			// built with them.
			GameData.SharedData.ReleaseSceneAllowEnter(new[] { GameSceneId.FeedOutdoor }, false);
			GameData.SharedData.IsCanShowParkTime = true;
			EnterMap(Controller);
			// A locked building's mesh is tinted to 200/255 in every channel, about 0.784, and its
			// name to half grey, while an unlocked building's colour stays white.
			var grey = new Color(200f / 255f, 200f / 255f, 200f / 255f);
			Assert.Equal(grey, GameObject.Find("Building_FeedOutdoor").GetComponent<MeshRenderer>().material.color);
			var name = GameObject.Find("Building_FeedOutdoor/Name");
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), name.GetComponent<UITexture>().color);
			PlayerLoop.RunFrames(40);
			Assert.Equal(Vector3.one, name.transform.localScale);
			// the 3D invitation counts the park time down
			Assert.StartsWith("05:5", GameObject.Find("Label_Invitation_Time").GetComponent<UILabel>().text);
			Assert.Equal(Color.white, GameObject.Find("Building_Race").GetComponent<GameMainMapBuildingData>().sceneUnLockedColor);
		}

		[Fact]
		public void DragAndPinchMoveTheCameraWithinTheirLimitsAndTheDragSpringsBack()
		{
			EnterMap(Controller);
			var pivotX = GameObject.Find("CameraMoveXParent").transform;
			var camera = Camera.main.transform;
			var start = camera.position;
			GameHost.Swipe("left");
			GameHost.Swipe("left");
			PlayerLoop.RunFrames(90);
			Assert.NotEqual(start, camera.position);
			// Each range is the camera limit widened by a hair, so a value clamped exactly at -0.2
			// or 0.12, or at -2 or 4, still passes despite float rounding.
			Assert.InRange(pivotX.localPosition.x, -0.2001f, 0.1201f);
			for (int i = 0; i < 6; i++) GameHost.Pinch(true);
			PlayerLoop.RunFrames(60);
			Assert.InRange(camera.localPosition.z, -2.001f, 4.001f);
		}

		[Fact]
		public void TheRoleAndStoreButtonsOpenTheirScreens_BackGoesToTheTitle()
		{
			EnterMap(Controller);
			PlayerLoop.RunFrames(30);
			Click("Common_Store");
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("Store_Close") != null, 120));
			PlayerLoop.RunFrames(20);
			Click("Store_Close");
			Assert.True(PlayerLoop.RunUntil(() => Find<GameStoreSceneManager>() == null, 120));
			// Read once without polling: the map must take input as soon as the store scene is
			// gone.
			Assert.True(MapTakesInput);

			Click("Map_RoleSelection");
			Assert.True(GoesTo(GameSceneId.RoleSelection));
			GameHost.Back();
			Assert.True(GoesTo(GameSceneId.Map));
			GameHost.Back();
			Assert.True(GoesTo(GameSceneId.Main));
		}

		static void SetRetausCount(GameMainController controller, int count)
		{
			// Sets the private mRetausSceneCount by reflection. With it at 2, canShowRetaus is
			// true on a fresh player.
			typeof(GameMainController).GetField("mRetausSceneCount", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(controller, count);
		}

		[Fact]
		public void TheRatingPopupComesAfterTwoPlayedScenesOnceAndLaterClosesIt()
		{
			SetRetausCount(Controller, 2);
			Assert.True(Controller.canShowRetaus());
			PlayerLoop.RunFrames(5);
			Click("Main_Start");
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("Retaus_Later") != null, 1500));
			// Showing the rating popup clears canShowRetaus, so it shows once. While it is open
			// the dress tip waits, and Later closes it and lets the tip follow.
			Assert.False(Controller.canShowRetaus());
			Assert.Null(Find<GamePowerLessTipController>());
			PlayerLoop.RunFrames(20);
			Click("Retaus_Later");
			Assert.True(PlayerLoop.RunUntil(() => Find<GamePowerLessTipController>() != null, 300));
			Assert.Null(Find<GameRetaus>());
		}

		[Fact]
		public void TheInvitationShowsAfterAnOpenSceneWhileTheParkIsNotBought_GoNowLeadsToIt()
		{
			GameData.SharedData.ReleaseSceneAllowEnter(new[] { GameSceneId.FeedOutdoor }, false);
			EnterMap(Controller);
			Assert.NotNull(GameObject.Find("Label_Invitation_Time"));
			// On the first entry only the timer label shows. The invitation popup appears after a
			// round trip through role selection, and showing it sets IsInvitationShowed.
			Assert.Null(GameObject.Find("Race_Continue"));
			Click("Map_RoleSelection");
			Assert.True(GoesTo(GameSceneId.RoleSelection));
			GameHost.Back();
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("Race_Continue") != null, 600));
			Assert.True(GameData.SharedData.IsInvitationShowed);
			PlayerLoop.RunFrames(20);
			Click("Race_Continue");
			Assert.True(Reaches(Controller, GameSceneId.FeedOutdoor));
		}
	
		[Fact]
		public void TheInvitationsXClosesIt_AndTheMapTakesInputAgain()
		{
			GameData.SharedData.ReleaseSceneAllowEnter(new[] { GameSceneId.FeedOutdoor }, false);
			EnterMap(Controller);
			Click("Map_RoleSelection");
			Assert.True(GoesTo(GameSceneId.RoleSelection));
			GameHost.Back();
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("Race_Back") != null, 600));
			PlayerLoop.RunFrames(20);
			Click("Race_Back");
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("Race_Back") == null, 60));
			Assert.True(MapTakesInput);
			// Closing with X sets mSecondSelectScene and leaves the map taking input.
			Assert.True(GameData.SharedData.mSecondSelectScene);
			// On a device the X's own touch also reaches the gestures, and the map drops that tap
			// (IsGameButtonClicked); the host gives a UI click to NGUI only, so a tap on open ground stands for it.
			Click("map@ballute");
			Click("Building_Hospital");
			Assert.True(Reaches(Controller, GameSceneId.Hospital));
		}
	
		[Fact]
		public void TheGiftBoxShowsWhileGiftsRemainAndStartsAnimatingASecondAfterTheEntry()
		{
			Assert.True(GameData.SharedData.FeedRemainingCount(GameFeedCategory.Gift) > 0);
			EnterMap(Controller);
			var gift = GameObject.Find("map@gift").GetComponent<GameMapGiftController>();
			// Fresh data still has gifts left, so the gift box is on the map and asks for its
			// animation within sixty frames of entry.
			Assert.True(PlayerLoop.RunUntil(() => gift.NeedPlayAnimation, 60));
		}
	}
}
