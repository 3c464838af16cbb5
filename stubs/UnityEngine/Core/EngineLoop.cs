// Stand-in for the engine's player loop: keeps the scene's objects and runs the frames (nothing is rendered).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The scene's objects and the frame loop: Start, FixedUpdate, Update, coroutines and Invokes, LateUpdate,
	/// OnGUI, end-of-frame coroutines, then the destructions and level loads asked for during the frame.
	/// </summary>
	internal static class EngineLoop
	{
		internal enum Phase
		{
			Update,
			EndOfFrame
		}

		private sealed class InvokeEntry
		{
			internal MonoBehaviour target;
			internal string methodName;
			internal double at;
			internal float repeatRate;
		}

		private sealed class PendingDestroy
		{
			internal Object target;
			internal double at;
		}

		private static readonly List<GameObject> gameObjects = new List<GameObject>();
		private static readonly List<Behaviour> behaviours = new List<Behaviour>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		private static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
		private static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		private static int suspended;
		private static List<Action> heldWake;

		/// <summary>Set by the start: builds the named level's objects when a level is loaded.</summary>
		internal static Action<string> SceneBuilder;

		/// <summary>GameObjects the start registers as prefabs, by their Resources path: Resources.Load gives them.</summary>
		internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// A new GameObject kept as a prefab asset under the Resources path: it is outside the scene (its behaviours get no
		/// messages and it is found by no Find) until Instantiate copies it. The start adds its components and children.
		/// </summary>
		internal static GameObject CreatePrefab(string resourcesPath, string name)
		{
			GameObject go = new GameObject(name);
			go.isPrefabAsset = true;
			Prefabs[resourcesPath] = go;
			return go;
		}

		private static string pendingLevel;
		private static bool pendingAdditive;

		internal static void RegisterGameObject(GameObject go)
		{
			gameObjects.Add(go);
		}

		internal static List<GameObject> AllGameObjects()
		{
			List<GameObject> live = new List<GameObject>();
			foreach (GameObject go in gameObjects)
			{
				if (!go.destroyed && !go.IsAsset)
				{
					live.Add(go);
				}
			}
			return live;
		}

		internal static List<GameObject> RootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in gameObjects)
			{
				if (!go.destroyed && go.transform.parentTransform == null && !go.IsAsset)
				{
					roots.Add(go);
				}
			}
			return roots;
		}

		/// <summary>
		/// Loaded objects of the type: GameObjects and components on active objects (with includeInactive, on every
		/// object, prefab assets too).
		/// </summary>
		internal static List<Object> FindObjects(Type type, bool includeInactive)
		{
			List<Object> found = new List<Object>();
			if (type == null)
			{
				return found;
			}
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (go.destroyed || (!includeInactive && !go.activeInHierarchy))
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c) && !c.destroyed)
					{
						found.Add(c);
					}
				}
			}
			return found;
		}

		/// <summary>A type by its name (or full name) in the loaded assemblies: the project's, the engine's, the plug-ins'.</summary>
		internal static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			Type found;
			if (typesByName.TryGetValue(name, out found))
			{
				return found;
			}
			foreach (string assemblyName in new string[] { "Assembly-CSharp", "Plugins", "UnityScript" })
			{
				try
				{
					Assembly.Load(assemblyName);
				}
				catch (Exception)
				{
				}
			}
			List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			assemblies.Sort((a, b) => Rank(a).CompareTo(Rank(b)));
			foreach (Assembly a in assemblies)
			{
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && (t.FullName == name || t.Name == name))
					{
						found = t;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			typesByName[name] = found;
			return found;
		}

		private static int Rank(Assembly a)
		{
			string n = a.GetName().Name;
			if (n == "Assembly-CSharp")
			{
				return 0;
			}
			if (n == "UnityEngine")
			{
				return 1;
			}
			if (n == "Plugins" || n == "UnityScript")
			{
				return 2;
			}
			return 3;
		}

		/// <summary>While suspended (an Instantiate building its copy), added components wait for Awake.</summary>
		internal static void Suspend()
		{
			suspended++;
		}

		internal static void Resume()
		{
			suspended--;
		}

		/// <summary>
		/// Holds back Awake until Wake (the start's first scene, until its first frame or input): the objects made meanwhile
		/// wait, as a scene file's objects do while it loads.
		/// </summary>
		internal static void HoldWake()
		{
			Suspend();
			heldWake = new List<Action>();
		}

		/// <summary>Runs the action once the held scene has woken; at once when none is held.</summary>
		internal static void WhenAwake(Action action)
		{
			if (heldWake != null)
			{
				heldWake.Add(action);
			}
			else
			{
				action();
			}
		}

		/// <summary>Wakes the held scene as a scene load does: every root object's tree in scene order, then the actions that waited for it.</summary>
		internal static void Wake()
		{
			if (heldWake == null)
			{
				return;
			}
			List<Action> actions = heldWake;
			heldWake = null;
			Resume();
			foreach (GameObject root in RootGameObjects())
			{
				RefreshTree(root.transform);
			}
			foreach (Action action in actions)
			{
				action();
			}
		}

		internal static void ComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null)
			{
				return;
			}
			behaviours.Add(b);
			if (suspended == 0)
			{
				Refresh(b);
			}
		}

		/// <summary>Brings the behaviour's state up to date: Awake once its object is active, then OnEnable or OnDisable.</summary>
		internal static void Refresh(Behaviour b)
		{
			if (b.destroyed || b.owner == null || b.owner.destroyed)
			{
				return;
			}
			bool active = b.owner.activeInHierarchy;
			if (active && !b.awoken)
			{
				b.awoken = true;
				Messages.Call(b, "Awake");
				if (b.destroyed)
				{
					return;
				}
				active = b.owner.activeInHierarchy;
			}
			bool shouldBeEnabled = active && b.enabledState;
			if (shouldBeEnabled && !b.onEnableCalled)
			{
				b.onEnableCalled = true;
				Messages.Call(b, "OnEnable");
			}
			else if (!shouldBeEnabled && b.onEnableCalled)
			{
				b.onEnableCalled = false;
				Messages.Call(b, "OnDisable");
			}
			if (!active)
			{
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null)
				{
					StopCoroutines(mb, c => true);
				}
			}
		}

		/// <summary>Refreshes every behaviour under the transform (after an activation change or a move).</summary>
		internal static void RefreshTree(Transform t)
		{
			if (suspended > 0)
			{
				return;
			}
			List<Behaviour> all = new List<Behaviour>();
			CollectBehaviours(t, all);
			foreach (Behaviour b in all)
			{
				Refresh(b);
			}
		}

		private static void CollectBehaviours(Transform t, List<Behaviour> into)
		{
			foreach (Component c in t.gameObject.components)
			{
				if (c is Behaviour)
				{
					into.Add((Behaviour)c);
				}
			}
			foreach (Transform child in t.children)
			{
				CollectBehaviours(child, into);
			}
		}

		internal static void StartCoroutine(Coroutine c)
		{
			c.Step();
			if (!c.finished)
			{
				coroutines.Add(c);
			}
		}

		/// <summary>A coroutine that yielded the finished one resumes at once, as in Unity.</summary>
		internal static void ResumeWaiters(Coroutine finished)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.finished && c.waitingOn == (object)finished)
				{
					c.Step();
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines)
			{
				if (c.owner == owner && which(c))
				{
					c.finished = true;
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour target, string methodName, float time, float repeatRate)
		{
			invokes.Add(new InvokeEntry { target = target, methodName = methodName, at = Time.timeDouble + time, repeatRate = repeatRate });
		}

		internal static void CancelInvokes(MonoBehaviour target, string methodName)
		{
			invokes.RemoveAll(e => e.target == (object)target && (methodName == null || e.methodName == methodName));
		}

		internal static bool IsInvoking(MonoBehaviour target, string methodName)
		{
			return invokes.Exists(e => e.target == (object)target && (methodName == null || e.methodName == methodName));
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			pendingDestroys.Add(new PendingDestroy { target = target, at = Time.timeDouble + delay });
		}

		/// <summary>Asks for the level at the end of the frame; one not among the build's levels (Application.levels) is refused with an error, as in Unity.</summary>
		internal static void LoadLevel(string name, bool additive)
		{
			if (!Application.levels.Contains(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = name;
			pendingAdditive = additive;
		}

		/// <summary>Runs one frame (waking a held scene first): input, mouse messages, Start, FixedUpdate, Update, LateUpdate, OnGUI, end of frame.</summary>
		internal static void RunFrame()
		{
			Wake();
			Time.Advance();
			Input.BeginFrame();
			MouseEvents.Run();
			RunStarts();
			CallAll("FixedUpdate");
			RunStarts();
			CallAll("Update");
			RunCoroutines(Phase.Update);
			RunInvokes();
			CallAll("LateUpdate");
			GUIUtility.RunOnGUI(DrawAll);
			RunCoroutines(Phase.EndOfFrame);
			RunDestroys();
			RunLevelLoad();
		}

		private static void DrawAll()
		{
			CallAll("OnGUI");
		}

		private static void RunStarts()
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (b.started || b.destroyed || !b.isActiveAndEnabled || !b.awoken)
				{
					continue;
				}
				b.started = true;
				object result = Messages.Call(b, "Start");
				IEnumerator routine = result as IEnumerator;
				if (routine != null && b is MonoBehaviour && !b.destroyed)
				{
					((MonoBehaviour)b).StartCoroutine(routine);
				}
			}
		}

		private static void CallAll(string message)
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (b.started && !b.destroyed && b.onEnableCalled && b.isActiveAndEnabled)
				{
					Messages.Call(b, message);
				}
			}
		}

		private static void RunCoroutines(Phase phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.finished)
				{
					continue;
				}
				if (!Object.IsAlive(c.owner) || c.owner.owner == null || !c.owner.owner.activeInHierarchy)
				{
					c.finished = true;
					continue;
				}
				if (c.Ready(phase))
				{
					c.Step();
				}
			}
			coroutines.RemoveAll(c => c.finished);
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e) || Time.timeDouble + 1e-6 < e.at)
				{
					continue;
				}
				if (!Object.IsAlive(e.target))
				{
					invokes.Remove(e);
					continue;
				}
				if (e.repeatRate > 0f)
				{
					e.at += e.repeatRate;
				}
				else
				{
					invokes.Remove(e);
				}
				MethodInfo m = Messages.FindMethod(e.target.GetType(), e.methodName, 0);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.methodName + " couldn't be called.");
					continue;
				}
				Messages.Invoke(m, e.target, null);
			}
		}

		private static void RunDestroys()
		{
			foreach (PendingDestroy p in pendingDestroys.ToArray())
			{
				if (p.at <= Time.timeDouble + 1e-6)
				{
					pendingDestroys.Remove(p);
					DestroyNow(p.target);
				}
			}
		}

		private static void RunLevelLoad()
		{
			if (pendingLevel == null)
			{
				return;
			}
			string level = pendingLevel;
			bool additive = pendingAdditive;
			pendingLevel = null;
			if (!additive)
			{
				foreach (GameObject go in RootGameObjects())
				{
					if (!go.dontDestroyOnLoad)
					{
						DestroyNow(go);
					}
				}
				Time.LevelLoaded();
			}
			Application.SetLoadedLevel(level);
			if (SceneBuilder != null)
			{
				SceneBuilder(level);
			}
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b is MonoBehaviour && b.owner.activeInHierarchy)
				{
					MethodInfo m = Messages.FindMethod(b.GetType(), "OnLevelWasLoaded", 1);
					if (m != null)
					{
						Messages.Invoke(m, b, m.GetParameters().Length == 1 ? new object[] { Application.loadedLevel } : null);
					}
				}
			}
		}

		/// <summary>Destroys at once: OnDisable and OnDestroy on its behaviours (a GameObject's whole tree), then it is gone.</summary>
		internal static void DestroyNow(Object target)
		{
			if (!Object.IsAlive(target))
			{
				return;
			}
			GameObject go = target as GameObject;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go.transform, tree);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray())
					{
						DestroyComponent(c);
					}
				}
				Transform parent = go.transform.parentTransform;
				if (parent != null)
				{
					parent.children.Remove(go.transform);
				}
				foreach (GameObject g in tree)
				{
					g.transform.destroyed = true;
					g.destroyed = true;
					gameObjects.Remove(g);
				}
				return;
			}
			Component component = target as Component;
			if (component != null)
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				DestroyComponent(component);
				component.owner.components.Remove(component);
				return;
			}
			target.destroyed = true;
		}

		private static void CollectTree(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t.children)
			{
				CollectTree(child, into);
			}
		}

		private static void DestroyComponent(Component c)
		{
			if (c.destroyed || c is Transform)
			{
				return;
			}
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				if (b.onEnableCalled)
				{
					b.onEnableCalled = false;
					Messages.Call(b, "OnDisable");
				}
				if (b.awoken)
				{
					Messages.Call(b, "OnDestroy");
				}
				behaviours.Remove(b);
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null)
				{
					StopCoroutines(mb, x => true);
					CancelInvokes(mb, null);
				}
			}
			c.destroyed = true;
		}

		/// <summary>Empties the scene and resets the clock (for tests that each start from nothing).</summary>
		internal static void Reset()
		{
			foreach (GameObject go in RootGameObjects())
			{
				DestroyNow(go);
			}
			gameObjects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			Prefabs.Clear();
			Resources.Registered.Clear();
			pendingLevel = null;
			heldWake = null;
			suspended = 0;
			Time.Reset();
		}
	}
}
