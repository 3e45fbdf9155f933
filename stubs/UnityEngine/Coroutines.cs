// Stand-in for the Unity engine: coroutines (YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction, Coroutine) and the runner the
// frame loop drives. Keeps: StartCoroutine runs to the first yield at once; null or any other value
// waits a frame; WaitForSeconds waits scaled time; WaitForEndOfFrame resumes after the tweens;
// a Coroutine, an AsyncOperation or a nested IEnumerator is waited for until it ends (the waiter of a
// Coroutine goes on in the frame it ends); a custom instruction while keepWaiting. Inactive objects
// can't start one; deactivation and destruction stop them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// The runner keeps a coroutine waiting while keepWaiting is true (checked each frame).
	public abstract class CustomYieldInstruction : YieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, Routine, Custom, Async }

		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal Wait wait;
		internal double until;
		internal int waitFrame;
		internal object waitOn;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}

	internal static class CoroutineRunner
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (mb.destroyed || mb.owner is null || !mb.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(mb, routine);
			mb.coroutines.Add(c);
			all.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(Coroutine c)
		{
			if (c == null || c.done) return;
			Finish(c);
		}

		internal static void StopAll(MonoBehaviour mb)
		{
			if (mb.coroutines.Count == 0) return;
			foreach (Coroutine c in mb.coroutines.ToArray()) Finish(c);
		}

		private static void Finish(Coroutine c)
		{
			c.done = true;
			c.owner.coroutines.Remove(c);
		}

		// Runs the coroutine up to its next wait.
		private static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						Finish(c);
						ResumeWaiters(c);
						return;
					}
					continue;
				}

				object y = top.Current;
				c.waitFrame = Time.frameCount;
				c.waitOn = null;
				switch (y)
				{
					case WaitForSeconds ws:
						c.wait = Coroutine.Wait.Seconds;
						c.until = Time.timeD + ws.seconds;
						return;
					case WaitForEndOfFrame _:
						c.wait = Coroutine.Wait.EndOfFrame;
						return;
					case Coroutine other:
						c.wait = Coroutine.Wait.Routine;
						c.waitOn = other;
						return;
					case CustomYieldInstruction custom:
						c.wait = Coroutine.Wait.Custom;
						c.waitOn = custom;
						return;
					case AsyncOperation op:
						c.wait = Coroutine.Wait.Async;
						c.waitOn = op;
						return;
					case IEnumerator nested:
						c.stack.Push(nested);
						continue;
					default:
						c.wait = Coroutine.Wait.NextFrame;
						return;
				}
			}
		}

		// As in Unity, a coroutine that yielded this one goes on in the same frame as it ends.
		private static void ResumeWaiters(Coroutine ended)
		{
			foreach (Coroutine w in all.ToArray())
			{
				if (!w.done && w.wait == Coroutine.Wait.Routine && w.waitOn == ended) Step(w);
			}
		}

		private static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case Coroutine.Wait.Seconds:
					return Time.timeD + 1e-6 >= c.until;
				case Coroutine.Wait.Routine:
					return ((Coroutine)c.waitOn).done;
				case Coroutine.Wait.Async:
					return ((AsyncOperation)c.waitOn).isDone;
				case Coroutine.Wait.Custom:
					try
					{
						return !((CustomYieldInstruction)c.waitOn).keepWaiting;
					}
					catch (Exception e)
					{
						Debug.LogException(e);
						return true;
					}
				default:
					return true;
			}
		}

		// Each frame after Update: every coroutine whose wait, set in an earlier frame, is over.
		internal static void ResumeFrame()
		{
			foreach (Coroutine c in all.ToArray())
			{
				if (c.done || c.wait == Coroutine.Wait.EndOfFrame || c.waitFrame >= Time.frameCount) continue;
				if (Ready(c)) Step(c);
			}
			all.RemoveAll(c => c.done);
		}

		// Each frame after the tweens: the coroutines that yielded WaitForEndOfFrame before this point.
		internal static void ResumeEndOfFrame()
		{
			foreach (Coroutine c in all.ToArray())
			{
				if (!c.done && c.wait == Coroutine.Wait.EndOfFrame) Step(c);
			}
			all.RemoveAll(c => c.done);
		}

		internal static void Clear()
		{
			foreach (Coroutine c in all) c.done = true;
			all.Clear();
		}
	}
}
