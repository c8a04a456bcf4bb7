using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A test that boots the game the way the start does (GameHost over boot_scene.json) to its title scene, on a fresh
	/// stand-in player with its PlayerPrefs in a temp folder; ads and billing stand-ins start unready and unpaid.
	/// </summary>
	public abstract class GameTest : PlayerTest
	{
		protected GameMainController Controller;

		protected GameTest()
		{
			TabTale.Plugins.PSDK.PsdkStandIn.Reset();
			UnibillStandIn.Reset();
			Localization.Clear();
			Controller = GameHost.BootToTitle();
		}

		/// <summary>Launches the game again over the same PlayerPrefs file, as a second start of the app after the system
		/// ended it in the background: only what was saved is read back.</summary>
		protected GameMainController Relaunch()
		{
			Controller = GameHost.BootToTitle();
			return Controller;
		}

		protected static void Click(string name) { GameHost.Click(GameHost.Find(name)); }

		/// <summary>From the title to the map (its first tip closed), then a tap on the building until the scene it leads to plays.</summary>
		protected void EnterThrough(string building, GameSceneId id)
		{
			MapTests.EnterMap(Controller);
			Click(building);
			Assert.True(GoesTo(id));
		}

		protected static bool GoesTo(GameSceneId id, int maxFrames = 1500) { return GameHost.RunUntilScenePlays(id, maxFrames); }

		protected static bool Until(System.Func<bool> pCondition, int pFrames = 900) { return PlayerLoop.RunUntil(pCondition, pFrames); }
		protected static bool Active(string pName) { return GameObject.Find(pName) != null; }
		protected static string Text(string pName) { return GameObject.Find(pName).GetComponent<UILabel>().text; }
		protected static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
	}
}
