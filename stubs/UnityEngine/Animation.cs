// Stand-ins for Unity's legacy animation (Animation, AnimationState, AnimationClip, AnimationCurve, Keyframe, AnimationEvent): clips play over frames, set the curves' properties and send their events.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState current;

		public AnimationClip clip;

		/// <summary>
		/// An unknown name adds an empty clip here, where Unity's indexer returns null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					AnimationClip blank = new AnimationClip();
					blank.name = name;
					state = AddClip(blank, name);
				}
				return state;
			}
		}

		public AnimationState AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = new AnimationState();
			state.clip = clip;
			state.name = newName;
			states[newName] = state;
			if (this.clip == null)
			{
				this.clip = clip;
			}
			return state;
		}

		internal void CopyClips(Animation source)
		{
			foreach (AnimationState state in source.states.Values)
			{
				AddClip(state.clip, state.name);
			}
		}

		public bool isPlaying
		{
			get { return current != null; }
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		/// <summary>
		/// Always returns true, while Unity's Play returns false when no animation of that name
		/// exists.
		/// </summary>
		public bool Play(string animation)
		{
			current = this[animation];
			if (current.time == 0f && current.speed < 0f)
			{
				current.time = current.length;
			}
			Host.Animate(this);
			return true;
		}

		internal override string Describe()
		{
			return current == null ? null : "playing " + current.name;
		}

		internal void Advance(float deltaTime)
		{
			if (current == null || !enabled || !gameObject.activeInHierarchy)
			{
				return;
			}
			AnimationState state = current;
			float from = state.time;
			state.time += deltaTime * state.speed;
			// There are no wrap modes: a state always stops at the end it runs toward and never
			// loops as it can with Unity's Loop mode.
			bool ended = state.speed >= 0f ? state.time >= state.length : state.time <= 0f;
			state.time = Math.Min(Math.Max(state.time, 0f), state.length);
			state.clip.Sample(gameObject, state.time);
			state.clip.FireEvents(gameObject, Math.Min(from, state.time), Math.Max(from, state.time));
			if (ended && current == state)
			{
				current = null;
				state.time = 0f;
			}
		}
	}

	public sealed class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public float time;

		public float length
		{
			get { return clip.length; }
		}
	}

	public sealed class AnimationClip : Object
	{
		class Binding
		{
			public string path;
			public Type type;
			public string property;
			public AnimationCurve curve;
		}

		List<Binding> bindings = new List<Binding>();
		List<AnimationEvent> events = new List<AnimationEvent>();

		public float length
		{
			get
			{
				float end = 0f;
				foreach (Binding b in bindings)
				{
					end = Math.Max(end, b.curve.length > 0 ? b.curve.keys[b.curve.length - 1].time : 0f);
				}
				foreach (AnimationEvent e in events)
				{
					end = Math.Max(end, e.time);
				}
				return end;
			}
		}

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			bindings.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
			Binding binding = new Binding();
			binding.path = relativePath;
			binding.type = type;
			binding.property = propertyName;
			binding.curve = curve;
			bindings.Add(binding);
		}

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
		}

		internal void Sample(GameObject go, float time)
		{
			foreach (Binding b in bindings)
			{
				Transform target = b.path == "" ? go.transform : go.transform.Find(b.path);
				Component c = target == null ? null : target.GetComponent(b.type);
				if (c != null)
				{
					Set(c, b.property, b.curve.Evaluate(time));
				}
			}
		}

		static void Set(Component c, string property, float value)
		{
			string[] parts = property.Split('.');
			MemberInfo[] members = c.GetType().GetMember(parts[0], BindingFlags.Instance | BindingFlags.Public);
			if (members.Length == 0)
			{
				return;
			}
			FieldInfo field = members[0] as FieldInfo;
			PropertyInfo prop = members[0] as PropertyInfo;
			object whole = field != null ? field.GetValue(c) : prop.GetValue(c, null);
			if (parts.Length > 1)
			{
				FieldInfo part = whole.GetType().GetField(parts[1]);
				part.SetValue(whole, value);
			}
			else
			{
				whole = value;
			}
			if (field != null)
			{
				field.SetValue(c, whole);
			}
			else
			{
				prop.SetValue(c, whole, null);
			}
		}

		internal void FireEvents(GameObject go, float from, float to)
		{
			foreach (AnimationEvent e in events.ToArray())
			{
				if (e.time > from && e.time <= to)
				{
					// Events are sent without a parameter and dropped silently when nothing
					// receives them, while Unity logs an error for an animation event with no
					// receiver.
					go.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public sealed class AnimationCurve
	{
		List<Keyframe> keyList = new List<Keyframe>();

		public Keyframe[] keys
		{
			get { return keyList.ToArray(); }
		}

		public int length
		{
			get { return keyList.Count; }
		}

		public int AddKey(Keyframe key)
		{
			// A key at a time already in the curve is added as a second key, while Unity's AddKey
			// returns -1 and adds nothing.
			keyList.Add(key);
			keyList.Sort((a, b) => a.time.CompareTo(b.time));
			return keyList.IndexOf(key);
		}

		public float Evaluate(float time)
		{
			if (keyList.Count == 0)
			{
				return 0f;
			}
			if (time <= keyList[0].time)
			{
				return keyList[0].value;
			}
			for (int i = 1; i < keyList.Count; i++)
			{
				Keyframe a = keyList[i - 1];
				Keyframe b = keyList[i];
				if (time <= b.time)
				{
					float span = b.time - a.time;
					float t = span > 0f ? (time - a.time) / span : 1f;
					float t2 = t * t;
					float t3 = t2 * t;
					return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * span * a.outTangent + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * span * b.inTangent;
				}
			}
			return keyList[keyList.Count - 1].value;
		}
	}
}
