// Plain stand-in of the Unity engine: StandIn, the host's door (not Unity's surface): scene registry, frame step, messages, coroutines, Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class StandIn
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<Component> wakeQueue = new List<Component>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building;
		static int pendingLevel = -1;
		static bool pendingAdditive;
		static AsyncOperation pendingOperation;
		internal static int loadedLevel = -1;
		internal static string loadedLevelName = "";
		internal static bool quitRequested, quitCancelled;
		internal static int inFlight;

		/// <summary>Every line Debug wrote, in order.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>True once Application.Quit went through.</summary>
		public static bool HasQuit { get; private set; }
		public static IList<string> SceneNames { get { return scenes.Select(s => s.Key).ToList(); } }

		/// <summary>Waits until no WWW or Ping is in flight: Mono can abort when it ends with one running.</summary>
		public static void AwaitRequests() { while (inFlight > 0) System.Threading.Thread.Sleep(5); }

		public static void RegisterScene(string name, Action builder) { scenes.Add(new KeyValuePair<string, Action>(name, builder)); }

		/// <summary>Destroys every object and forgets time, routines and scenes: a fresh engine.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); pendingDestroy.Clear(); routines.Clear(); scenes.Clear(); wakeQueue.Clear(); Log.Clear();
			building = 0; pendingLevel = -1; loadedLevel = -1; loadedLevelName = "";
			quitRequested = quitCancelled = false; HasQuit = false;
			Time.Reset();
			ResetInput();
			AudioListener.pause = false;
			Screen.full = null;
		}

		/// <summary>Loads a scene by name or index at once, as the player's start does.</summary>
		public static void LoadScene(object nameOrIndex) { Load(nameOrIndex, false); Flush(); }

		/// <summary>The active object of that name, else any live one.</summary>
		public static GameObject Find(string name)
		{
			// Unlike Unity's GameObject.Find, which finds only active objects, this falls back to
			// an inactive one of that name that is not a prefab.
			return objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? objects.FirstOrDefault(o => o.name == name && !o.asset);
		}

		/// <summary>A prefab: an asset GameObject that gets no messages and whose copies are active.</summary>
		public static GameObject Prefab(string name) { var go = new GameObject(name); go.asset = true; return go; }

		internal static AsyncOperation Load(object nameOrIndex, bool additive)
		{
			int index = nameOrIndex is int ? (int)nameOrIndex : scenes.FindIndex(s => s.Key == (string)nameOrIndex);
			var op = new AsyncOperation();
			if (index < 0 || index >= scenes.Count)
			{
				Debug.LogError("Level '" + nameOrIndex + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return op;
			}
			pendingLevel = index; pendingAdditive = additive; pendingOperation = op;
			return op;
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt)
		{
			if (inFlight > 0) System.Threading.Thread.Sleep((int)(dt * 1000));
			Time.Advance(dt);
			Input.NewFrame();
			// Step sends Start, Update, LateUpdate and OnGUI but never FixedUpdate, which Unity's
			// player loop also sends.
			foreach (MonoBehaviour mb in Live()) if (!mb.started && mb.IsLive) { mb.started = true; Send(mb, "Start"); }
			foreach (MonoBehaviour mb in Live()) if (mb.started && mb.IsLive) Send(mb, "Update");
			foreach (Coroutine co in routines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { routines.Remove(co); continue; }
				if (co.resumeFrame > Time.frameCount || (co.waiting != null && !co.waiting())) continue;
				Advance(co);
				if (co.done) routines.Remove(co);
			}
			foreach (MonoBehaviour mb in Live()) if (mb.started && mb.IsLive) Send(mb, "LateUpdate");
			GUI.RunFrame(() => { foreach (MonoBehaviour mb in Live()) if (mb.IsLive) Send(mb, "OnGUI"); });
			Flush();
		}

		static List<MonoBehaviour> Live()
		{
			var live = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.components.Exists(c => c is MonoBehaviour) && go.activeInHierarchy) foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour && ((MonoBehaviour)c).IsLive) live.Add((MonoBehaviour)c);
			return live;
		}

		static void Flush()
		{
			foreach (Object o in pendingDestroy.ToArray())
				if (o.destroyAt <= Time.time) { pendingDestroy.Remove(o); DestroyNow(o); }
			if (pendingLevel >= 0)
			{
				int index = pendingLevel; pendingLevel = -1;
				if (!pendingAdditive)
					foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
				loadedLevel = index; loadedLevelName = scenes[index].Key;
				building++;
				try { scenes[index].Value(); }
				finally { building--; }
				WakeQueued();
				pendingOperation.done = true;
			}
			if (quitRequested)
			{
				quitRequested = quitCancelled = false;
				foreach (GameObject go in objects.ToArray()) foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour && c.awoken) Send(c, "OnApplicationQuit");
				if (!quitCancelled) { Screen.KeepFullScreen(); PlayerPrefs.Save(); HasQuit = true; }
			}
		}

		static void WakeQueued()
		{
			var queued = wakeQueue.ToArray();
			wakeQueue.Clear();
			foreach (Component c in queued) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
		}

		internal static void Wake(Component c)
		{
			if (c.awoken) return;
			if (building > 0) { if (!wakeQueue.Contains(c)) wakeQueue.Add(c); return; }
			c.awoken = true;
			c.EngineAwake();
			Send(c, "Awake");
			if (c is Behaviour && ((Behaviour)c).IsLive) Send(c, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (!c.awoken) Wake(c);
				else if (c is Behaviour && ((Behaviour)c).enabledFlag) Send(c, "OnEnable");
			foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelfFlag) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c.awoken && c is Behaviour && ((Behaviour)c).enabledFlag) Send(c, "OnDisable");
			routines.RemoveAll(r => r.owner.gameObject == go);
			foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelfFlag) Deactivate(child.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				Transform tr = go.transform;
				foreach (Transform child in tr.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.Skip(1).Reverse().ToArray()) DestroyNow(c);
				if (tr.parent != null) tr.parent.children.Remove(tr);
				objects.Remove(go);
				go.destroyed = tr.destroyed = true;
				return;
			}
			var comp = obj as Component;
			if (comp != null)
			{
				if (comp.awoken && comp is Behaviour && ((Behaviour)comp).IsLive) Send(comp, "OnDisable");
				if (comp.awoken) Send(comp, "OnDestroy");
				routines.RemoveAll(r => r.owner == comp);
				comp.gameObject.components.Remove(comp);
			}
			obj.destroyed = true;
		}

		/// <summary>Sends a message as Unity does: to the method of that name, with or without its parameter.</summary>
		public static void Send(Component c, string message, object arg = null)
		{
			var key = (c.GetType(), message);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = c.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == message && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
				methods[key] = m;
			}
			if (m == null) return;
			var ps = m.GetParameters();
			try
			{
				object result = m.Invoke(c, ps.Length == 0 ? null : new[] { ps[0].ParameterType.IsInstanceOfType(arg) ? arg : null });
				if (result is IEnumerator && c is MonoBehaviour) StartRoutine((MonoBehaviour)c, (IEnumerator)result, null);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine(owner, routine, methodName);
			Advance(co);
			if (!co.done) routines.Add(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			try { if (!co.routine.MoveNext()) { co.done = true; return; } }
			catch (Exception e) { co.done = true; LogException(e); return; }
			object y = co.routine.Current;
			co.resumeFrame = Time.frameCount + 1;
			co.waiting = null;
			// A yielded value of any other type, null included, only waits for the next frame
			// through resumeFrame. In Unity, WaitForEndOfFrame resumes at the end of the same
			// frame and WaitForFixedUpdate after the next physics step; here either would just
			// wait one frame.
			if (y is WaitForSeconds) { float until = Time.time + ((WaitForSeconds)y).seconds; co.waiting = () => Time.time >= until; }
			else if (y is Coroutine) { var nested = (Coroutine)y; co.waiting = () => nested.done; }
			else if (y is AsyncOperation) { var op = (AsyncOperation)y; co.waiting = () => op.isDone; }
			else if (y is WWW) { var www = (WWW)y; co.waiting = () => www.isDone; }
			else if (y is IEnumerator) { var nested = StartRoutine(co.owner, (IEnumerator)y, null); co.waiting = () => nested.done; }
		}

		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			var comp = original as Component;
			var source = comp != null ? comp.gameObject : original as GameObject;
			if (source == null) return CopyAsset(original);
			var map = new Dictionary<object, object>();
			building++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToArray()) if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
				if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			}
			finally { building--; }
			// Inside a running scene builder, building stays above zero, so the copy's Awake and
			// OnEnable wait until that scene is built, whereas Unity's Instantiate runs Awake
			// before it returns.
			if (building == 0) WakeQueued();
			return comp != null ? (Object)map[comp] : copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			go.layer = source.layer; go.tag = source.tag; go.activeSelfFlag = source.activeSelfFlag;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType());
				cc.owner = go;
				go.components.Add(cc);
				map[c] = cc;
			}
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.SetParentRaw(go.transform);
			}
			foreach (Component c in go.components) Wake(c);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Transform) return;
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "started" && t == typeof(MonoBehaviour)) continue;
					if (!engine && ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) || f.IsNotSerialized)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
			var array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// Any other value is kept as it is, so a List, an array of non-Object elements or a
			// plain class instance is shared by original and copy, whereas Unity's Instantiate
			// gives the copy its own instances of serialized lists, arrays and classes.
			return value;
		}

		static Object CopyAsset(Object original)
		{
			var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}
