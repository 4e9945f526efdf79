// Stand-in for UnityEngine (the engine): Host, the player's part — scene registry, one-thread player loop, lifecycle messages, coroutines, Invoke timers, placeholders and the text touchscreen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

	/// <summary>
	/// Runs a scene without the engine. It keeps a registry of root objects and behaviours and a
	/// one-thread player loop that Frame steps with a fixed time step. Lifecycle messages are found
	/// and called by reflection, and it schedules coroutines and Invoke timers. Text touchscreen
	/// commands (Execute) queue input steps and then run frames. ApplyInput takes one queued step
	/// per frame, so each tap, hold, drag or back plays out over several frames before the command
	/// returns. Templates and placeholders are kept out of roots and never count as live, so they
	/// get no messages until Clone copies them into the scene. Exceptions from messages,
	/// coroutines, timers and commands are caught and appended to Errors, and the loop goes on.
	/// </summary>
	public static class Host {
		// ---- settings -------------------------------------------------------------------------------
		static string dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
		static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		// Folder of the PlayerPrefs file (playerprefs.json); Application.persistentDataPath.
		public static string DataPath {
			get { return dataPath; }
			set { dataPath = value; PlayerPrefs.Unload(); }
		}

		// Root folder of Resources.Load.
		public static string ResourcesPath {
			get { return resourcesPath; }
			set { resourcesPath = value; Resources.ClearCache(); }
		}

		// Every exception thrown by a message, coroutine or Invoke, and every engine error, in order.
		public static List<string> Errors = new List<string>();
		// URLs handed to Application.OpenURL.
		public static List<string> OpenedURLs = new List<string>();
		// Set by Application.Quit and the `quit` command.
		public static bool QuitRequested;
		// Anything but OSXEditor/WindowsEditor makes the project read touches (mouse state is fed too).
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static SystemLanguage Language = SystemLanguage.English;
		public static int ScreenWidth = 1280;
		public static int ScreenHeight = 720;
		// Longest real time a frame waits for requests in flight.
		public static float NetworkWaitSeconds = 30f;
		// How deep placeholders fill their serialized reference fields with placeholder children.
		public static int PlaceholderDepth = 4;
		// How many placeholder elements fill an empty serialized list or array of objects (a prefab's art holds the real count).
		public static int PlaceholderListLength = 8;
		// Element counts the art sets for one list, by "<prefab>/<child path>.<field>" (play/BootScene.cs names those the code needs).
		public static Dictionary<string, int> PlaceholderListLengths = new Dictionary<string, int>();
		// Local rotations (Euler angles) the art sets for one placeholder part, by "<prefab>/<child path>" (play/BootScene.cs names those the code needs).
		public static Dictionary<string, Vector3> PlaceholderRotations = new Dictionary<string, Vector3>();
		// The part a placeholder part sits under in the art, by "<prefab>/<child path>" → the name of a sibling part made before it.
		public static Dictionary<string, string> PlaceholderParents = new Dictionary<string, string>();

		// ---- state ----------------------------------------------------------------------------------
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Queue<InputStep> inputSteps = new Queue<InputStep>();
		internal static readonly List<WWW> inFlight = new List<WWW>();
		internal static TouchScreenKeyboard keyboard;
		static GameObject aim;
		static int pendingLevel = -1;
		static bool inFrame;

		class CoroutineState {
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Coroutine handle = new Coroutine();
			public int kind;
			public int frame;
			public float until;
			public Coroutine waitFor;
			public WWW www;
		}

		class InvokeEntry {
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
			public bool cancelled;
		}

		struct InputStep {
			public bool touching;
			public Vector2 position;
			public TouchPhase phase;
			public GameObject aim;
			public KeyCode keyDown, keyUp;
		}

		// ---- scenes ---------------------------------------------------------------------------------
		public static void RegisterScene (int index, Action build) {
			scenes[index] = build;
		}

		// Inside a frame the load happens at the frame's end; otherwise at once.
		public static void LoadScene (int index) {
			if (inFrame) pendingLevel = index;
			else LoadNow(index);
		}

		static void LoadNow (int index) {
			foreach (GameObject root in roots.ToArray()) {
				if (!root.dontDestroyOnLoad) DestroyGameObject(root, true);
			}
			FlushDestroy();
			Action build;
			if (!scenes.TryGetValue(index, out build)) {
				ReportError("Scene " + index + " is not registered with the host.");
				return;
			}
			try {
				build();
			} catch (Exception e) {
				Report(e, "building scene " + index);
			}
		}

		// Destroys all objects and forgets scenes, input, time, keyboard, caches and errors.
		public static void Reset () {
			foreach (GameObject root in roots.ToArray()) DestroyGameObject(root, false);
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			scenes.Clear();
			inputSteps.Clear();
			inFlight.Clear();
			keyboard = null;
			aim = null;
			pendingLevel = -1;
			inFrame = false;
			Input.Reset();
			Time.Reset();
			Application.frameRate = -1;
			PlayerPrefs.Unload();
			Resources.ClearCache();
			Errors.Clear();
			OpenedURLs.Clear();
			QuitRequested = false;
		}

		// ---- player loop ----------------------------------------------------------------------------
		static int FrameRate { get { return Application.frameRate > 0 ? Application.frameRate : 30; } }

		// One frame: wait for requests in flight, advance time, input, Start, Update, Invoke timers,
		// coroutines, LateUpdate, end-of-frame coroutines, deferred destruction, level load.
		public static void Frame () {
			if (inFrame) return;
			WaitForNetwork();
			inFrame = true;
			try {
				Time.frameValue++;
				// Unlike Unity, deltaTime is not measured real time. It is fixed at one frame of
				// FrameRate, scaled by timeScale. At the default 30 frames a second and timeScale
				// 1, every frame adds 1/30 s of game time, however long it took.
				Time.deltaValue = 1f / FrameRate * Time.scaleValue;
				Time.timeValue += Time.deltaValue;
				ApplyInput();
				behaviours.RemoveAll(b => b.destroyed);
				MonoBehaviour[] list = behaviours.ToArray();
				foreach (MonoBehaviour mb in list) {
					if (!mb.started && mb.awoken && mb.enabledFlag && IsLive(mb)) {
						mb.started = true;
						Call(mb, "Start");
					}
				}
				foreach (MonoBehaviour mb in list) {
					if (mb.started && mb.enabledFlag && IsLive(mb)) Call(mb, "Update");
				}
				RunInvokes();
				RunCoroutines(false);
				foreach (MonoBehaviour mb in behaviours.ToArray()) {
					if (mb.started && mb.enabledFlag && IsLive(mb)) Call(mb, "LateUpdate");
				}
				RunCoroutines(true);
				FlushDestroy();
			} finally {
				inFrame = false;
			}
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadNow(level);
			}
		}

		// Runs frames for the given seconds of game time (frames of 1/targetFrameRate).
		public static void Advance (float seconds) {
			int frames = Math.Max(1, (int)Math.Ceiling(seconds * FrameRate - 0.001));
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		// The network is infinitely fast in game time: the frame waits until requests in flight are answered.
		static void WaitForNetwork () {
			inFlight.RemoveAll(w => w.isDone);
			if (inFlight.Count == 0) return;
			List<Task> tasks = new List<Task>();
			foreach (WWW w in inFlight) tasks.Add(w.task);
			try {
				// Unity finishes a WWW in the background over several frames. Here the frame
				// blocks for up to NetworkWaitSeconds of real time. A request that faults or times
				// out is ignored here; if it is still not done, it stays in inFlight and is waited
				// for again next frame.
				Task.WaitAll(tasks.ToArray(), TimeSpan.FromSeconds(NetworkWaitSeconds));
			} catch (Exception) {
			}
			inFlight.RemoveAll(w => w.isDone);
		}

		// ---- objects and lifecycle ------------------------------------------------------------------
		internal static void AddRoot (GameObject go) {
			if (!roots.Contains(go)) roots.Add(go);
		}

		internal static void RemoveRoot (GameObject go) {
			roots.Remove(go);
		}

		internal static bool InTemplate (GameObject go) {
			Transform t = go.tf;
			while ((object)t.parentTf != null) t = t.parentTf;
			return t.owner.isTemplate;
		}

		// In the scene, not destroyed and active in the hierarchy.
		internal static bool IsLive (GameObject go) {
			return !Object.IsNull(go) && go.activeInHierarchy && !InTemplate(go);
		}

		static bool IsLive (MonoBehaviour mb) {
			return !mb.destroyed && (object)mb.owner != null && IsLive(mb.owner);
		}

		// The active scene objects, depth first, roots in creation order.
		internal static List<GameObject> LiveObjects () {
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) Collect(root, list);
			return list;
		}

		static void Collect (GameObject go, List<GameObject> list) {
			if (go.destroyed || !go.selfActive) return;
			list.Add(go);
			foreach (Transform c in go.tf.children.ToArray()) Collect(c.owner, list);
		}

		internal static void LiveChanged (GameObject go, bool was) {
			bool now = IsLive(go);
			if (!was && now) Activate(go);
			else if (was && !now) Deactivate(go);
		}

		static void Activate (GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed) continue;
				if (!IsLive(go)) return;
				if (!mb.awoken) {
					mb.awoken = true;
					Call(mb, "Awake");
				}
				if (mb.enabledFlag && !mb.enableCalled && !mb.destroyed && IsLive(go)) {
					mb.enableCalled = true;
					Call(mb, "OnEnable");
				}
			}
			foreach (Transform child in go.tf.children.ToArray()) {
				if (child.owner.selfActive && IsLive(child.owner)) Activate(child.owner);
			}
		}

		static void Deactivate (GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed) continue;
				StopCoroutines(mb);
				if (mb.enableCalled) {
					mb.enableCalled = false;
					Call(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.tf.children.ToArray()) {
				if (child.owner.selfActive) Deactivate(child.owner);
			}
		}

		internal static void EnabledChanged (MonoBehaviour mb) {
			if (!mb.awoken || !IsLive(mb)) return;
			if (mb.enabledFlag && !mb.enableCalled) {
				mb.enableCalled = true;
				Call(mb, "OnEnable");
			} else if (!mb.enabledFlag && mb.enableCalled) {
				mb.enableCalled = false;
				Call(mb, "OnDisable");
			}
		}

		// AddComponent by Type (for the host and the project's own loaders): Awake/OnEnable run at once on an active object.
		public static Component AddComponent (GameObject go, Type type) {
			if (Object.IsNull(go) || type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) {
				ReportError("AddComponent: cannot add " + type + " to " + (go == null ? "null" : go.name));
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (type == typeof(RectTransform) && !(go.tf is RectTransform)) ReplaceWithRect(go);
				return go.tf;
			}
			// [RequireComponent] types are added first, as Unity does.
			foreach (Type required in RequiredTypes(type)) {
				if (FindOwn(go, required) == null && addingDepth < 8) {
					Type concrete = Serialization.Concrete(required);
					if (concrete == null) continue;
					addingDepth++;
					try {
						AddComponent(go, concrete);
					} finally {
						addingDepth--;
					}
				}
			}
			Component c;
			try {
				c = (Component)Activator.CreateInstance(type, true);
			} catch (Exception e) {
				Report(e, "creating " + type.Name);
				return null;
			}
			c.owner = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) behaviours.Add(mb);
			if (go.placeholder) FillPlaceholderFields(c);
			if ((object)mb != null && !mb.destroyed && IsLive(go)) {
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.enabledFlag && !mb.enableCalled && !mb.destroyed && IsLive(go)) {
					mb.enableCalled = true;
					Call(mb, "OnEnable");
				}
			}
			return c;
		}

		static int addingDepth;

		static List<Type> RequiredTypes (Type type) {
			List<Type> list = new List<Type>();
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (r.m_Type0 != null) list.Add(r.m_Type0);
				if (r.m_Type1 != null) list.Add(r.m_Type1);
				if (r.m_Type2 != null) list.Add(r.m_Type2);
			}
			return list;
		}

		static Component FindOwn (GameObject go, Type type) {
			foreach (Component c in go.components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		static void ReplaceWithRect (GameObject go) {
			Transform old = go.tf;
			RectTransform r = new RectTransform();
			r.owner = go;
			r.CopyFrom(old);
			r.parentTf = old.parentTf;
			r.children = old.children;
			foreach (Transform c in r.children) c.parentTf = r;
			if ((object)old.parentTf != null) {
				int i = old.parentTf.children.IndexOf(old);
				if (i >= 0) old.parentTf.children[i] = r;
			}
			int k = go.components.IndexOf(old);
			if (k >= 0) go.components[k] = r;
			go.tf = r;
			old.destroyed = true;
		}

		internal static void Destroy (Object obj) {
			if (Object.IsNull(obj)) return;
			if (obj is GameObject || obj is Component) {
				if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
			} else {
				obj.destroyed = true;
			}
		}

		static void FlushDestroy () {
			while (pendingDestroy.Count > 0) {
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) {
					if (o is GameObject) DestroyGameObject((GameObject)o, true);
					else DestroyComponent((Component)o);
				}
			}
		}

		static void DestroyGameObject (GameObject go, bool messages) {
			if (go.destroyed) return;
			if (messages && IsLive(go)) Deactivate(go);
			DestroySubtree(go, messages);
			if ((object)go.tf.parentTf != null) go.tf.parentTf.children.Remove(go.tf);
			else roots.Remove(go);
		}

		static void DestroySubtree (GameObject go, bool messages) {
			foreach (Transform child in go.tf.children.ToArray()) DestroySubtree(child.owner, messages);
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (messages && (object)mb != null && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
				MarkDestroyed(c);
			}
			go.destroyed = true;
		}

		static void DestroyComponent (Component c) {
			if (c.destroyed) return;
			if (c is Transform) {
				ReportError("Can't destroy Transform component of '" + c.name + "'.");
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) {
				if (mb.enableCalled) {
					mb.enableCalled = false;
					Call(mb, "OnDisable");
				}
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			if ((object)c.owner != null) c.owner.components.Remove(c);
			MarkDestroyed(c);
		}

		static void MarkDestroyed (Component c) {
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) {
				StopCoroutines(mb);
				CancelInvokes(mb);
			}
		}

		// ---- Instantiate ----------------------------------------------------------------------------
		internal static Object Clone (Object original) {
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if ((object)go == null && (object)comp == null) {
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			if ((object)go == null) go = comp.owner;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneNode(go, null, map);
			root.name = go.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map)) {
				Component from = pair.Key as Component;
				if ((object)from != null && !(from is Transform)) Serialization.CopyFields(from, (Component)pair.Value, map);
			}
			root.isTemplate = false;
			AddRoot(root);
			if (IsLive(root)) Activate(root);
			if ((object)comp != null) return (Object)map[comp];
			return root;
		}

		static GameObject CloneNode (GameObject src, Transform parent, Dictionary<object, object> map) {
			GameObject dst = new GameObject(src.name, true);
			dst.selfActive = src.selfActive;
			dst.tag = src.tag;
			dst.placeholder = src.placeholder;
			dst.placeholderDepth = src.placeholderDepth;
			map[src] = dst;
			if (src.tf is RectTransform) ReplaceWithRect(dst);
			dst.tf.CopyFrom(src.tf);
			map[src.tf] = dst.tf;
			if ((object)parent != null) {
				dst.tf.parentTf = parent;
				parent.children.Add(dst.tf);
				dst.isTemplate = false;
			}
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component n;
				try {
					n = (Component)Activator.CreateInstance(c.GetType(), true);
				} catch (Exception e) {
					Report(e, "instantiating " + c.GetType().Name);
					continue;
				}
				n.owner = dst;
				dst.components.Add(n);
				MonoBehaviour mb = n as MonoBehaviour;
				if ((object)mb != null) behaviours.Add(mb);
				map[c] = n;
			}
			foreach (Transform child in src.tf.children) CloneNode(child.owner, dst.tf, map);
			return dst;
		}

		// ---- placeholders ---------------------------------------------------------------------------
		// A blank stand-in for an asset that is not written: an inactive-in-scene template (a prefab)
		// that adds components asked for with GetComponent and fills its components' reference fields.
		public static GameObject MakePlaceholder (string name) {
			GameObject go = new GameObject(name, true);
			go.placeholder = true;
			go.placeholderDepth = 0;
			return go;
		}

		// A placeholder prefab carries the script it is named after: GetComponent<View>() on
		// "Landing_ViewPrefab" adds a Landing_View; otherwise the type asked for (or its nearest concrete subclass).
		internal static Component AddForPlaceholder (GameObject go, Type type) {
			if (!typeof(Component).IsAssignableFrom(type)) return null;
			Component fieldOwner = FieldOwner(go, type);
			if ((object)fieldOwner != null) return fieldOwner;
			Type concrete = Serialization.Named(ScriptName(go.name), type) ?? Serialization.Concrete(type);
			if (concrete == null) return null;
			return AddComponent(go, concrete);
		}

		// In the art a script's button or part often sits on the script's own object: a placeholder part filled for a
		// field of the script, asked for that script, answers with it (a card's button → the card).
		static Component FieldOwner (GameObject go, Type type) {
			Transform p = go.tf.parentTf;
			if ((object)p == null || !p.owner.placeholder) return null;
			foreach (Component c in p.owner.components) {
				if (c.destroyed || !type.IsInstanceOfType(c)) continue;
				foreach (FieldInfo f in Serialization.SerializedFields(c.GetType())) {
					Component v = f.GetValue(c) as Component;
					if ((object)v != null && (object)v.owner == go) return c;
				}
			}
			return null;
		}

		static string ScriptName (string name) {
			name = Plain(name);
			if (name.EndsWith("Prefab", StringComparison.Ordinal)) name = name.Substring(0, name.Length - 6);
			return name.TrimEnd('_');
		}

		static GameObject PlaceholderChild (GameObject parent, string name, int depth) {
			GameObject go = new GameObject(name, true);
			go.placeholder = true;
			go.placeholderDepth = depth;
			go.tf.SetParent(parent.tf, false);
			Vector3 euler;
			string path = PrefabPath(go);
			if (PlaceholderRotations.TryGetValue(path, out euler)) go.tf.localEulerAngles = euler;
			string under;
			Transform art;
			if (PlaceholderParents.TryGetValue(path, out under) && (object)(art = parent.tf.Find(under)) != null) go.tf.SetParent(art, false);
			return go;
		}

		// Unity sets serialized fields before Awake: unset references get a placeholder child named after the field.
		static void FillPlaceholderFields (Component c) {
			Type type = c.GetType();
			Renderer renderer = c as Renderer;
			// A prefab's renderer comes with a material.
			if ((object)renderer != null && (object)renderer.sharedMaterial == null) {
				Material m = new Material();
				m.name = c.owner.name;
				renderer.sharedMaterial = m;
			}
			// A prefab's box collider covers what its art covers: with no art, the screen.
			BoxCollider box = c as BoxCollider;
			// Unity's default BoxCollider size is one unit a side. A placeholder's box is sized to
			// the screen in pixels instead: with the default 1280 by 720 screen, it is (1280, 720,
			// 1).
			if ((object)box != null) box.size = new Vector3(ScreenWidth, ScreenHeight, 1f);
			if (type.Assembly == typeof(Host).Assembly) return;
			GameObject go = c.owner;
			foreach (FieldInfo f in Serialization.SerializedFields(type)) {
				if (Serialization.HasAttribute(f, "HideInInspector")) continue;
				Type ft = f.FieldType;
				object value = f.GetValue(c);
				try {
					if (ft == typeof(string)) {
						if (value == null) f.SetValue(c, "");
					} else if (ft.IsArray) {
						Type et = ft.GetElementType();
						Array array = (Array)value;
						if (array == null || array.Length == 0) {
							array = Array.CreateInstance(et, PlaceholderElements(go, et, f.Name));
							for (int i = 0; i < array.Length; i++) array.SetValue(FieldPlaceholder(go, f.Name + i, et, go.placeholderDepth + 1), i);
							f.SetValue(c, array);
						}
					} else if (Serialization.IsList(ft)) {
						if (value == null) f.SetValue(c, value = Activator.CreateInstance(ft));
						System.Collections.IList list = (System.Collections.IList)value;
						Type et = ft.GetGenericArguments()[0];
						if (list.Count == 0) {
							// Elements of a plain [Serializable] class come as the art stored them: here, blank (its field initialisers).
							for (int i = PlaceholderElements(go, et, f.Name) - 1; i >= 0; i--) list.Add(typeof(Object).IsAssignableFrom(et) ? FieldPlaceholder(go, f.Name + (list.Count), et, go.placeholderDepth + 1) : Activator.CreateInstance(et, true));
						}
					} else if (typeof(Object).IsAssignableFrom(ft)) {
						if (!Object.IsNull((Object)value)) continue;
						// A reference to a required component is the one on the same object.
						Component own = null;
						foreach (Type required in RequiredTypes(type)) {
							if (ft.IsAssignableFrom(required)) own = FindOwn(go, required);
						}
						if ((object)own != null) {
							f.SetValue(c, own);
							continue;
						}
						if (go.placeholderDepth >= PlaceholderDepth) continue;
						Object filled = FieldPlaceholder(go, f.Name, ft, go.placeholderDepth + 1);
						if ((object)filled != null && ft.IsInstanceOfType(filled)) f.SetValue(c, filled);
					} else if (!ft.IsValueType && value == null) {
						f.SetValue(c, Activator.CreateInstance(ft, true));
					}
				} catch (Exception) {
				}
				if (c.destroyed) return;
			}
		}

		// Elements for an empty list or array of objects on a placeholder: none past the fill depth, none for plain data
		// unless the start names the list's count.
		static int PlaceholderElements (GameObject go, Type elementType, string field) {
			if (go.placeholderDepth >= PlaceholderDepth) return 0;
			int count;
			return PlaceholderListLengths.TryGetValue(PrefabPath(go) + "." + field, out count) ? count : typeof(Object).IsAssignableFrom(elementType) ? PlaceholderListLength : 0;
		}

		// The names from a placeholder prefab's root down to go, as the start's tables name a part: "<prefab>/<child path>".
		static string PrefabPath (GameObject go) {
			string path = Plain(go.name);
			for (GameObject g = go; g.placeholderDepth > 0 && (object)g.tf.parentTf != null && g.tf.parentTf.owner.placeholder; g = g.tf.parentTf.owner) path = Plain(g.tf.parentTf.owner.name) + "/" + path;
			return path;
		}

		static Object FieldPlaceholder (GameObject parent, string name, Type type, int depth) {
			if (type == typeof(GameObject)) return PlaceholderChild(parent, name, depth);
			if (typeof(Component).IsAssignableFrom(type)) {
				Type concrete = Serialization.Concrete(type);
				if (concrete == null) return null;
				GameObject child = PlaceholderChild(parent, name, depth);
				return AddComponent(child, concrete);
			}
			if (type.IsAbstract || typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)) return null;
			Object o = Serialization.CreateBlank(type);
			if ((object)o != null) o.name = name;
			return o;
		}

		// ---- messages -------------------------------------------------------------------------------
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// Finds a parameterless instance method by name, public or not, through the base classes.
		static MethodInfo FindMethod (Type type, string name) {
			Dictionary<string, MethodInfo> byName;
			if (!methodCache.TryGetValue(type, out byName)) {
				byName = new Dictionary<string, MethodInfo>();
				methodCache[type] = byName;
			}
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null) break;
			}
			byName[name] = found;
			return found;
		}

		// Calls a Unity message if the type declares it; an exception is logged and the loop goes on.
		static bool Call (MonoBehaviour mb, string message) {
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null) return false;
			try {
				object result = m.Invoke(mb, null);
				// Unity runs a returned IEnumerator as a coroutine only for Start and some event
				// messages, and reports an error for Update or Awake. Here any message or Invoke
				// target that returns an IEnumerator is started as a coroutine.
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			} catch (Exception e) {
				Report(e, mb.GetType().Name + "." + message + " on '" + SafeName(mb) + "'");
			}
			return true;
		}

		static string SafeName (Component c) {
			return (object)c.owner == null ? "?" : c.owner.name;
		}

		internal static void Report (Exception e, string where) {
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Errors.Add(where + ": " + e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
			Debug.LogError("Exception in " + where + ": " + e);
		}

		internal static void ReportError (string message) {
			Errors.Add(message);
			Debug.LogError(message);
		}

		// ---- coroutines -----------------------------------------------------------------------------
		internal static Coroutine StartCoroutine (MonoBehaviour mb, IEnumerator routine) {
			if (routine == null) {
				ReportError("StartCoroutine: routine is null (" + mb.GetType().Name + ")");
				return null;
			}
			if (!IsLive(mb)) {
				ReportError("Coroutine couldn't be started because the the game object '" + SafeName(mb) + "' is inactive!");
				return null;
			}
			CoroutineState s = new CoroutineState();
			s.owner = mb;
			s.stack.Push(routine);
			coroutines.Add(s);
			Step(s);
			return s.handle;
		}

		static void Step (CoroutineState s) {
			while (!s.handle.done) {
				IEnumerator top = s.stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Report(e, "coroutine of " + s.owner.GetType().Name + " on '" + SafeName(s.owner) + "'");
					s.handle.done = true;
					return;
				}
				if (s.handle.done) return;
				if (!moved) {
					s.stack.Pop();
					if (s.stack.Count == 0) {
						s.handle.done = true;
						return;
					}
					continue;
				}
				object y = top.Current;
				s.frame = Time.frameValue;
				if (y is WaitForSeconds) {
					s.kind = 1;
					s.until = Time.timeValue + ((WaitForSeconds)y).seconds;
				} else if (y is WaitForEndOfFrame) {
					s.kind = 2;
				} else if (y is Coroutine) {
					s.kind = 3;
					s.waitFor = (Coroutine)y;
				} else if (y is WWW) {
					s.kind = 4;
					s.www = (WWW)y;
				} else if (y is IEnumerator) {
					s.stack.Push((IEnumerator)y);
					continue;
				} else {
					s.kind = 0;
				}
				return;
			}
		}

		static bool Ready (CoroutineState s, bool endOfFrame) {
			if (endOfFrame) return s.kind == 2;
			switch (s.kind) {
			case 0: return Time.frameValue > s.frame;
			case 1: return Time.frameValue > s.frame && Time.timeValue >= s.until;
			case 3: return s.waitFor.done;
			case 4: return s.www.isDone;
			default: return false;
			}
		}

		static void RunCoroutines (bool endOfFrame) {
			foreach (CoroutineState s in coroutines.ToArray()) {
				if (s.handle.done) continue;
				if (s.owner.destroyed) {
					s.handle.done = true;
					continue;
				}
				if (Ready(s, endOfFrame)) Step(s);
			}
			coroutines.RemoveAll(s => s.handle.done);
		}

		static void StopCoroutines (MonoBehaviour mb) {
			foreach (CoroutineState s in coroutines) {
				if ((object)s.owner == (object)mb) s.handle.done = true;
			}
		}

		// ---- Invoke ---------------------------------------------------------------------------------
		internal static void AddInvoke (MonoBehaviour mb, string method, float time, float repeat) {
			InvokeEntry e = new InvokeEntry();
			e.owner = mb;
			e.method = method;
			e.due = Time.timeValue + time;
			e.repeat = repeat;
			invokes.Add(e);
		}

		internal static void CancelInvokes (MonoBehaviour mb) {
			foreach (InvokeEntry e in invokes) {
				if ((object)e.owner == (object)mb) e.cancelled = true;
			}
		}

		// Timers run on scaled time; a timer of an inactive object waits until it is active again.
		static void RunInvokes () {
			foreach (InvokeEntry e in invokes.ToArray()) {
				if (e.cancelled) continue;
				if (e.owner.destroyed) {
					e.cancelled = true;
					continue;
				}
				if (Time.timeValue < e.due || !IsLive(e.owner)) continue;
				if (e.repeat < 0f) e.cancelled = true;
				else e.due = e.repeat > 0f ? e.due + e.repeat : Time.timeValue;
				if (!Call(e.owner, e.method)) {
					e.cancelled = true;
					ReportError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				}
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		// ---- input and the touchscreen --------------------------------------------------------------
		static void ApplyInput () {
			Input.keysDown.Clear();
			Input.keysUp.Clear();
			if (inputSteps.Count == 0) {
				Input.touches = new Touch[0];
				Input.mouseDown = false;
				Input.mouseHeld = false;
				Input.mouseUp = false;
				return;
			}
			InputStep s = inputSteps.Dequeue();
			if (s.keyDown != KeyCode.None) Input.keysDown.Add(s.keyDown);
			if (s.keyUp != KeyCode.None) Input.keysUp.Add(s.keyUp);
			aim = s.aim;
			if (!s.touching) return;
			Touch t = new Touch();
			t.pos = s.position;
			t.ph = s.phase;
			Input.touches = new Touch[] { t };
			Input.mouse = new Vector3(s.position.x, s.position.y, 0f);
			// Like Unity's mouse simulation from touches, the single touch also drives the mouse
			// state. Began sets the button down, Ended or Canceled sets it up, and every other
			// phase holds it. Frames with no queued step clear the touches and the button, but
			// leave Input.mouse at the last touched position.
			Input.mouseDown = s.phase == TouchPhase.Began;
			Input.mouseUp = s.phase == TouchPhase.Ended || s.phase == TouchPhase.Canceled;
			Input.mouseHeld = !Input.mouseUp;
		}

		static void Press (Vector2 position, TouchPhase phase, GameObject target) {
			InputStep s = new InputStep();
			s.touching = true;
			s.position = position;
			s.phase = phase;
			s.aim = target;
			inputSteps.Enqueue(s);
		}

		// The colliders of the object the host's touch aims at (a hit without collider if it has none).
		internal static RaycastHit[] AimHits (Ray ray) {
			// Unlike a physics raycast in Unity, no geometry is tested. The ray hits only the
			// object the current input step aims at, with one hit per enabled collider on that
			// object. If it has no colliders, the result is one hit with no collider. If every
			// collider is disabled, there are no hits.
			if (!IsLive(aim)) return new RaycastHit[0];
			List<RaycastHit> hits = new List<RaycastHit>();
			bool anyCollider = false;
			Vector3 p = aim.tf.position;
			foreach (Component c in aim.components) {
				Collider col = c as Collider;
				if ((object)col == null || col.destroyed) continue;
				anyCollider = true;
				if (col.enabled) hits.Add(Hit(ray, p, col));
			}
			if (!anyCollider) hits.Add(Hit(ray, p, null));
			return hits.ToArray();
		}

		static RaycastHit Hit (Ray ray, Vector3 p, Collider col) {
			RaycastHit h = new RaycastHit();
			h.m_Transform = aim.tf;
			h.m_Collider = col;
			// The point takes the ray origin's x and y at the object's depth, and the distance
			// counts only the z gap. Example: a ray from (5, 7, -10) at an object at z 0 gives the
			// point (5, 7, 0) and a distance of 10, whatever the ray's direction.
			h.m_Point = new Vector3(ray.origin.x, ray.origin.y, p.z);
			h.m_Distance = Math.Abs(p.z - ray.origin.z);
			return h;
		}

		static Vector2 ScreenPositionOf (GameObject go) {
			Camera cam = Camera.main;
			if ((object)cam == null) return new Vector2(ScreenWidth / 2f, ScreenHeight / 2f);
			Vector3 s = cam.WorldToScreenPoint(go.tf.position);
			return new Vector2(s.x, s.y);
		}

		// Runs one touchscreen command and returns what it prints.
		public static string Execute (string commandLine) {
			string line = (commandLine ?? "").Trim();
			if (line.Length == 0) return "";
			int errorsBefore = Errors.Count;
			int sp = line.IndexOf(' ');
			string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToLowerInvariant();
			string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			string output;
			try {
				output = Run(cmd, rest);
			} catch (Exception e) {
				Report(e, "command '" + line + "'");
				output = "error: " + e.Message;
			}
			StringBuilder sb = new StringBuilder(output);
			for (int i = errorsBefore; i < Errors.Count; i++) {
				string e = Errors[i];
				int nl = e.IndexOf('\n');
				sb.Append("\n! ").Append(nl < 0 ? e : e.Substring(0, nl));
			}
			return sb.ToString();
		}

		static string Run (string cmd, string rest) {
			string output;
			switch (cmd) {
			case "tap":
			case "hold":
				output = TapOrHold(cmd, Unquote(rest));
				break;
			case "drag":
				output = Drag(rest);
				break;
			case "type":
				output = TypeText(Unquote(rest));
				break;
			case "wait":
				float seconds;
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f) {
					output = "error: wait needs a number of seconds";
				} else {
					Advance(seconds);
					output = "waited " + seconds.ToString(CultureInfo.InvariantCulture) + " s";
				}
				break;
			case "back":
				// The device's back button, which Unity reports as the Escape key: down one frame, up the next.
				InputStep down = new InputStep();
				down.keyDown = KeyCode.Escape;
				InputStep up = new InputStep();
				up.keyUp = KeyCode.Escape;
				inputSteps.Enqueue(down);
				inputSteps.Enqueue(up);
				RunInput();
				output = "back";
				break;
			case "screen":
				output = ScreenText();
				break;
			case "quit":
				QuitRequested = true;
				output = "bye";
				break;
			default:
				output = "error: unknown command '" + cmd + "' (tap NAME, hold NAME, drag NAME NAME|X,Y..., type TEXT, back, wait SECONDS, screen, quit)";
				break;
			}
			return output;
		}

		static void RunInput () {
			while (inputSteps.Count > 0 && !QuitRequested) Frame();
			Advance(1f);
		}

		static string TapOrHold (string cmd, string spec) {
			string error;
			GameObject target = FindTarget(spec, out error);
			if ((object)target == null) return error;
			Vector2 pos = ScreenPositionOf(target);
			Press(pos, TouchPhase.Began, target);
			if (cmd == "hold") {
				float dt = 1f / FrameRate * Math.Max(Time.scaleValue, 0.01f);
				int frames = Math.Min(600, (int)Math.Ceiling(0.8f / dt) + 1);
				for (int i = 0; i < frames; i++) Press(pos, TouchPhase.Stationary, target);
			}
			Press(pos, TouchPhase.Ended, target);
			RunInput();
			return cmd + " " + PathOf(target);
		}

		static string Drag (string rest) {
			List<string> args = SplitArgs(rest);
			if (args.Count >= 2 && args.FindIndex(1, x => Offset(x) == null) < 0) return DragAlong(args);
			if (args.Count != 2) return "error: drag needs two names (drag NAME NAME, or drag NAME X,Y X,Y ...)";
			string error;
			GameObject from = FindTarget(args[0], out error);
			if ((object)from == null) return error;
			GameObject to = FindTarget(args[1], out error);
			if ((object)to == null) return error;
			Vector2 a = ScreenPositionOf(from);
			Vector2 b = ScreenPositionOf(to);
			// The finger must end away from where it started, or the project reads the release as a tap.
			if ((b - a).magnitude < 40f) b = a + new Vector2(60f, 60f);
			// The first move is diagonal (|dx| == |dy|): a drag that runs along neither axis of a scroll
			// view picks the item up instead of scrolling.
			Vector2 first = a + new Vector2(b.x >= a.x ? 10f : -10f, b.y >= a.y ? 10f : -10f);
			const int steps = 8;
			Press(a, TouchPhase.Began, from);
			Press(first, TouchPhase.Moved, from);
			for (int i = 1; i <= steps; i++) Press(Vector2.Lerp(first, b, (float)i / steps), TouchPhase.Moved, i == steps ? to : from);
			// A still last move keeps the release from reading as a swipe.
			Press(b, TouchPhase.Moved, to);
			Press(b, TouchPhase.Ended, to);
			RunInput();
			return "drag " + PathOf(from) + " -> " + PathOf(to);
		}

		// The finger traces a path: screen offsets (X,Y pixels, y up) from where it starts on the object, e.g. round a handle.
		static string DragAlong (List<string> args) {
			string error;
			GameObject from = FindTarget(args[0], out error);
			if ((object)from == null) return error;
			Vector2 a = ScreenPositionOf(from);
			Vector2 at = a;
			const int steps = 4;
			Press(a, TouchPhase.Began, from);
			for (int n = 1; n < args.Count; n++) {
				Vector2 next = a + Offset(args[n]).Value;
				for (int i = 1; i <= steps; i++) Press(Vector2.Lerp(at, next, (float)i / steps), TouchPhase.Moved, from);
				at = next;
			}
			Press(at, TouchPhase.Moved, from);
			Press(at, TouchPhase.Ended, from);
			RunInput();
			return "drag " + PathOf(from) + " along " + string.Join(" ", args.GetRange(1, args.Count - 1));
		}

		static Vector2? Offset (string s) {
			string[] xy = s.Split(',');
			float x, y;
			if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) return null;
			return new Vector2(x, y);
		}

		static string TypeText (string text) {
			TouchScreenKeyboard k = keyboard;
			if (k == null || !k.activeValue) return "error: no keyboard is open";
			k.textValue = text;
			k.doneValue = true;
			k.activeValue = false;
			keyboard = null;
			Advance(1f);
			return "typed '" + text + "'";
		}

		static string Unquote (string s) {
			s = s.Trim();
			if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') return s.Substring(1, s.Length - 2);
			return s;
		}

		static List<string> SplitArgs (string s) {
			List<string> args = new List<string>();
			int i = 0;
			while (i < s.Length) {
				if (char.IsWhiteSpace(s[i])) { i++; continue; }
				if (s[i] == '"') {
					int end = s.IndexOf('"', i + 1);
					if (end < 0) end = s.Length;
					args.Add(s.Substring(i + 1, end - i - 1));
					i = end + 1;
				} else {
					// A name's [TEXT] may hold spaces.
					int end = i, depth = 0;
					for (; end < s.Length && (depth > 0 || !char.IsWhiteSpace(s[end])); end++) {
						if (s[end] == '[') depth++;
						else if (s[end] == ']') depth--;
					}
					args.Add(s.Substring(i, end - i));
					i = end;
				}
			}
			return args;
		}

		static string Plain (string name) {
			if (name == null) return "";
			return name.EndsWith("(Clone)", StringComparison.Ordinal) ? name.Substring(0, name.Length - 7).TrimEnd() : name;
		}

		static List<string> NamePath (GameObject go) {
			List<string> path = new List<string>();
			for (Transform t = go.tf; (object)t != null; t = t.parentTf) path.Insert(0, Plain(t.owner.name));
			return path;
		}

		static string PathOf (GameObject go) {
			return string.Join("/", NamePath(go));
		}

		// An active object whose path of names ends with the given path; the last match depth first
		// (the one drawn on top, most recently added).
		// NAME#N takes the N-th match depth first instead (1 is the first), to pick one of several alike;
		// a part NAME[TEXT] matches only an object that shows TEXT (PartMatches).
		static GameObject FindTarget (string spec, out string error) {
			error = null;
			int nth = 0;
			int hash = spec.LastIndexOf('#');
			if (hash > 0 && int.TryParse(spec.Substring(hash + 1), out nth) && nth > 0) spec = spec.Substring(0, hash);
			else nth = 0;
			List<string> parts = new List<string>();
			foreach (string p in spec.Split('/')) {
				if (p.Trim().Length > 0) parts.Add(Plain(p.Trim()));
			}
			if (parts.Count == 0) {
				error = "error: name an object (see: screen)";
				return null;
			}
			GameObject found = null;
			foreach (StringComparison cmp in new StringComparison[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase }) {
				int seen = 0;
				foreach (GameObject go in LiveObjects()) {
					List<GameObject> path = new List<GameObject>();
					for (Transform t = go.tf; (object)t != null; t = t.parentTf) path.Insert(0, t.owner);
					if (path.Count < parts.Count) continue;
					bool match = true;
					for (int i = 0; i < parts.Count && match; i++) {
						match = PartMatches(path[path.Count - parts.Count + i], parts[i], cmp);
					}
					if (match && (nth == 0 || ++seen == nth)) found = go;
					if (match && seen == nth && nth > 0) break;
				}
				if ((object)found != null) return found;
			}
			error = "error: no active object '" + spec + "' (see: screen)";
			return null;
		}

		// NAME[TEXT] is an object named NAME that shows TEXT on one of its active text meshes (a card by the name it shows).
		static bool PartMatches (GameObject go, string part, StringComparison cmp) {
			string text = null;
			int open = part.IndexOf('[');
			if (open > 0 && part.EndsWith("]", StringComparison.Ordinal)) {
				text = part.Substring(open + 1, part.Length - open - 2);
				part = part.Substring(0, open);
			}
			return string.Equals(Plain(go.name), part, cmp) && (text == null || ShowsText(go, text));
		}

		static bool ShowsText (GameObject go, string text) {
			foreach (Component c in go.components) {
				TextMesh tm = c as TextMesh;
				if ((object)tm != null && !c.destroyed && tm.text == text) return true;
			}
			foreach (Transform child in go.tf.children) {
				if (child.owner.activeSelf && ShowsText(child.owner, text)) return true;
			}
			return false;
		}

		// Under each root, the active objects that show text or can be tapped, indented by nesting;
		// a branching point above several of them is printed as a heading.
		public static string ScreenText () {
			StringBuilder sb = new StringBuilder();
			Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool>();
			foreach (GameObject root in roots.ToArray()) {
				if (!IsLive(root) || !Shows(root, shown)) continue;
				sb.Append(Plain(root.name));
				string self = Describe(root);
				if (self != null) sb.Append(self);
				sb.Append('\n');
				ScreenWalk(root, "", 1, sb, shown);
			}
			if (sb.Length == 0) return "(nothing on screen)";
			return sb.ToString().TrimEnd('\n');
		}

		// Whether the object or an active descendant shows text or can be tapped.
		static bool Shows (GameObject go, Dictionary<GameObject, bool> memo) {
			bool result;
			if (memo.TryGetValue(go, out result)) return result;
			result = Describe(go) != null;
			foreach (Transform t in go.tf.children) {
				if (!t.owner.destroyed && t.owner.selfActive && Shows(t.owner, memo)) result = true;
			}
			memo[go] = result;
			return result;
		}

		static void ScreenWalk (GameObject go, string rel, int indent, StringBuilder sb, Dictionary<GameObject, bool> shown) {
			foreach (Transform t in go.tf.children.ToArray()) {
				GameObject child = t.owner;
				if (child.destroyed || !child.selfActive || !Shows(child, shown)) continue;
				string path = rel.Length == 0 ? Plain(child.name) : rel + "/" + Plain(child.name);
				string info = Describe(child);
				int branches = 0;
				foreach (Transform c in child.tf.children) {
					if (!c.owner.destroyed && c.owner.selfActive && Shows(c.owner, shown)) branches++;
				}
				if (info != null || branches >= 2) {
					sb.Append(new string(' ', indent * 2)).Append(path).Append(info ?? "").Append('\n');
					ScreenWalk(child, "", indent + 1, sb, shown);
				} else {
					ScreenWalk(child, path, indent, sb, shown);
				}
			}
		}

		static string Describe (GameObject go) {
			bool tappable = false;
			bool off = false;
			string text = null;
			foreach (Component c in go.components) {
				if (c.destroyed) continue;
				Collider col = c as Collider;
				if ((object)col != null) {
					tappable = true;
					if (!col.enabled) off = true;
				}
				for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
					if (t.Name == "Button") {
						tappable = true;
						Behaviour b = c as Behaviour;
						if ((object)b != null && !b.enabled) off = true;
						break;
					}
				}
				if (text == null && c.GetType().Name.EndsWith("TextMesh", StringComparison.Ordinal)) text = TextOf(c);
			}
			if (!tappable && string.IsNullOrEmpty(text)) return null;
			StringBuilder sb = new StringBuilder();
			if (tappable) sb.Append(off ? " [button, off]" : " [button]");
			if (!string.IsNullOrEmpty(text)) {
				string shown = text.Replace("\r", "").Replace("\n", " / ");
				if (shown.Length > 120) shown = shown.Substring(0, 117) + "...";
				sb.Append(" \"").Append(shown).Append('"');
			}
			return sb.ToString();
		}

		static string TextOf (Component c) {
			Type t = c.GetType();
			PropertyInfo p = t.GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
			if (p != null && p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0) {
				try { return (string)p.GetValue(c); } catch (Exception) { return null; }
			}
			FieldInfo f = t.GetField("text", BindingFlags.Instance | BindingFlags.Public);
			if (f != null && f.FieldType == typeof(string)) return (string)f.GetValue(c);
			return null;
		}
	}
}
