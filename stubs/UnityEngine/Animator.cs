// Stand-in for the Unity engine: Animator with a code-built controller (states, trigger and exit-time transitions, animation events).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A controller the host builds in code: states with a length, transitions on a trigger (from a state or from
	/// any state), a transition after a state's length, and animation events. The first state added is the default.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		internal class State
		{
			public string name;
			public float length;
			public string exitTo;
			public readonly List<(float time, string method, string argument)> events = new List<(float, string, string)>();
		}

		internal class Transition
		{
			public string from; // null: any state
			public string trigger;
			public string to;
		}

		internal readonly List<State> states = new List<State>();
		internal readonly List<Transition> transitions = new List<Transition>();

		public RuntimeAnimatorController AddState(string name, float length)
		{
			states.Add(new State { name = name, length = length });
			return this;
		}

		/// <summary>from null: from any state.</summary>
		public RuntimeAnimatorController AddTransition(string from, string trigger, string to)
		{
			transitions.Add(new Transition { from = from, trigger = trigger, to = to });
			return this;
		}

		/// <summary>Leaves the state for another once its length has played.</summary>
		public RuntimeAnimatorController AddExitTransition(string from, string to)
		{
			FindState(from).exitTo = to;
			return this;
		}

		/// <summary>SendMessage(method, argument) to the animator's object at that time in the state.</summary>
		public RuntimeAnimatorController AddEvent(string state, float time, string method, string argument = null)
		{
			FindState(state).events.Add((time, method, argument));
			return this;
		}

		internal State FindState(string name) { return states.Find(s => s.name == name); }
	}

	public struct AnimatorStateInfo
	{
		private readonly string stateName;
		private readonly float time;
		private readonly float stateLength;

		internal AnimatorStateInfo(string name, float time, float length)
		{
			stateName = name;
			this.time = time;
			stateLength = length;
		}

		/// <summary>"X" or "Base.X" (the one layer is "Base").</summary>
		public bool IsName(string name) { return stateName != null && (name == stateName || name == "Base." + stateName); }

		public int fullPathHash { get { return stateName == null ? 0 : Animator.StringToHash("Base." + stateName); } }
		public int shortNameHash { get { return stateName == null ? 0 : Animator.StringToHash(stateName); } }
		public int nameHash { get { return fullPathHash; } }
		public float normalizedTime { get { return stateLength > 0f ? time / stateLength : 0f; } }
		public float length { get { return stateLength; } }
	}

	public class Animator : Behaviour
	{
		[SerializeField] private RuntimeAnimatorController m_Controller;
		private RuntimeAnimatorController.State current;
		private float stateTime;
		private float lastEventTime;
		private readonly HashSet<int> triggers = new HashSet<int>();
		private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

		public float speed { get; set; } = 1f;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; current = null; }
		}

		/// <summary>FNV-1a: any stable hash will do.</summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char ch in name) h = (h ^ ch) * 16777619;
				return (int)h;
			}
		}

		public void SetTrigger(string name) { triggers.Add(StringToHash(name)); }
		public void ResetTrigger(string name) { triggers.Remove(StringToHash(name)); }
		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(StringToHash(name), out v) && (bool)v; }
		public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
		public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			if (stateName.StartsWith("Base.")) stateName = stateName.Substring(5);
			var state = m_Controller == null ? null : m_Controller.FindState(stateName);
			if (state == null) Debug.LogWarning("Animator.Play: State could not be found");
			else Enter(state);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			EnsureState();
			return current == null ? new AnimatorStateInfo() : new AnimatorStateInfo(current.name, stateTime, current.length);
		}

		private void EnsureState()
		{
			if (current == null && m_Controller != null && m_Controller.states.Count > 0) Enter(m_Controller.states[0]);
		}

		private void Enter(RuntimeAnimatorController.State state)
		{
			current = state;
			stateTime = 0f;
			lastEventTime = -1f;
		}

		/// <summary>Disabling (or deactivating the object) rewinds the state machine and its parameters, as Unity does.</summary>
		internal override void EngineDisable()
		{
			current = null;
			triggers.Clear();
			parameters.Clear();
		}

		/// <summary>One animator step: time runs, events passed fire, then at most one transition is taken.</summary>
		internal void Tick(float deltaTime)
		{
			EnsureState();
			// a paused animator (time scale or speed 0) takes no step, so no transition either
			if (current == null || deltaTime * speed == 0f) return;
			stateTime += deltaTime * speed;
			foreach (var e in current.events.ToArray())
				if (e.time > lastEventTime && e.time <= stateTime) SendEvent(e.method, e.argument);
			lastEventTime = stateTime;
			if (!enableSent || current == null) return;

			// transitions from any state come first, as in Unity
			foreach (var fromAny in new[] { true, false })
				foreach (var t in m_Controller.transitions)
				{
					if ((t.from == null) != fromAny || (t.from != null && t.from != current.name)) continue;
					if (!triggers.Remove(StringToHash(t.trigger))) continue;
					Enter(m_Controller.FindState(t.to));
					return;
				}
			if (current.exitTo != null && stateTime >= current.length) Enter(m_Controller.FindState(current.exitTo));
		}

		private void SendEvent(string method, string argument)
		{
			gameObject.SendMessage(method, argument, SendMessageOptions.RequireReceiver);
		}
	}
}
