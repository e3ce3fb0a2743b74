// Stand-in for the Unity engine: coroutines and their yield instructions, run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;

		public bool isDone { get { return done; } }
		/// <summary>
		/// In this stub progress is only 0 or 1, while Unity reports values between them while an
		/// operation is loading.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;

		// what the coroutine waits for
		internal enum Wait { Frame, Seconds, EndOfFrame, Until }
		internal Wait wait;
		internal int waitFrame;
		internal double resumeTime;
		internal Func<bool> until;
		internal Coroutine waitingOn;
	}

	/// <summary>The scheduler: every coroutine of every behaviour, resumed by the frame loop.</summary>
	internal static class Coroutines
	{
		private static readonly List<Coroutine> all = new List<Coroutine>();

		internal static void Clear() { all.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			all.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (var c in all)
				if (c.owner == (object)owner && (routine == null || c.routine == routine)) c.done = true;
		}

		internal static void StopAllOf(GameObject go)
		{
			foreach (var c in all)
				if ((object)c.owner.gameObject == go) c.done = true;
		}

		/// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
		private static void Advance(Coroutine c)
		{
			while (true)
			{
				try
				{
					if (!c.routine.MoveNext()) { Finish(c); return; }
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.done) return;
				var y = c.routine.Current;
				c.waitFrame = Time.frameCount;
				c.until = null;
				c.waitingOn = null;
				if (y is WaitForSeconds)
				{
					c.wait = Coroutine.Wait.Seconds;
					c.resumeTime = Time.preciseTime + ((WaitForSeconds)y).seconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					c.wait = Coroutine.Wait.EndOfFrame;
					if (World.InEndOfFrame) c.waitFrame++;
				}
				else if (y is Coroutine || y is IEnumerator)
				{
					var inner = y as Coroutine ?? Start(c.owner, (IEnumerator)y);
					if (inner == null || inner.done) continue;
					c.wait = Coroutine.Wait.Until;
					c.waitingOn = inner;
					c.until = () => inner.done;
				}
				else if (y is AsyncOperation)
				{
					var op = (AsyncOperation)y;
					c.wait = Coroutine.Wait.Until;
					c.until = () => op.done;
				}
				else c.wait = Coroutine.Wait.Frame;
				return;
			}
		}

		/// <summary>Ends the coroutine; one that waited for it goes on at once, as in Unity.</summary>
		private static void Finish(Coroutine c)
		{
			c.done = true;
			foreach (var w in all.ToArray())
				if (w.waitingOn == c && !w.done && w.owner.gameObject.activeInHierarchy) Advance(w);
		}

		private static bool Due(Coroutine c)
		{
			if (c.done) return false;
			if (!c.owner.gameObject.activeInHierarchy) { c.done = true; return false; }
			switch (c.wait)
			{
				case Coroutine.Wait.Frame: return Time.frameCount > c.waitFrame;
				case Coroutine.Wait.Seconds: return Time.frameCount > c.waitFrame && Time.preciseTime + 1e-6 >= c.resumeTime;
				case Coroutine.Wait.Until: return c.until();
				default: return false;
			}
		}

		/// <summary>The coroutine step after Update: yield null, WaitForSeconds, nested coroutines, WWW, async loads.</summary>
		internal static void Resume()
		{
			foreach (var c in all.ToArray())
				if (Due(c)) Advance(c);
			all.RemoveAll(c => c.done);
		}

		/// <summary>The WaitForEndOfFrame step.</summary>
		internal static void ResumeEndOfFrame()
		{
			foreach (var c in all.ToArray())
			{
				if (c.done || c.wait != Coroutine.Wait.EndOfFrame || c.waitFrame > Time.frameCount) continue;
				if (!c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				Advance(c);
			}
			all.RemoveAll(c => c.done);
		}
	}
}
