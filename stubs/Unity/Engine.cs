/*
 * Stand-in for the Unity player loop, the part of the engine that a host program drives here.
 * It keeps the scene's objects, runs the life cycle the way Unity does (Awake and OnEnable when an
 * active object is made or activated, Start before the first Update, FixedUpdate and Update each
 * frame, coroutines, delayed Destroy, scene loads at the end of a frame) and passes taps to
 * OnMouseDown/Drag/Up/UpAsButton. One call of Frame advances one frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static List<GameObject> objects = new List<GameObject>();
		private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		private static List<Action> posted = new List<Action>();
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static GameObject pressed;
		internal static bool loading;
		internal static bool buildingAssets;
		internal static string sceneToLoad;

		/// <summary>Exceptions thrown by the game's scripts; like Unity, the loop logs them and goes on.</summary>
		public static List<Exception> exceptions = new List<Exception>();

		/// <summary>The scene builders the host registers, by scene name.</summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>Makes prefabs: objects built inside are assets, outside the scene and its life cycle.</summary>
		public static T Asset<T>(Func<T> build)
		{
			buildingAssets = true;
			try { return build(); } finally { buildingAssets = false; }
		}

		/// <summary>Forgets every object, scene builder, resource and pending work (for a fresh start).</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToList()) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			toDestroy.Clear();
			lock (posted) posted.Clear();
			awaited = 0;
			scenes.Clear();
			exceptions.Clear();
			Resources.registry.Clear();
			Input.Release();
			pressed = null;
			sceneToLoad = null;
			Time.time = 0f;
			Time.timeScale = 1f;
			Application.quitRequested = false;
		}

		internal static void Register(GameObject go)
		{
			if (!go.isAsset) objects.Add(go);
		}

		internal static void Register(MonoBehaviour behaviour)
		{
			if (!behaviour.gameObject.isAsset) behaviours.Add(behaviour);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(go => go.activeInHierarchy).ToList();
		}

		private static int awaited;

		/// <summary>Work outside the loop (an HTTP request) starts; its answer comes back through Answer.</summary>
		public static void Await() { System.Threading.Interlocked.Increment(ref awaited); }

		/// <summary>Runs the answer's action at the start of the next frame, on the loop's own thread.</summary>
		public static void Answer(Action action)
		{
			lock (posted) posted.Add(action);
			System.Threading.Interlocked.Decrement(ref awaited);
		}

		public static bool Waiting { get { lock (posted) return awaited > 0 || posted.Count > 0; } }

		internal static object Call(Object target, string methodName, object value = null)
		{
			var key = target.GetType().FullName + "." + methodName;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (var type = target.GetType(); type != null && method == null; type = type.BaseType)
				{
					method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == methodName && m.GetParameters().Length <= 1)
						.OrderByDescending(m => m.GetParameters().Length)
						.FirstOrDefault();
				}
				methods[key] = method;
			}
			if (method == null) return null;
			var parameters = method.GetParameters();
			object[] args = parameters.Length == 0 ? null : new[] { value };
			object result = null;
			Guard(() => result = method.Invoke(target, args));
			return result;
		}

		private static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				var inner = e is TargetInvocationException ? e.InnerException : e;
				exceptions.Add(inner);
				Debug.LogError(inner.ToString());
			}
		}

		internal static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) Call(behaviour, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			if (go.isAsset || loading) return;
			foreach (var t in go.transform.Tree().Where(t => t.gameObject.activeInHierarchy).ToList())
			{
				foreach (var behaviour in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					Wake(behaviour);
				}
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var behaviour in go.GetComponentsInChildren<MonoBehaviour>())
			{
				behaviour.coroutines.Clear();
			}
		}

		private static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>Advances one frame.</summary>
		public static void Frame()
		{
			Time.time += Time.deltaTime;
			List<Action> actions;
			lock (posted)
			{
				actions = posted.ToList();
				posted.Clear();
			}
			foreach (var action in actions) Guard(action);
			List<MonoBehaviour> starting;
			while ((starting = behaviours.Where(b => !b.started && b.awoken && Runs(b)).ToList()).Count > 0)
			{
				foreach (var behaviour in starting.Where(Runs))
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			var running = behaviours.Where(b => b.started).ToList();
			if (Time.timeScale > 0f)
			{
				foreach (var behaviour in running.Where(Runs)) Call(behaviour, "FixedUpdate");
			}
			if (pressed != null && pressed.activeInHierarchy) pressed.SendMessage("OnMouseDrag");
			foreach (var behaviour in running.Where(Runs)) Call(behaviour, "Update");
			foreach (var behaviour in behaviours.ToList().Where(b => !b.destroyed && b.gameObject.activeInHierarchy))
			{
				foreach (var coroutine in behaviour.coroutines.ToList().Where(c => c.Ready))
				{
					Guard(coroutine.Step);
				}
			}
			foreach (var pending in toDestroy.Where(p => p.Value <= Time.time).ToList())
			{
				toDestroy.Remove(pending);
				DestroyNow(pending.Key);
			}
			Input.EndFrame();
			if (sceneToLoad != null) LoadPendingScene();
		}

		/// <summary>Runs frames for the given number of seconds of game time.</summary>
		public static void Wait(float seconds)
		{
			for (float t = 0f; t < seconds; t += Time.unscaledDeltaTime) Frame();
		}

		/// <summary>A finger goes down on an object (OnMouseDown); it is dragged each frame until Release.</summary>
		public static void Press(GameObject go)
		{
			pressed = go;
			go.SendMessage("OnMouseDown");
		}

		public static void Release()
		{
			if (pressed == null) return;
			var go = pressed;
			pressed = null;
			go.SendMessage("OnMouseUp");
			go.SendMessage("OnMouseUpAsButton");
		}

		/// <summary>Pauses or quits the application: OnApplicationPause / OnApplicationQuit on every script.</summary>
		public static void Broadcast(string message, object value = null)
		{
			foreach (var behaviour in behaviours.Where(Runs).ToList()) Call(behaviour, message, value);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (!ReferenceEquals(obj, null)) toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var t in go.transform.Tree().ToList())
				{
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
					foreach (var component in t.gameObject.components)
					{
						component.destroyed = true;
						if (component is MonoBehaviour b) behaviours.Remove(b);
					}
				}
				go.transform.Detach();
			}
			else if (obj is Component component)
			{
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				if (component is MonoBehaviour b) behaviours.Remove(b);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		internal static void LoadScene(string name)
		{
			sceneToLoad = name;
		}

		/// <summary>Loads the scene asked for: all but the objects kept on load go, then its builder runs.</summary>
		public static void LoadPendingScene()
		{
			string name = sceneToLoad;
			sceneToLoad = null;
			foreach (var go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList()) DestroyNow(go);
			toDestroy.RemoveAll(p => p.Key.destroyed);
			Build(scenes[name]);
		}

		/// <summary>Builds objects the way a scene is loaded: fields are set first, then Awake and OnEnable run.</summary>
		public static void Build(Action build)
		{
			int first = objects.Count;
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			foreach (var go in objects.Skip(first).Where(o => o.transform.parent == null).ToList()) Activate(go);
		}

		internal static Object Clone(Object original, Vector3? position)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			foreach (var pair in map.Where(p => p.Key is Component).ToList())
			{
				foreach (var field in Fields(pair.Value.GetType()))
				{
					field.SetValue(pair.Value, Remap(field.GetValue(pair.Value), map));
				}
			}
			foreach (var t in copy.transform.Tree())
			{
				Register(t.gameObject);
				foreach (var behaviour in t.gameObject.components.OfType<MonoBehaviour>()) Register(behaviour);
			}
			if (copy.activeInHierarchy) Activate(copy);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source);
			map[source] = copy;
			foreach (var component in source.components)
			{
				var clone = (Component)component.ShallowCopy();
				clone.gameObject = copy;
				if (clone is MonoBehaviour b)
				{
					b.awoken = b.started = false;
					b.coroutines = new List<Coroutine>();
				}
				copy.components.Add(clone);
				map[component] = clone;
			}
			copy.transform.Detach();
			copy.transform.SetChildren(new List<Transform>());
			foreach (Transform child in source.transform)
			{
				CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		private static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (; type != typeof(Component) && type != null; type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.Name != "children" && !field.IsInitOnly) yield return field;
				}
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object o) return map.TryGetValue(o, out mapped) ? mapped : value;
			if (value is Events.UnityEvent e) return e.Copy(map);
			if (value is Array array && !array.GetType().GetElementType().IsValueType)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		internal static Delegate Retarget(Delegate action, Dictionary<Object, Object> map)
		{
			Object target;
			if (action.Target is Object o && map.TryGetValue(o, out target)) return Delegate.CreateDelegate(action.GetType(), target, action.Method);
			return action;
		}
	}
}
