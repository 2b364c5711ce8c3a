// The engine's own part of the Unity stand-in: the scene's objects, the frame loop, messages, coroutines and copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Animation> animations = new List<Animation>();
		static List<Invocation> invocations = new List<Invocation>();
		static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public float repeat;
		}

		/// <summary>
		/// Each frame advances time by this fixed step whatever real time has passed, while Unity's
		/// deltaTime follows the real frame time.
		/// </summary>
		public static float Step = 1f / 30f;
		public static Action<string> LevelLoader;

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static List<GameObject> SceneObjects()
		{
			return objects.FindAll(go => !go.destroyed);
		}

		public static List<GameObject> Roots()
		{
			return objects.FindAll(go => !go.destroyed && go.transform.parent == null);
		}

		internal static GameObject Find(string path)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
				{
					continue;
				}
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i > 0 && t.parent != null && t.parent.name == parts[i - 1])
				{
					t = t.parent;
					i--;
				}
				if (i == 0 && (!rooted || t.parent == null))
				{
					return go;
				}
			}
			return null;
		}

		public static Type FindType(string name)
		{
			Type type;
			if (types.TryGetValue(name, out type))
			{
				return type;
			}
			try
			{
				Assembly.Load("Assembly-CSharp");
			}
			catch (System.IO.IOException)
			{
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
				if (type != null && typeof(Component).IsAssignableFrom(type))
				{
					break;
				}
				type = null;
			}
			if (type != null)
			{
				types[name] = type;
			}
			return type;
		}

		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
						{
							found = m;
							break;
						}
					}
				}
				methods[key] = found;
			}
			return found;
		}

		internal static bool HasMethod(Component c, string name)
		{
			return Method(c.GetType(), name) != null;
		}

		internal static object Call(Component c, string name, object value)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed && HasMethod(c, name))
				{
					received = true;
					Call(c, name, value);
				}
			}
			return received;
		}

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && c.gameObject.activeInHierarchy)
			{
				Awaken(b);
			}
		}

		static void Awaken(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null);
			}
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				Call(b, "OnEnable", null);
			}
		}

		internal static List<Behaviour> ActiveBehaviours(GameObject go)
		{
			List<Behaviour> found = new List<Behaviour>();
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour), false))
				{
					found.Add((Behaviour)c);
				}
			}
			return found;
		}

		internal static void ActivationChanged(GameObject go, List<Behaviour> before)
		{
			List<Behaviour> after = ActiveBehaviours(go);
			foreach (Behaviour b in before)
			{
				if (!after.Contains(b))
				{
					StopCoroutines((MonoBehaviour)b, c => true);
					if (b.enabled)
					{
						Call(b, "OnDisable", null);
					}
				}
			}
			foreach (Behaviour b in after)
			{
				if (!before.Contains(b))
				{
					Awaken((MonoBehaviour)b);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour && b.gameObject != null && b.gameObject.activeInHierarchy)
			{
				if (b.enabled)
				{
					Awaken((MonoBehaviour)b);
				}
				else
				{
					Call(b, "OnDisable", null);
				}
			}
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go.components)
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.enabled && !b.destroyed)
						{
							found.Add(b);
						}
					}
				}
			}
			return found;
		}

		static void CallEach(List<MonoBehaviour> list, string name)
		{
			foreach (MonoBehaviour b in list)
			{
				if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy && HasMethod(b, name))
				{
					Call(b, name, null);
				}
			}
		}

		/// <summary>
		/// FixedUpdate and OnGUI run exactly once per frame here, while Unity may run FixedUpdate
		/// zero or several times in a frame to keep its fixed step and calls OnGUI once per GUI
		/// event.
		/// </summary>
		public static void Frame()
		{
			Time.Advance(Step);
			Input.BeginFrame();
			List<MonoBehaviour> running = Running();
			foreach (MonoBehaviour b in running)
			{
				if (!b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					IEnumerator routine = Call(b, "Start", null) as IEnumerator;
					if (routine != null)
					{
						StartCoroutine(b, routine);
					}
				}
			}
			CallEach(running, "FixedUpdate");
			Physics.Simulate();
			Physics.SendMouseEvents();
			CallEach(running, "Update");
			RunInvocations();
			RunCoroutines();
			animations.RemoveAll(a => a == null || !a.isPlaying);
			foreach (Animation a in animations.ToArray())
			{
				a.Advance(Time.deltaTime);
			}
			CallEach(running, "LateUpdate");
			CallEach(running, "OnGUI");
			RunDestroys();
			Time.frameCount++;
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Frame();
			}
		}

		internal static void Animate(Animation a)
		{
			if (!animations.Contains(a))
			{
				animations.Add(a);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			object current = c.routine.Current;
			c.waitingFor = current;
			if (current is IEnumerator)
			{
				c.waitingFor = StartCoroutine(c.owner, (IEnumerator)current);
			}
		}

		static bool Ready(Coroutine c)
		{
			object waiting = c.waitingFor;
			if (waiting is Coroutine)
			{
				return ((Coroutine)waiting).done;
			}
			if (waiting is WWW)
			{
				return ((WWW)waiting).isDone;
			}
			// Any other yielded value, null included, resumes the routine on the next frame, while
			// Unity holds a WaitForSeconds for its duration.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !coroutines.Contains(c))
				{
					continue;
				}
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					coroutines.Remove(c);
				}
				else if (Ready(c))
				{
					Resume(c);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.FindAll(c => c.owner == owner && which(c)))
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay, float repeat)
		{
			Invocation i = new Invocation();
			i.target = target;
			i.method = method;
			i.time = Time.time + delay;
			i.repeat = repeat;
			invocations.Add(i);
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invocations.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}

		static void RunInvocations()
		{
			foreach (Invocation i in invocations.ToArray())
			{
				if (i.target == null)
				{
					invocations.Remove(i);
				}
				else if (Time.time >= i.time && invocations.Contains(i) && i.target.gameObject.activeInHierarchy)
				{
					if (i.repeat > 0f)
					{
						i.time += i.repeat;
					}
					else
					{
						invocations.Remove(i);
					}
					if (!HasMethod(i.target, i.method))
					{
						Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
					}
					Call(i.target, i.method, null);
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float at)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, at));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> entry in pendingDestroy.ToArray())
			{
				if (Time.time >= entry.Value)
				{
					pendingDestroy.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components.ToArray())
				{
					DestroyNow(c);
				}
				if (go.transform.parent != null)
				{
					go.transform.parent.children.Remove(go.transform);
				}
				objects.Remove(go);
				go.destroyed = true;
				return;
			}
			Component component = obj as Component;
			// A Transform on a live object is skipped without a message, while Unity refuses to
			// destroy a Transform and logs an error saying to destroy the game object instead.
			if (component is Transform && !component.gameObject.destroyed)
			{
				return;
			}
			if (component is MonoBehaviour)
			{
				MonoBehaviour b = (MonoBehaviour)component;
				if (b.gameObject.activeInHierarchy && b.enabled)
				{
					Call(b, "OnDisable", null);
				}
				if (b.awoken)
				{
					Call(b, "OnDestroy", null);
				}
				StopCoroutines(b, c => true);
				CancelInvoke(b, null);
			}
			obj.destroyed = true;
			if (component != null)
			{
				component.gameObject.components.Remove(component);
			}
		}

		/// <summary>
		/// The old objects are destroyed and the level loaded within this call, while Unity's
		/// LoadLevel completes the switch on the next frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			foreach (GameObject go in Roots())
			{
				if (!go.keepOnLoad)
				{
					DestroyNow(go);
				}
			}
			if (LevelLoader != null)
			{
				LevelLoader(name);
			}
			CallEach(Running(), "OnLevelWasLoaded");
		}

		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object clone = (Object)Clone(original);
				clone.name = original.name + "(Clone)";
				return clone;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				GameObject go = pair.Value as GameObject;
				if (go != null && go.transform.parent == null)
				{
					ActivationChanged(go, new List<Behaviour>());
				}
			}
			return map[original];
		}

		static object Clone(object original)
		{
			MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			return clone.Invoke(original, null);
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelfValue = parent == null ? source.activeSelf : source.activeSelfValue;
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null)
			{
				parent.children.Add(copy.transform);
				copy.transform.parentValue = parent;
			}
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					Component added = (Component)Activator.CreateInstance(c.GetType(), true);
					added.Attach(copy);
					copy.components.Add(added);
					map[c] = added;
				}
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly)
					{
						f.SetValue(target, Remap(f.GetValue(source), map));
					}
				}
			}
			if (target is Behaviour)
			{
				((Behaviour)target).enabledValue = ((Behaviour)source).enabledValue;
			}
			if (target is Animation)
			{
				((Animation)target).CopyClips((Animation)source);
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			Type type = value == null ? null : value.GetType();
			// A nested serializable object is memberwise cloned with only its public fields
			// remapped, so its private SerializeField fields still refer to the source's objects,
			// while Unity's serializer copies and remaps those too.
			if (type != null && type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly && !(value is Delegate))
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					f.SetValue(copy, Remap(f.GetValue(value), map));
				}
				return copy;
			}
			return value;
		}
	}
}
