// Stand-in for the Unity player loop (not Unity's code): object registry, messages, coroutines, frames, levels, cloning, scene defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();   // creation order
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> s_Doomed = new List<KeyValuePair<Object, double>>();
		static readonly List<Action> s_Loads = new List<Action>();
		internal static readonly Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
		static readonly List<Component> s_Held = new List<Component>();      // Awake/OnEnable deferred
		static readonly Dictionary<Component, int> s_Depth = new Dictionary<Component, int>();   // placeholder nesting
		static int s_Hold;
		internal static bool s_InFrame, s_Quit, s_Paused;
		const int MaxPlaceholderDepth = 3, MaxNesting = 7;

		// ---- messages, found by reflection whatever their access -------------------------------------

		internal sealed class Message { public MethodInfo Method; public int Arity; public object Default; }
		static readonly Dictionary<(Type, string), Message> s_Messages = new Dictionary<(Type, string), Message>();

		static bool IsCore(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		internal static Message FindMessage(Type type, string name)
		{
			if (s_Messages.TryGetValue((type, name), out Message m)) return m;
			for (Type t = type; t != null && !IsCore(t) && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = mi.GetParameters();
					if (ps.Length > 1 || (m != null && ps.Length <= m.Arity)) continue;
					m = new Message { Method = mi, Arity = ps.Length, Default = ps.Length == 1 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
				}
			return s_Messages[(type, name)] = m;
		}

		// An exception thrown by a game message is logged and the loop goes on, as in Unity.
		internal static object Call(object target, Message m, object arg)
		{
			try { return m.Method.Invoke(target, m.Arity == 0 ? null : new[] { arg ?? m.Default }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + m.Method.Name + " of class " + target.GetType().Name + ": " + e.Message); }
			return null;
		}

		internal static bool SendMessageTo(object target, string name, object arg)
		{
			Message m = FindMessage(target.GetType(), name);
			if (m == null) return false;
			Call(target, m, arg);
			return true;
		}

		internal static void Send(GameObject go, string name, object arg, SendMessageOptions options)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed && SendMessageTo(c, name, arg)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static void Broadcast(string name)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Live && mb.m_Started && !mb.m_Destroyed)
				{
					Message m = FindMessage(mb.GetType(), name);
					if (m != null) Call(mb, m, null);
				}
		}

		// ---- life cycle --------------------------------------------------------------------------------

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
			if (s_Hold > 0) { c.m_Held = true; s_Held.Add(c); }
			else Sync(c);
		}

		// Brings a script's messages in line with its state: Awake once its object is active in the
		// hierarchy, then OnEnable/OnDisable as it becomes (in)active or (dis)abled.
		internal static void Sync(Component c)
		{
			var mb = c as MonoBehaviour;
			if ((object)mb == null || mb.m_Held || mb.m_Destroyed || (object)mb.m_GameObject == null) return;
			bool on = mb.m_GameObject.activeInHierarchy;
			if (on && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				SendMessageTo(mb, "Awake", null);
				if (mb.m_Destroyed) return;
				on = mb.m_GameObject.activeInHierarchy;
			}
			bool live = on && mb.m_Enabled;
			if (live && !mb.m_Live) { mb.m_Live = true; SendMessageTo(mb, "OnEnable", null); }
			else if (!live && mb.m_Live) { mb.m_Live = false; SendMessageTo(mb, "OnDisable", null); }
			if (!on) StopCoroutines(mb, null);
		}

		internal static void RefreshTree(GameObject go)
		{
			var all = new List<Component>();
			CollectComponents(go, all);
			foreach (Component c in all) Sync(c);
		}

		static void CollectComponents(GameObject go, List<Component> all)
		{
			all.AddRange(go.m_Components);
			foreach (Transform t in go.transform.m_Children) CollectComponents(t.m_GameObject, all);
		}

		static void CollectObjects(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform t in go.transform.m_Children) CollectObjects(t.m_GameObject, all);
		}

		// Awake/OnEnable wait while a scene builder or a clone runs; then the held components (from
		// index start) get their scene defaults if asked, and wake in creation order.
		static void Release(int start, bool defaults)
		{
			if (defaults)
			{
				s_Hold++;
				try { for (int i = start; i < s_Held.Count; i++) if (!s_Held[i].m_Destroyed) FillDefaults(s_Held[i]); }
				finally { s_Hold--; }
			}
			List<Component> woken = s_Held.GetRange(start, s_Held.Count - start);
			s_Held.RemoveRange(start, woken.Count);
			if (s_Hold == 0) s_Depth.Clear();
			foreach (Component c in woken) c.m_Held = false;
			foreach (Component c in woken) Sync(c);
		}

		internal static void Build(Action builder)
		{
			int start = s_Held.Count;
			s_Hold++;
			try { builder(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { s_Hold--; }
			if (s_Hold == 0) Release(start, true);
		}

		internal static GameObject MakePrefab(GameObject go)
		{
			go.transform.Attach(null);
			go.m_Prefab = true;
			RefreshTree(go);
			return go;
		}

		// ---- destroy ------------------------------------------------------------------------------------

		internal static void QueueDestroy(Object obj, float t)
		{
			if ((object)obj != null) s_Doomed.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed || obj.m_Dying) return;
			if (obj is GameObject go)
			{
				var gos = new List<GameObject>();
				CollectObjects(go, gos);
				foreach (GameObject g in gos) g.m_Dying = true;
				foreach (GameObject g in gos) foreach (Component c in g.m_Components.ToArray()) Kill(c);
				go.transform.Attach(null);
				foreach (GameObject g in gos) { g.m_Destroyed = true; foreach (Component c in g.m_Components) c.m_Destroyed = true; }
			}
			else if (obj is Transform t)
				Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component c)
			{
				Kill(c);
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		// OnDisable (if enabled) then OnDestroy (if awake), as Unity sends them.
		static void Kill(Component c)
		{
			c.m_Dying = true;
			if (c is MonoBehaviour mb)
			{
				if (mb.m_Live) { mb.m_Live = false; SendMessageTo(mb, "OnDisable", null); }
				if (mb.m_Awoken) SendMessageTo(mb, "OnDestroy", null);
				StopCoroutines(mb, null);
			}
		}

		static void DestroyDue()
		{
			for (int round = 0; round < 10; round++)
			{
				var due = s_Doomed.FindAll(d => d.Value <= Time.s_Time + 1e-6);
				if (due.Count == 0) break;
				s_Doomed.RemoveAll(d => d.Value <= Time.s_Time + 1e-6);
				foreach (var d in due) DestroyNow(d.Key);
			}
		}

		static void Purge()
		{
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- finding ------------------------------------------------------------------------------------

		internal static bool InScene(GameObject go) { return !go.m_Destroyed && !go.transform.root.m_GameObject.m_Prefab; }

		// Components (or GameObjects) of active scene objects, in creation order.
		internal static Object[] FindAll(Type type, bool firstOnly)
		{
			var found = new List<Object>();
			bool objects = type.IsAssignableFrom(typeof(GameObject));
			foreach (GameObject go in s_Objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (objects) found.Add(go);
				else foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) { found.Add(c); if (firstOnly) break; }
				if (firstOnly && found.Count > 0) break;
			}
			return found.ToArray();
		}

		internal static IEnumerable<GameObject> Roots()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.m_Prefab && (object)go.transform.m_Parent == null) yield return go;
		}

		internal static IEnumerable<GameObject> Prefabs()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Prefab && (object)go.transform.m_Parent == null) yield return go;
		}

		// ---- coroutines ---------------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner || (object)owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method };
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_Coroutines) if ((object)c.m_Owner == owner && (which == null || which(c))) c.m_Done = true;
		}

		// Runs the routine to its next yield and notes what it waits for.
		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) c.m_Done = true;
			if (c.m_Done) return;
			object wait = c.m_Routine.Current;
			c.m_Frame = Time.s_Frame;
			c.m_Wait = wait;
			if (wait is WaitForSeconds w) c.m_Until = Time.s_Time + w.m_Seconds;
			else if (wait is IEnumerator nested && !(wait is CustomYieldInstruction)) c.m_Wait = StartCoroutine(c.m_Owner, nested, null);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object wait = c.m_Wait;
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || c.m_Frame >= Time.s_Frame) return false;
			if (wait is WaitForSeconds) return Time.s_Time >= c.m_Until - 1e-6;
			if (wait is Coroutine inner) return inner.m_Done;
			if (wait is AsyncOperation op) return op.isDone;
			if (wait is CustomYieldInstruction custom)
			{
				try { return !custom.keepWaiting; }
				catch (Exception e) { Debug.LogException(e); c.m_Done = true; return false; }
			}
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (!c.m_Owner || !c.m_Owner.m_GameObject.activeInHierarchy) { c.m_Done = true; continue; }
				if (Ready(c, endOfFrame)) Advance(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- the frame ----------------------------------------------------------------------------------

		internal static void Frame()
		{
			if (s_InFrame) throw new InvalidOperationException("Host.Frame called from inside a frame");
			// In the background the player runs nothing; only the wall clock goes on.
			if (s_Paused) { Time.s_Real += 1.0 / 60.0; return; }
			s_InFrame = true;
			try
			{
				Time.s_Frame++;
				Time.s_Delta = Time.timeScale / 60f;
				Time.s_Time += Time.s_Delta;
				Time.s_Real += 1.0 / 60.0;
				Input.NextFrame();
				StartPending();
				// Fixed steps follow scaled time: one a frame at timeScale 1, none while paused.
				float step = Time.fixedDeltaTime;
				while (step > 0 && Time.s_FixedTime + step <= Time.s_Time + 1e-6)
				{
					Time.s_FixedTime += step;
					Time.s_InFixed = true;
					try
					{
						// Physics steps before FixedUpdate here, whereas Unity runs its physics
						// step after FixedUpdate in each fixed step.
						try { Physics.Step(step); } catch (Exception e) { Debug.LogException(e); }
						Broadcast("FixedUpdate");
					}
					finally { Time.s_InFixed = false; }
				}
				Broadcast("Update");
				RunCoroutines(false);
				Broadcast("LateUpdate");
				// OnGUI is sent once a frame here; Unity sends it several times a frame, once for
				// each GUI event such as layout and repaint.
				Broadcast("OnGUI");
				DestroyDue();
				RunCoroutines(true);
				for (int i = 0; i < s_Loads.Count; i++) s_Loads[i]();
				s_Loads.Clear();
				Purge();
			}
			finally { s_InFrame = false; }
		}

		// Start, once, before a script's first Update; an IEnumerator Start runs as a coroutine.
		static void StartPending()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Live && !mb.m_Started && !mb.m_Destroyed)
				{
					mb.m_Started = true;
					Message m = FindMessage(mb.GetType(), "Start");
					if (m != null && Call(mb, m, null) is IEnumerator routine) StartCoroutine(mb, routine, "Start");
				}
		}

		// ---- levels -------------------------------------------------------------------------------------

		internal static void LoadLevel(int index, bool additive, AsyncOperation op)
		{
			Action load = () =>
			{
				if (!s_Scenes.TryGetValue(index, out Action builder))
					Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				else
				{
					if (!additive)
						foreach (GameObject go in new List<GameObject>(Roots())) if (!go.m_KeepOnLoad) DestroyNow(go);
					Build(builder);
				}
				if (op != null) op.isDone = true;
			};
			if (s_InFrame || op != null) s_Loads.Add(load); else load();
		}

		internal static void Quit()
		{
			if (s_Quit) return;
			s_Quit = true;
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Awoken && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) SendMessageTo(mb, "OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		internal static void Pause(bool paused)
		{
			s_Paused = paused;
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Awoken && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) SendMessageTo(mb, "OnApplicationPause", paused);
		}

		internal static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) if ((object)go.transform.m_Parent == null) DestroyNow(go);
			s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Doomed.Clear(); s_Loads.Clear();
			s_Held.Clear(); s_Depth.Clear(); s_Hold = 0; s_Quit = s_Paused = false;
			Time.Reset(); Random.Reset(); Input.Reset(); PlayerPrefs.Forget(); Resources.Reset();
			Application.s_LogCallback = null; Application.targetFrameRate = -1; Application.runInBackground = false;
		}

		// ---- serialized fields --------------------------------------------------------------------------

		static readonly Assembly s_Stubs = typeof(Object).Assembly;
		static readonly Dictionary<(Type, bool), FieldInfo[]> s_Fields = new Dictionary<(Type, bool), FieldInfo[]>();

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		// What Unity serializes: primitives, enums, strings, engine objects and value types, [Serializable]
		// classes of the game, and one-dimensional arrays and List<T> of those.
		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray || IsList(t))
			{
				Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && IsSerializable(e);
			}
			if (t.Assembly == s_Stubs && t.IsValueType) return true;
			return IsPlainSerializable(t);
		}

		// A [Serializable] class or struct of the game's own (not an engine object).
		static bool IsPlainSerializable(Type t)
		{
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType && !t.IsAbstract && !t.IsInterface && !t.IsPrimitive && !t.IsEnum && t != typeof(string)
				&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && !t.Assembly.GetName().Name.StartsWith("System", StringComparison.Ordinal);
		}

		// Serialized fields: public (not static, readonly or [NonSerialized]) or [SerializeField]. With
		// all, also the private fields the stand-ins declare: they keep their engine state there.
		static FieldInfo[] Fields(Type type, bool all)
		{
			if (s_Fields.TryGetValue((type, all), out FieldInfo[] known)) return known;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && ((all && t.Assembly == s_Stubs) || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
						list.Add(f);
			return s_Fields[(type, all)] = list.ToArray();
		}

		static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		// ---- scene defaults -----------------------------------------------------------------------------

		static void FillDefaults(Component c)
		{
			s_Depth.TryGetValue(c, out int depth);
			Fill(c, c, depth, 0);
		}

		// Unity's deserialized values for fields a scene builder left null: "" for strings, empty arrays
		// and lists, new [Serializable] instances; for game scripts, a placeholder object for GameObject
		// and Component references.
		static void Fill(object target, Component owner, int depth, int nesting)
		{
			foreach (FieldInfo f in Fields(target.GetType(), false))
			{
				Type ft = f.FieldType;
				object v = f.GetValue(target);
				if (v == null)
				{
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (IsList(ft)) f.SetValue(target, Activator.CreateInstance(ft));
					else if (typeof(Object).IsAssignableFrom(ft)) { if (depth < MaxPlaceholderDepth && owner.GetType().Assembly != s_Stubs) f.SetValue(target, Placeholder(owner, f.Name, ft, depth)); }
					else if (nesting < MaxNesting && IsPlainSerializable(ft)) { v = New(ft); f.SetValue(target, v); Fill(v, owner, depth, nesting + 1); }
				}
				else if (nesting >= MaxNesting || v is Object) continue;
				else if (IsPlainSerializable(ft) && !ft.IsValueType) Fill(v, owner, depth, nesting + 1);
				else if (v is IList items)
				{
					Type e = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
					if (!IsPlainSerializable(e) || e.IsValueType) continue;
					for (int i = 0; i < items.Count; i++)
					{
						if (items[i] == null) items[i] = New(e);
						Fill(items[i], owner, depth, nesting + 1);
					}
				}
			}
		}

		/// <summary>
		/// Unity leaves an unassigned object reference null after loading; this stub instead reuses
		/// the scene's single instance of a game script, or builds a child object named after the
		/// field that carries the referenced component, with placeholders nested at most
		/// MaxPlaceholderDepth deep.
		/// </summary>
		static Object Placeholder(Component owner, string name, Type type, int depth)
		{
			if (typeof(Component).IsAssignableFrom(type) && type.Assembly != s_Stubs)
			{
				// A game script the scene (for a prefab: the prefab) already holds once is referenced, not made again,
				// unless the scene built it for another's use: a part of the field's own object (the runner's hit
				// circle is not its magnet's) or a placeholder made for another field.
				GameObject root = owner.m_GameObject.transform.root.m_GameObject;
				var holders = new List<GameObject>();
				if (root.m_Prefab) CollectObjects(root, holders); else holders = s_Objects.FindAll(InScene);
				Component only = null; int count = 0;
				foreach (GameObject go in holders)
					foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) { only = c; count++; }
				if (count == 1 && only.m_GameObject != owner.m_GameObject && !s_Depth.ContainsKey(only)) return only;
			}
			bool component = typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters;
			if (type != typeof(GameObject) && !component) return null;
			var child = new GameObject(name);
			child.layer = owner.m_GameObject.layer;
			child.transform.Attach(owner.m_GameObject.transform);
			Object made = type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : child.AddComponent(type);
			foreach (Component c in child.m_Components) s_Depth[c] = depth + 1;
			return made;
		}

		// ---- Instantiate --------------------------------------------------------------------------------

		// Clones an object tree: serialized field values are copied, references inside the tree point to
		// the clones, references outside it stay. The clone wakes (Awake, OnEnable) before this returns.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component oc ? oc.m_GameObject : null);
			if ((object)source == null) return original.CloneAsset();
			var map = new Dictionary<Object, Object>();
			int start = s_Held.Count;
			GameObject root;
			s_Hold++;
			try
			{
				root = CloneTree(source, null, map);
				foreach (var kv in map)
					if (kv.Key is Component from && !(from is Transform)) CopyFields(from, (Component)kv.Value, map);
			}
			finally { s_Hold--; }
			root.name = source.name + "(Clone)";
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			if (s_Hold == 0) Release(start, false);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.transform.CopyLocal(source.transform);
			go.transform.Attach(parent);
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.m_Components)
				if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
			foreach (Transform child in source.transform.m_Children) CloneTree(child.m_GameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).m_Enabled = b.m_Enabled;
			foreach (FieldInfo f in Fields(from.GetType(), true))
				f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int nesting)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				Type e = t.GetElementType();
				if (e.IsPrimitive || e.IsEnum || e == typeof(string)) return a.Clone();
				Array copy = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, nesting + 1), i);
				return copy;
			}
			if (IsList(t))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) copy.Add(CopyValue(item, map, nesting + 1));
				return copy;
			}
			if (nesting >= MaxNesting || !IsPlainSerializable(t)) return null;
			object n = New(t);
			foreach (FieldInfo f in Fields(t, false)) f.SetValue(n, CopyValue(f.GetValue(v), map, nesting + 1));
			return n;
		}
	}
}
