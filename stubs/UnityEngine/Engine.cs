// Stand-in for the Unity player loop: the scene, the frame loop (lifecycle, Invoke, coroutines, deferred Destroy),
// scenes built by the builders a host registers, prefabs, Instantiate, and what a host needs to drive all of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Timer { public float due; public long seq; public MonoBehaviour owner; public string method; public Action action; }

		class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public float resumeTime; public int frame; public bool done; }

		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static List<GameObject> built;
		static long timerSeq;

		/// <summary>Where printed events go (sounds, URLs, analytics); standard output when null.</summary>
		public static TextWriter Output;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		public static IList<GameObject> SceneObjects { get { return sceneObjects.AsReadOnly(); } }

		public static void Print(string line) { (Output ?? Console.Out).WriteLine(line); }

		/// <summary>Registers the builder that makes the objects of a scene, for Application.LoadLevelAdditive.</summary>
		public static void RegisterScene(string sceneName, Action build) { scenes[sceneName] = build; }

		/// <summary>Makes a hierarchy an asset: outside the scene, never found nor updated, only cloned.</summary>
		public static GameObject MarkPrefab(GameObject go)
		{
			go.isPrefab = true;
			sceneObjects.Remove(go);
			foreach (Transform child in go.transform.children) MarkPrefab(child.gameObject);
			return go;
		}

		/// <summary>Runs an action from the frame loop once that much game time has passed.</summary>
		public static void After(float seconds, Action action)
		{
			timers.Add(new Timer { due = Time.time + seconds, seq = timerSeq++, action = action });
		}

		/// <summary>Forgets the whole scene, the clock and the registered scenes.</summary>
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray()) DestroyTree(go);
			scenes.Clear();
			timers.Clear();
			routines.Clear();
			toDestroy.Clear();
			built = null;
			QuitRequested = false;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			Input.Clear();
		}

		internal static void LoadScene(string sceneName)
		{
			Action build;
			if (!scenes.TryGetValue(sceneName, out build))
			{
				Debug.LogError("Level '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			// Objects made while a scene is built wake only when the whole scene exists.
			List<GameObject> outer = built;
			built = new List<GameObject>();
			List<GameObject> made = built;
			try { build(); }
			finally { built = outer; }
			foreach (GameObject go in made)
				if (!go.isPrefab && !go.destroyed && go.activeInHierarchy) WakeObject(go);
		}

		/// <summary>One frame: Start, Update, Invoke, coroutines, LateUpdate, end of frame, Destroy.</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;

			RunStarts();
			foreach (MonoBehaviour b in LiveBehaviours())
				if (b.started && IsRunning(b)) Call(b, "Update", null, false);
			RunTimers();
			RunRoutines(false);
			foreach (MonoBehaviour b in LiveBehaviours())
				if (b.started && IsRunning(b)) Call(b, "LateUpdate", null, false);
			RunRoutines(true);
			ProcessDestroys();
			Input.EndFrame();
		}

		internal static void Enter(GameObject go)
		{
			sceneObjects.Add(go);
			if (built != null) built.Add(go);
		}

		static bool InScene(GameObject go) { return !go.isPrefab && !go.destroyed; }

		static bool IsRunning(Behaviour b) { return !b.destroyed && b.enabledValue && b.gameObject.activeInHierarchy && InScene(b.gameObject); }

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is MonoBehaviour b && b.awoken) list.Add(b);
			}
			return list;
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour b in LiveBehaviours())
				{
					if (b.started || !IsRunning(b)) continue;
					b.started = true;
					any = true;
					Call(b, "Start", null, false);
				}
			}
		}

		// Awake and OnEnable for the behaviours of one object that have not woken yet; OnEnable for the others.
		static void WakeObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed || !go.activeInHierarchy) continue;
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake", null, false);
					if (b.enabledValue && !b.destroyed && go.activeInHierarchy) Call(b, "OnEnable", null, false);
				}
				else if (b.enabledValue)
					Call(b, "OnEnable", null, false);
			}
		}

		static void WakeTree(GameObject go)
		{
			if (!go.activeSelfValue || go.destroyed) return;
			WakeObject(go);
			foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
		}

		static void DisableTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b && b.awoken && b.enabledValue && !b.destroyed) Call(b, "OnDisable", null, false);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfValue) DisableTree(child.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (!InScene(go) || (built != null && built.Contains(go))) return;
			if (nowActive) WakeTree(go);
			else DisableTree(go);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(go);
			go.components.Add(c);
			if (c is Behaviour b && InScene(go) && go.activeInHierarchy && (built == null || !built.Contains(go)))
			{
				b.awoken = true;
				Call(b, "Awake", null, false);
				if (b.enabledValue && !b.destroyed && go.activeInHierarchy) Call(b, "OnEnable", null, false);
			}
			return c;
		}

		internal static Type FindType(string className)
		{
			Type found;
			if (typeCache.TryGetValue(className, out found)) return found;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == className && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
				if (found != null) break;
			}
			if (found == null) throw new ArgumentException("AddComponent: no component class named " + className);
			typeCache[className] = found;
			return found;
		}

		#region Instantiate

		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject;
			if (original is Component comp) source = comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(source, null, map, pairs);
			foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
			copy.name = source.name + "(Clone)";
			if (built == null && copy.activeSelfValue) WakeTree(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.activeSelfValue = source.activeSelfValue;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.parent = parent;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.Attach(copy);
				copy.components.Add(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		// Fields are copied, arrays and lists copied too; references inside the original hierarchy point to the copy.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Every instance field is copied, private and non-serialized ones too. A
					// dictionary or any other value that is not a Unity object, array or List is
					// shared with the original. Unity's Instantiate differs: it copies serialized
					// fields only.
					f.SetValue(to, MapValue(f.GetValue(from), map));
				}
			}
			if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
		}

		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (value is Array array && array.Rank == 1)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(MapValue(item, map));
				return copy;
			}
			return value;
		}

		#endregion

		#region Destroy

		internal static void QueueDestroy(Object obj)
		{
			if (!obj) return;
			toDestroy.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object obj in batch)
				{
					if (!obj) continue;
					if (obj is GameObject go)
					{
						if (go.activeInHierarchy && InScene(go)) DisableTree(go);
						if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
						// No OnDestroy is called for the behaviours of a destroyed object or
						// component in this stub, unlike Unity, which calls OnDestroy on
						// behaviours that had woken.
						DestroyTree(go);
					}
					else if (obj is Component c)
					{
						if (c is Behaviour b && b.awoken && b.enabledValue && c.gameObject.activeInHierarchy) Call(b, "OnDisable", null, false);
						c.gameObject.components.Remove(c);
						c.destroyed = true;
					}
				}
			}
		}

		static void DestroyTree(GameObject go)
		{
			go.destroyed = true;
			sceneObjects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
		}

		#endregion

		#region Invoke and coroutines

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			timers.Add(new Timer { due = Time.time + delay, seq = timerSeq++, owner = owner, method = method });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
		}

		static bool OwnerAlive(MonoBehaviour owner) { return !owner.destroyed && owner.gameObject.activeInHierarchy; }

		static void RunTimers()
		{
			List<Timer> due = timers.FindAll(t => t.due <= Time.time);
			due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
			foreach (Timer t in due)
			{
				if (!timers.Remove(t)) continue;
				if ((object)t.owner == null)
				{
					try { t.action(); } catch (Exception e) { Debug.LogException(e); }
				}
				else if (OwnerAlive(t.owner))
					Call(t.owner, t.method, null, false);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			// The first step runs at once even when the owner's object is inactive; such a routine
			// is dropped only at the next RunRoutines. Unity instead refuses to start a coroutine
			// on an inactive object and logs an error.
			Step(r);
			if (!r.done) routines.Add(r);
			// The returned Coroutine is empty, and RunRoutines has no case for it, so yielding it
			// resumes the caller on the next frame. In Unity, yielding a started coroutine waits
			// until that coroutine ends.
			return new Coroutine();
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines)
				if (r.owner == (object)owner) r.done = true;
			routines.RemoveAll(r => r.done);
		}

		static void Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) { r.done = true; return; }
			}
			catch (Exception e)
			{
				r.done = true;
				Debug.LogException(e);
				return;
			}
			r.wait = r.body.Current;
			r.frame = Time.frameCount;
			if (r.wait is WaitForSeconds w) r.resumeTime = Time.time + w.seconds;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.done) continue;
				if (!OwnerAlive(r.owner)) { r.done = true; continue; }
				if ((r.wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (!endOfFrame)
				{
					if (r.frame >= Time.frameCount) continue;
					if (r.wait is WaitForSeconds && Time.time < r.resumeTime) continue;
					if (r.wait is AsyncOperation op && !op.isDone) continue;
					if (r.wait is WWW www && !www.isDone) continue;
				}
				Step(r);
			}
			routines.RemoveAll(r => r.done);
		}

		#endregion

		#region Calls by name

		// Finds the methods of that name on the most derived type that declares one, private ones too.
		static MethodInfo[] FindMethods(Type type, string methodName)
		{
			string key = type.FullName + ":" + methodName;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a method by name; with passValue a one-parameter form takes the value. False when there is none.</summary>
		internal static bool Call(Component target, string methodName, object value, bool passValue)
		{
			MethodInfo[] methods = FindMethods(target.GetType(), methodName);
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) none = m;
				else if (passValue && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			MethodInfo chosen = (one != null && (value != null || none == null)) ? one : none;
			if (chosen == null) return false;
			object[] args = null;
			if (chosen.GetParameters().Length == 1)
			{
				Type pt = chosen.GetParameters()[0].ParameterType;
				args = new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try { chosen.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return true;
		}

		internal static object Invoke(Component target, string methodName)
		{
			foreach (MethodInfo m in FindMethods(target.GetType(), methodName))
			{
				if (m.GetParameters().Length != 0) continue;
				try { return m.Invoke(target, null); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			}
			return null;
		}

		#endregion
	}
}
