// Stand-in for the Unity 4 player loop: object registry, lifecycle messages by name, SendMessage rules,
// coroutines, Invoke, Destroy, Instantiate, serializer defaults and the scene registry the host fills.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static readonly object NoValue = new object();
		internal static bool buildingAsset;

		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static int buildDepth;
		static int pendingLevel = -1;
		static float fixedAccumulator;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float due; public float repeat; }

		/// <summary>True once Application.Quit was called: the host ends the program.</summary>
		public static bool quitRequested;

		// ---------------- host hooks ----------------

		/// <summary>Registers what a scene of the build settings holds: the host's builder runs when it loads.</summary>
		public static void RegisterScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }

		/// <summary>Creates objects as a scene load does: Awake and OnEnable run once the whole batch exists.</summary>
		public static void Build(Action build)
		{
			buildDepth++;
			try { build(); }
			finally
			{
				if (--buildDepth == 0)
				{
					List<MonoBehaviour> batch = new List<MonoBehaviour>(pendingAwake);
					pendingAwake.Clear();
					foreach (MonoBehaviour mb in batch) if (!mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) Awaken(mb);
				}
			}
		}

		/// <summary>Builds a prefab: an asset that lives outside the scenes, only for Instantiate.</summary>
		public static GameObject Asset(Func<GameObject> make)
		{
			bool was = buildingAsset;
			buildingAsset = true;
			try { return make(); }
			finally { buildingAsset = was; }
		}

		/// <summary>The live objects of the loaded scenes, in creation order.</summary>
		public static List<GameObject> Scene() { return sceneObjects.Where(g => !g.destroyed).ToList(); }

		/// <summary>Runs one frame of 1/60 s (or of frameTime, as a slow device's frame): Start, FixedUpdate and physics, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame.</summary>
		public static void Frame(float frameTime = FrameTime)
		{
			Time.frameCount++;
			Time.realtime += frameTime;
			Time.unscaledDelta = frameTime;
			// Time.delta is the frame length times timeScale with no upper cap. Unity clips
			// deltaTime at Time.maximumDeltaTime, so a long host frame here gives a longer delta
			// and more fixed steps in one frame than Unity would.
			Time.delta = frameTime * Time.timeScale;
			Time.now += Time.delta;
			Time.sinceLevelLoad += Time.delta;

			foreach (MonoBehaviour mb in Runnable()) if (!mb.started) DoStart(mb);

			fixedAccumulator += Time.delta;
			while (Time.timeScale > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixed = true;
				try
				{
					foreach (MonoBehaviour mb in Runnable()) { if (!mb.started) DoStart(mb); if (Runs(mb)) Call(mb, "FixedUpdate"); }
					Physics.Simulate(Time.fixedDeltaTime);
					ResumeCoroutines(y => y is WaitForFixedUpdate);
				}
				finally { Time.inFixed = false; }
			}

			foreach (MonoBehaviour mb in Runnable()) { if (!mb.started) DoStart(mb); if (Runs(mb)) Call(mb, "Update"); }
			RunInvokes();
			ResumeCoroutines(y => !(y is WaitForFixedUpdate) && !(y is WaitForEndOfFrame));
			foreach (MonoBehaviour mb in Runnable()) if (mb.started) Call(mb, "LateUpdate");
			Renderer.SendVisibility();
			GuiHost.BeginFrame();
			// OnGUI is called once per frame here. Unity calls it several times a frame, for
			// layout and repaint and once per input event.
			foreach (MonoBehaviour mb in Runnable()) if (mb.started) Call(mb, "OnGUI");
			ResumeCoroutines(y => y is WaitForEndOfFrame);
			EndOfFrame();
		}

		/// <summary>Ends everything: every object, scene and queue, so the next run starts as a new process (prefs reload from the file).</summary>
		public static void Reset()
		{
			foreach (GameObject g in sceneObjects.ToList()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
			sceneObjects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); timedDestroy.Clear();
			pendingAwake.Clear(); scenes.Clear();
			pendingLevel = -1; fixedAccumulator = 0f; quitRequested = false; buildDepth = 0;
			Time.Reset();
			Input.Reset();
			Random.seed = 0;
			Network.Reset();
			PlayerPrefs.Reload();
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
		}

		// ---------------- scenes ----------------

		internal static void RequestLoad(int index)
		{
			if (!scenes.ContainsKey(index)) { Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings."); return; }
			pendingLevel = index;
		}
		internal static void RequestLoad(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes)
				if (s.Value.Key == name) { pendingLevel = s.Key; return; }
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<float, Object> d in timedDestroy.ToList())
				if (d.Key <= Time.now) { timedDestroy.Remove(d); pendingDestroy.Add(d.Value); }
			// Scheduled destruction happens only here, after LateUpdate, the visibility pass,
			// OnGUI and end-of-frame coroutines. Unity destroys after the Update loop but before
			// rendering, so an object destroyed during Update here still gets its LateUpdate,
			// visibility and OnGUI calls that frame.
			List<Object> doomed = new List<Object>(pendingDestroy);
			pendingDestroy.Clear();
			foreach (Object o in doomed) if (!o.destroyed) DestroyNow(o);
			PlayerPrefs.Flush();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				foreach (GameObject g in sceneObjects.ToList())
					if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
				Application.loadedLevel = level;
				Application.loadedLevelName = scenes[level].Key;
				Time.sinceLevelLoad = 0f;
				Build(scenes[level].Value);
				foreach (MonoBehaviour mb in Runnable()) Send1(mb, "OnLevelWasLoaded", level);
			}
		}

		// ---------------- registry and lifecycle ----------------

		internal static void Register(GameObject g) { if (!g.isAsset) sceneObjects.Add(g); }

		internal static IEnumerable<Object> Live(Type type)
		{
			foreach (GameObject g in Scene())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) { yield return g; continue; }
				foreach (Component c in g.components.ToList()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		static List<MonoBehaviour> Runnable() { return behaviours.Where(Runs).ToList(); }
		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.go.activeInHierarchy; }

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.go.isAsset) return;
			behaviours.Add(mb);
			if (!c.go.activeInHierarchy) return;
			if (buildDepth > 0) pendingAwake.Add(mb); else Awaken(mb);
		}

		static void Awaken(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake");
			if (Runs(mb)) Call(mb, "OnEnable");
		}

		static void DoStart(MonoBehaviour mb)
		{
			mb.started = true;
			Call(mb, "Start");
		}

		internal static void ActivationChanged(GameObject g, bool nowActive)
		{
			foreach (GameObject o in ActiveBelow(g))
				foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.destroyed) continue;
					if (nowActive)
					{
						if (!mb.awoken) { if (buildDepth > 0) pendingAwake.Add(mb); else Awaken(mb); }
						else if (mb.enabled) Call(mb, "OnEnable");
					}
					else
					{
						if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
						StopCoroutines(mb, c => true);
					}
				}
		}

		static IEnumerable<GameObject> ActiveBelow(GameObject g)
		{
			if (!g.isActive) yield break;
			yield return g;
			foreach (Transform c in g.transform.children.ToList())
				foreach (GameObject o in ActiveBelow(c.gameObject)) yield return o;
		}

		// ---------------- messages ----------------

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
						&& !list.Any(o => o.GetParameters().Select(p => p.ParameterType).SequenceEqual(m.GetParameters().Select(p => p.ParameterType))))
						list.Add(m);
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a parameterless message; an IEnumerator result starts as a coroutine.</summary>
		internal static bool Call(Behaviour b, string name)
		{
			foreach (MethodInfo m in Methods(b.GetType(), name))
				if (m.GetParameters().Length == 0) { Exec(b, m, null); return true; }
			return false;
		}

		static bool Send1(Behaviour b, string name, object value)
		{
			MethodInfo[] ms = Methods(b.GetType(), name);
			if (ms.Length == 0) return false;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (value == NoValue)
				{
					if (ps.Length == 0) { Exec(b, m, null); return true; }
				}
				else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
				{
					Exec(b, m, new[] { value }); return true;
				}
			}
			foreach (MethodInfo m in ms)
				if (m.GetParameters().Length == 0) { Exec(b, m, null); return true; }
			Type need = ms[0].GetParameters()[0].ParameterType;
			Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + "\n" + (value == NoValue
				? "Calling function " + name + " with no parameters but the function requires 1."
				: "Calling function " + name + " with a " + (value == null ? "null" : value.GetType().Name) + " parameter but the function requires a " + need.Name + "."));
			return true;
		}

		internal static bool Send(GameObject g, string name, object value, SendMessageOptions options)
		{
			if (g == null || !g.activeInHierarchy) return false;
			bool any = false;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed) any |= Send1(mb, name, value);
			if (!any && options == SendMessageOptions.RequireReceiver) NoReceiver(g, name);
			return any;
		}

		internal static void NoReceiver(GameObject g, string name) { Debug.LogError("SendMessage " + name + " has no receiver! (on " + g.name + ")"); }

		internal static object Invoke(MonoBehaviour mb, string name)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
				if (m.GetParameters().Length == 0) return Exec(mb, m, null, false);
			return null;
		}
		internal static object Invoke(MonoBehaviour mb, string name, object value)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
				if (m.GetParameters().Length == 1) return Exec(mb, m, new[] { value }, false);
			return null;
		}

		static object Exec(Behaviour b, MethodInfo m, object[] args, bool startRoutine = true)
		{
			try
			{
				object r = m.Invoke(b, args);
				// Any message whose method returns an IEnumerator starts as a coroutine named
				// after the method, Awake and Update included. Unity runs only some messages, such
				// as Start, as coroutines and reports an error for Update.
				if (startRoutine && r is IEnumerator && b is MonoBehaviour) { StartCoroutine((MonoBehaviour)b, (IEnumerator)r, m.Name); return null; }
				return r;
			}
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); return null; }
		}

		internal static void LogException(Exception e)
		{
			// The exception is logged as an error with only its first four stack lines. Unity logs
			// uncaught exceptions in full with its own exception log type.
			string[] stack = (e.StackTrace ?? "").Split('\n');
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", stack.Take(4)));
		}

		// ---------------- coroutines and Invoke ----------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, methodName = methodName, Root = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.waitingFor = null;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); Finish(co); return; }
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) Finish(co);
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waitingFor = y ?? co;
				co.resumeAt = y is WaitForSeconds ? Time.now + ((WaitForSeconds)y).seconds : 0f;
				co.stepFrame = Time.frameCount;
				return;
			}
		}

		static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

		static void ResumeCoroutines(Func<object, bool> kind)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { Finish(co); continue; }
				object y = co.waitingFor;
				if (!kind(y == co ? null : y)) continue;
				if (y is WaitForSeconds) { if (Time.now + 1e-5f < co.resumeAt) continue; }
				else if (y is Coroutine && y != co) { if (!((Coroutine)y).done) continue; }
				else if (co.stepFrame == Time.frameCount && !(y is WaitForEndOfFrame) && !(y is WaitForFixedUpdate)) continue;
				Step(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.ToList()) if (co.owner == (object)owner && which(co)) Finish(co);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.now + time, repeat = repeat });
		}
		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToList())
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.due > Time.now + 1e-5f) continue;
				if (i.repeat < 0f) invokes.Remove(i); else i.due += Math.Max(i.repeat, Time.delta);
				if (i.owner.enabled || true) Invoke(i.owner, i.method);
			}
		}

		// ---------------- destruction ----------------

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t <= 0f) { if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj); }
			else timedDestroy.Add(new KeyValuePair<float, Object>(Time.now + t, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				foreach (Transform c in g.transform.children.ToList()) DestroyNow(c.gameObject);
				bool active = g.activeInHierarchy;
				foreach (Component c in g.components.ToList()) DestroyComponent(c, active);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				g.transform.parentTransform = null;
				g.destroyed = true;
				sceneObjects.Remove(g);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			if (comp != null) { DestroyComponent(comp, comp.go.activeInHierarchy); comp.go.components.Remove(comp); return; }
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.awoken && mb.enabled && active) Call(mb, "OnDisable");
				if (mb.awoken) Call(mb, "OnDestroy");
				StopCoroutines(mb, x => true);
				CancelInvokes(mb, null);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		// ---------------- Instantiate ----------------

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) { Debug.LogError("The Object you want to instantiate is null."); return null; }
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (source == null)
			{
				Object copy = (Object)CloneValue(original, new Dictionary<object, object>(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject result = null;
			Build(() =>
			{
				result = CloneTree(source, null, map);
				foreach (KeyValuePair<object, object> pair in map.ToList())
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
				result.transform.parentTransform = null; // Unity 4 puts the copy at the root, even of a child
				result.name = source.name + "(Clone)";
				if (position.HasValue) result.transform.position = position.Value;
				if (rotation.HasValue) result.transform.rotation = rotation.Value;
			});
			return original is GameObject ? (Object)result : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.isActive = src.isActive;
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			if (parent != null) { dst.transform.parentTransform = parent; parent.children.Add(dst.transform); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = dst;
				map[c] = copy;
				dst.components.Add(copy);
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, dst.transform, map);
			foreach (Component copy in dst.components.ToList()) if (!(copy is Transform)) ComponentAdded(copy);
			return dst;
		}

		static IEnumerable<FieldInfo> Fields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static bool IsStub(Type t) { return t.Assembly == typeof(Engine).Assembly; }

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			bool stub = IsStub(src.GetType());
			foreach (FieldInfo f in Fields(src.GetType(), typeof(Component)))
				if (stub || Serialized(f)) f.SetValue(dst, CloneValue(f.GetValue(src), map, false));
			// A script keeps its checkbox, as in Unity: one switched off on the prefab is off in the clone.
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
		}

		static object CloneValue(object v, Dictionary<object, object> map, bool copyObject)
		{
			if (v == null) return null;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			Type t = v.GetType();
			if (v is Object && !copyObject) return v;
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate) return v;
			if (v is Array)
			{
				Array a = (Array)v;
				// A multidimensional array gets a shallow copy whose elements are shared with the
				// original. Unity does not serialize such arrays, so there the clone keeps
				// whatever its field initializer gives.
				if (a.Rank != 1) return a.Clone();
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, false), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) copy.Add(CloneValue(o, map, false));
				return copy;
			}
			if (copyObject || (t.IsDefined(typeof(SerializableAttribute), false) && !IsStub(t) && t.Namespace == null))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				map[v] = copy;
				foreach (FieldInfo f in Fields(t, null)) f.SetValue(copy, CloneValue(f.GetValue(v), map, false));
				if (copy is Object) ((Object)copy).destroyed = false;
				return copy;
			}
			return v;
		}

		// ---------------- serializer defaults ----------------

		internal static void ApplySerializerDefaults(object target) { ApplyDefaults(target, 0); }

		static void ApplyDefaults(object target, int depth)
		{
			if (depth > 6) return;
			Type stop = target is Component ? typeof(MonoBehaviour) : null;
			foreach (FieldInfo f in Fields(target.GetType(), stop))
			{
				if (!Serialized(f)) continue;
				Type ft = f.FieldType;
				object v = f.GetValue(target);
				if (v == null)
				{
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
						&& ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
						v = Activator.CreateInstance(ft);
					else continue;
					f.SetValue(target, v);
				}
				if (!(v is string) && v.GetType().IsClass && !(v is Object) && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is Array))
					ApplyDefaults(v, depth + 1);
			}
		}

		public static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				foreach (Type t in types) if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}
	}
}
