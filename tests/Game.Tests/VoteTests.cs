using System;
using System.Collections.Generic;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The contest, reached from the map's Building_Vote after dress-up: the jury's rounds, the award, the end popup.</summary>
	public class VoteTests : LoggedGameTest
	{

		static string Sprite(string pName) { return GameObject.Find(pName).GetComponent<UISprite>().spriteName; }

		/// <summary>Title, then the map with its first power tip closed.</summary>
		void ToMap()
		{
			MapTests.EnterMap(Controller);
		}

		/// <summary>Building_Vote as after a visit to dress-up, which sets the flow's flag when it shows its contest button.</summary>
		void MapToVote()
		{
			GameVoteFlowController.Instacne.haveEnterDressToEnterVote = true;
			PlayerLoop.RunFrames(60);
			Click("Building_Vote");
			Assert.True(GoesTo(GameSceneId.Vote));
		}

		/// <summary>Waits until the jury asks for a pick (both dolls on stage, the skip button up).</summary>
		static void JuryAsks()
		{
			Assert.True(Until(() => Active("Vote_SwitchToAward")));
			PlayerLoop.RunFrames(3);
		}

		/// <summary>The doll on stage at the given side (0 left pick, 1 right pick), for a tap.</summary>
		static GameObject StageDoll(int pSide)
		{
			var stage = GameData.SharedData.mStagePos[pSide];
			return UnityEngine.Object.FindObjectsOfType<GameAnimPlayerController>().Select(c => c.gameObject)
				.Where(g => g.name == "AI_Character_" + pSide).OrderBy(g => (g.transform.parent.parent.position - stage).sqrMagnitude).First();
		}

		/// <summary>A finger down and up on the middle of a scene object's collider, as the host's tap does at its position.</summary>
		static void Tap(GameObject pObject)
		{
			var p = Camera.main.WorldToScreenPoint(pObject.GetComponent<Collider>().bounds.center);
			Input.mousePosition = new Vector2(p.x, p.y);
			Input.SetMouseButton(0, true);
			PlayerLoop.Frame();
			PlayerLoop.Frame();
			Input.SetMouseButton(0, false);
			PlayerLoop.Frame();
		}

		/// <summary>From the award stage to the end popup; true when the player's pony won (the trophy is dragged onto it).</summary>
		bool AwardToPopup()
		{
			Assert.True(Until(() => Active("AwardIcon") || Active("Home"), 1500));
			if (Active("Home")) { PlayerLoop.RunFrames(20); return false; }
			PlayerLoop.RunFrames(40);
			GameHost.Drag(GameObject.Find("AwardIcon"), Controller.SceneCharacterTrans.gameObject);
			Assert.True(Until(() => Active("Home"), 300));
			PlayerLoop.RunFrames(20);
			return true;
		}

		[Fact]
		public void ContestRunsFiveJuryRoundsByButtonOrTapThenCrownsTheFirstTimePlayerAndGoesHome()
		{
			ToMap();
			MapToVote();
			for (int round = 0; round < 5; round++)
			{
				JuryAsks();
				if (round % 2 == 0) Click(round == 2 ? "SelectRight/icon" : "SelectLeft/icon");
				else Tap(StageDoll(round == 1 ? 1 : 0));
				Assert.True("heart2" == Sprite("Heart_" + round), "round " + round);
				if (round < 4) Assert.NotEqual("heart2", Sprite("Heart_" + (round + 1)));
				// The pick is marked on its own side only.
				bool leftPicked = round == 0 || round == 3 || round == 4;
				Assert.Equal(leftPicked, Active("SelectLeft/select"));
				Assert.Equal(!leftPicked, Active("SelectRight/select"));
			}
			Assert.True(AwardToPopup());
			Assert.Equal(Localization.Get("txt_vote_overword"), Text("Word"));
			// The popup opens with its event and grows in, music on or off.
			Assert.Contains(Log, l => l.Contains("Cotnest_EndScenePopUp_Open"));
			Assert.Equal(Vector3.one.ToString(), GameObject.Find("Panel").transform.localScale.ToString());
			Click("Home");
			Assert.True(GoesTo(GameSceneId.Map));
			Assert.Empty(Exceptions);
		}

		[Fact]
		public void ATapCountsOnlyWhenTheJuryAsksAndTheSkipGoesStraightToTheScores()
		{
			ToMap();
			MapToVote();
			PlayerLoop.RunFrames(60);
			Tap(StageDoll(0));
			JuryAsks();
			var hearts = Enumerable.Range(0, 5).Select(i => GameObject.Find("Heart_" + i).GetComponent<UISprite>()).ToList();
			Assert.NotEqual("heart2", hearts[0].spriteName);
			Click("Vote_SwitchToAward");
			Assert.True(Until(() => Active("Score_2"), 1500));
			Assert.DoesNotContain(hearts, h => h.spriteName == "heart2");
			// The player's pony stands last of the three, under its own name.
			Assert.Equal(GameData.SharedData.getCurRoleName(), Text("Score_2/name"));
			Assert.Empty(Exceptions);
		}

		[Fact]
		public void TheWinnerHasTheTopScoreAndTheWinsNeverRunToThree()
		{
			ToMap();
			var results = new List<bool>();
			while (results.Count < 4)
			{
				MapToVote();
				JuryAsks();
				Click("Vote_SwitchToAward");
				Assert.True(Until(() => Active("Score_2"), 1500));
				int[] seen = new int[3];
				Assert.True(Until(() =>
				{
					for (int i = 0; i < 3; i++) if (Active("Score_" + i)) int.TryParse(Text("Score_" + i + "/Score"), out seen[i]);
					return !Active("Score_2");
				}, 400));
				bool won = AwardToPopup();
				// The winner's score is the top one; the player's pony is the third.
				Assert.Equal(won, seen[2] == seen.Max());
				Assert.Equal(Localization.Get(won ? "txt_vote_overword" : "txt_vote_overlose"), Text("Word"));
				results.Add(won);
				Click(results.Count % 2 == 0 ? "Close" : "Home");
				Assert.True(GoesTo(GameSceneId.Map));
				// The rating popup, after the second contest.
				if (Until(() => Active("Retaus_Later"), 90)) { PlayerLoop.RunFrames(20); Click("Retaus_Later"); }
			}
			// The first contest on a device is always won, and so is the next (two losses stand in the empty history);
			// a third win in a row is never given.
			Assert.True(results[0] && results[1]);
			Assert.Contains(false, results.Skip(2));
			Assert.Empty(Exceptions);
		}

		[Fact]
		public void EndPopupBackKeyGoesToTheMapAndItsDressButtonToDressUp()
		{
			ToMap();
			MapToVote();
			JuryAsks();
			Click("Vote_SwitchToAward");
			AwardToPopup();
			GameHost.Back();
			Assert.True(GoesTo(GameSceneId.Map));
			MapToVote();
			JuryAsks();
			Click("Vote_SwitchToAward");
			AwardToPopup();
			Click("Dress");
			Assert.True(Until(() => Controller.CurrentSceneId == GameSceneId.Dressup, 60));
			Assert.Equal(GameSceneId.Dressup, Controller.CurrentSceneId);
			Assert.True(GameVoteFlowController.Instacne.haveShowEnterDressTip);
		}
	}
}
