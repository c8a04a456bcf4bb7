using Play;
using UnityEngine;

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
			NewProcess();
			Controller = GameHost.BootToTitle();
		}

		/// <summary>Statics that a new app process starts without: the plug-in manager's one-time init (billing, ads), the game's data.</summary>
		static void NewProcess()
		{
			typeof(GameData).GetField("mSharedInstance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
			typeof(GamePluginManager).GetField("mInitialized", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
		}

		/// <summary>Launches the game again over the same PlayerPrefs file, as a second start of the app.</summary>
		protected GameMainController Relaunch()
		{
			PlayerLoop.Quit();
			NewProcess();
			Controller = GameHost.BootToTitle();
			return Controller;
		}

		protected static void Click(string name) { GameHost.Click(GameHost.Find(name)); }

		protected static bool GoesTo(GameSceneId id, int maxFrames = 1500) { return GameHost.RunUntilScenePlays(id, maxFrames); }
	}
}
