// Stand-in for the Unity engine's object model and frame loop, written for this project from the
// game's callers: it runs the scripts the way Unity does (Awake, Start, Update, coroutines,
// deferred Destroy with OnDestroy, Instantiate of a hierarchy, LoadLevel) with no renderer,
// physics engine or audio.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		internal long serial = nextSerial++;
		static long nextSerial;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override string ToString() { return name; }

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Engine.CloneHierarchy(source);
			copy.name = source.name + "(Clone)";
			if (original is Component) return copy.GetComponent(original.GetType());
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			GameObject go = copy as GameObject ?? ((Component)copy).gameObject;
			// The rotation argument is ignored here and only the position is set on the copy,
			// unlike Unity, which applies both.
			go.transform.position = position;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			if (obj != null) Engine.destroyQueue.Add(obj);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		bool active = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			inScene = true;
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			// Only activation does anything beyond the flag: it runs Awake on behaviours that have
			// not yet had it. Unlike Unity, neither OnEnable nor OnDisable is ever called.
			if (value) Engine.AwakeHierarchy(this);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, found, includeInactive);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) {
				if (!c.destroyed && c is T t) found.Add(t);
			}
			foreach (Transform child in go.transform.children) Collect(child.gameObject, found, includeInactive);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour mb && inScene && activeInHierarchy) Engine.AwakeBehaviour(mb);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	}

	public class Component : Object
	{
		internal GameObject owner;

		public override string name { get { return owner.name; } set { owner.name = value; } }
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }

		/// <summary>Copies this engine component's state onto a fresh one of the same type.</summary>
		internal virtual void CopyTo(Component copy) { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so switching it calls neither OnEnable nor OnDisable, unlike
		/// Unity's enabled property. A disabled behaviour is only skipped by Start and Update in
		/// Step.
		/// </summary>
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
		internal int lastFrame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine };
			if (Engine.Advance(co)) Engine.coroutines.Add(co);
			return co;
		}
	}

	/// <summary>
	/// The host's part: the registered scenes, the frame loop and the hooks the start program and
	/// the other stand-ins use.
	/// </summary>
	public static class Engine
	{
		public const float frameTime = 1f / 60f;
		public static int frameCount;
		public static bool quit;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Action> nextFrame = new List<Action>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingLevel;
		static bool loading;

		/// <summary>The live scene objects, in creation order.</summary>
		public static List<GameObject> Objects { get { return objects.FindAll(o => !o.destroyed); } }

		public static void RegisterScene(string name, Action setup) { scenes[name] = setup; }

		/// <summary>Runs an action at the start of the next frame, as an answer from a native dialog.</summary>
		public static void NextFrame(Action action) { nextFrame.Add(action); }

		/// <summary>
		/// Takes an object out of the scene as a prefab asset: it gets no lifecycle calls and is not
		/// touchable, and Instantiate makes live copies of it.
		/// </summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
				t.gameObject.inScene = false;
				objects.Remove(t.gameObject);
			}
			return go;
		}

		/// <summary>Destroys every object and sets up the named scene afresh; statics survive.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects) MarkDestroyed(go);
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			loading = true;
			try { scenes[name](); } finally { loading = false; }
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) AwakeHierarchy(go);
			}
		}

		/// <summary>Runs one frame of frameTime seconds.</summary>
		public static void Step()
		{
			frameCount++;
			// Every frame advances by the same 1/60 second scaled by timeScale, unlike Unity's
			// measured frame time. The loop calls only Start and Update, never FixedUpdate or
			// LateUpdate.
			Time.deltaTime = frameTime * Time.timeScale;
			Time.now += Time.deltaTime;

			Action[] actions = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (Action a in actions) Guard(a);

			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour mb in live) {
				if (!mb.started && Runs(mb)) {
					mb.started = true;
					Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in live) {
				if (mb.started && Runs(mb)) Call(mb, "Update");
			}

			// Bodies advance once per rendered frame here, not on Unity's separate fixed physics
			// timestep.
			foreach (Rigidbody2D body in Rigidbody2D.bodies.ToArray()) body.Step();

			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) {
					coroutines.Remove(co);
				} else if (co.lastFrame != frameCount && Time.now >= co.resumeAt - 1e-6 && !Advance(co)) {
					coroutines.Remove(co);
				}
			}

			Go.Update();
			Input.EndFrame();

			foreach (Object obj in destroyQueue.ToArray()) DestroyNow(obj);
			destroyQueue.Clear();

			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
			PlayerPrefs.Flush();
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour mb) list.Add(mb);
				}
			}
			return list;
		}

		internal static bool Advance(Coroutine co)
		{
			co.lastFrame = frameCount;
			bool more;
			try { more = co.routine.MoveNext(); } catch (Exception e) { Report(e); return false; }
			if (!more) return false;
			// Only WaitForSeconds delays a coroutine. Any other yielded value, including a nested
			// Coroutine or IEnumerator, resumes it on the next frame. Unity would instead wait
			// until that nested routine finishes.
			co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.now + w.seconds : Time.now;
			return true;
		}

		internal static void AwakeHierarchy(GameObject go)
		{
			if (loading || !go.inScene || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb) AwakeBehaviour(mb);
			}
			foreach (Transform child in go.transform.children.ToArray()) AwakeHierarchy(child.gameObject);
		}

		internal static void AwakeBehaviour(MonoBehaviour mb)
		{
			if (loading || mb.awoken || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		static void Call(MonoBehaviour mb, string method)
		{
			string key = mb.GetType().FullName + "." + method;
			if (!methods.TryGetValue(key, out MethodInfo info)) {
				info = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[key] = info;
			}
			if (info == null) return;
			try { info.Invoke(mb, null); } catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		static void Guard(Action action)
		{
			try { action(); } catch (Exception e) { Report(e); }
		}

		/// <summary>Like Unity, an exception in a script is logged and the frame goes on.</summary>
		static void Report(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// <summary>A renderer's own material goes with it, so tweens on it are dropped.</summary>
		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) {
				c.destroyed = true;
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				if (c is Renderer r && r.ownMaterial != null) r.ownMaterial.destroyed = true;
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
					MarkDestroyed(t.gameObject);
					objects.Remove(t.gameObject);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			} else if (obj is Component c && !(c is Transform)) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		/// <summary>
		/// Copies a whole hierarchy: every component field by field, with references into the
		/// copied hierarchy pointed at the copies, as Unity does for prefabs.
		/// </summary>
		internal static GameObject CloneHierarchy(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneObject(source, null, map);
			root.transform.position = source.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is MonoBehaviour) CopyFields(pair.Key, pair.Value, map);
			}
			AwakeHierarchy(root);
			return root;
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.SetActiveQuiet(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			source.transform.CopyTo(copy.transform);
			if (parent != null) {
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.owner = copy;
				copy.components.Add(cc);
				c.CopyTo(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) CloneObject(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				// Only public instance fields declared below MonoBehaviour are copied. Unlike
				// Unity, private fields marked SerializeField are not copied, and public fields of
				// non-serializable types are still copied by reference.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out Object copy)) return copy;
			if (value is IList list && value.GetType().IsGenericType) {
				IList copyList = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copyList.Add(Remap(item, map));
				return copyList;
			}
			return value;
		}

		internal static void SetActiveQuiet(this GameObject go, bool value)
		{
			bool wasLoading = loading;
			loading = true;
			go.SetActive(value);
			loading = wasLoading;
		}
	}
}
