// Stand-in for Unity's coroutines and yield instructions, resumed by the stand-in player loop.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float mUntil;
		public WaitForSecondsRealtime(float time) { mUntil = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < mUntil; } }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> mPredicate;
		public WaitUntil(Func<bool> predicate) { mPredicate = predicate; }
		public override bool keepWaiting { get { return !mPredicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> mPredicate;
		public WaitWhile(Func<bool> predicate) { mPredicate = predicate; }
		public override bool keepWaiting { get { return mPredicate(); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		internal readonly IEnumerator Routine;
		internal string MethodName;
		internal bool Done;
		// what the routine waits on: null (next frame), a time, another coroutine, a WWW, end of frame, a fixed step
		internal enum Wait { Frame, Time, Routine, EndOfFrame, Fixed, Custom }
		internal Wait WaitKind;
		internal float WaitUntilTime;
		internal object WaitTarget;
		internal int StartedFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, bool done)
		{
			Owner = owner; Routine = routine; Done = done; StartedFrame = Time.frameCount;
		}

		internal void Stop()
		{
			Done = true;
			if (Owner != null) Owner.mCoroutines.Remove(this);
		}

		internal bool Ready(bool endOfFrame, bool fixedStep)
		{
			if (Done) return false;
			switch (WaitKind)
			{
				case Wait.Frame: return !endOfFrame && !fixedStep && StartedFrame < Time.frameCount;
				case Wait.Time: return !endOfFrame && !fixedStep && Time.time >= WaitUntilTime;
				case Wait.EndOfFrame: return endOfFrame;
				case Wait.Fixed: return fixedStep;
				case Wait.Routine: return !endOfFrame && !fixedStep && ((Coroutine)WaitTarget).Done;
				default:
					if (endOfFrame || fixedStep) return false;
					var www = WaitTarget as WWW;
					if (www != null) return www.isDone;
					var ao = WaitTarget as AsyncOperation;
					if (ao != null) return ao.isDone;
					return !((IEnumerator)WaitTarget).MoveNext();
			}
		}

		internal void Step()
		{
			bool more;
			try { more = Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e, Owner); more = false; }
			if (!more) { Stop(); return; }
			StartedFrame = Time.frameCount;
			var y = Routine.Current;
			if (y == null || y is int || y is float || y is bool) { WaitKind = Wait.Frame; return; }
			if (y is WaitForSeconds) { WaitKind = Wait.Time; WaitUntilTime = Time.time + ((WaitForSeconds)y).mSeconds; return; }
			if (y is WaitForEndOfFrame) { WaitKind = Wait.EndOfFrame; return; }
			if (y is WaitForFixedUpdate) { WaitKind = Wait.Fixed; return; }
			if (y is Coroutine) { WaitKind = Wait.Routine; WaitTarget = y; if (((Coroutine)y).Done) WaitKind = Wait.Frame; return; }
			if (y is WWW || y is AsyncOperation || y is CustomYieldInstruction) { WaitKind = Wait.Custom; WaitTarget = y; return; }
			if (y is IEnumerator) { WaitKind = Wait.Routine; WaitTarget = Owner.StartCoroutine((IEnumerator)y); if (((Coroutine)WaitTarget).Done) WaitKind = Wait.Frame; return; }
			WaitKind = Wait.Frame;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress is only 0 or 1 in this stub and jumps when isDone is set, while Unity reports
		/// fractional progress during a load.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		/// <summary>
		/// In this stub the flag is only stored. In Unity, a scene load with it false stops at 0.9
		/// progress and isDone stays false until the flag is set.
		/// </summary>
		public bool allowSceneActivation { get; set; }
		public int priority { get; set; }
	}
}
