using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A fresh stand-in player for each test: empty scene, clock at zero, PlayerPrefs in a temp folder.</summary>
	public abstract class PlayerTest : IDisposable
	{
		protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		protected PlayerTest()
		{
			Application.DataFolder = DataFolder;
			Application.WriteLogToConsole = false;
			PlayerLoop.Reset();
			UnityEngine.Random.InitState(20261213);
		}

		public virtual void Dispose()
		{
			PlayerLoop.Reset();
			if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
		}

		protected static T Add<T>(string name = "Test") where T : Component
		{
			return new GameObject(name).AddComponent<T>();
		}
	}
}
