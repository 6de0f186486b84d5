// Stand-in for the engine's own running part, which the example host drives: the list of scenes,
// scene loading, and the fixed step that sends the scripts their messages, moves rigidbodies,
// reports trigger contacts between box colliders and resumes coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float fixedStep = 0.02f;
		private const float gravity = -9.81f;

		private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		private static readonly List<KeyValuePair<IEnumerator, Func<bool>>> routines = new List<KeyValuePair<IEnumerator, Func<bool>>>();
		private static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
		private static AsyncOperation loading;
		private static int loadingLevel;
		private static int steps;

		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();	// down during the next step
		public static bool quit;						// set by Application.Quit
		internal static int loadedLevel;
		internal static int pendingLevel = -1;

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		internal static string SceneName(int index) { return scenes[index].Key; }

		// destroys the objects of the scene before, builds this one, then Awake and Start
		public static void LoadLevel(int index) {
			objects.Clear();
			components.Clear();
			routines.Clear();
			contacts.Clear();
			loading = null;
			loadedLevel = index;
			scenes[index].Value();
			MonoBehaviour[] loaded = components.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToArray();
			foreach(MonoBehaviour b in loaded) Send(b, "Awake");
			foreach(MonoBehaviour b in loaded) if(b.enabled && b.gameObject.activeInHierarchy) Send(b, "Start");
		}

		internal static AsyncOperation LoadLevelAsync(string name) {
			loadingLevel = scenes.FindIndex(s => s.Key == name);
			loading = new AsyncOperation();
			return loading;
		}

		public static void Step() {
			steps++;
			foreach(MonoBehaviour b in Running()) Send(b, "FixedUpdate");

			foreach(Rigidbody r in components.OfType<Rigidbody>().Where(r => !r.isKinematic && r.gameObject.activeInHierarchy).ToArray()) {
				r.velocity.y += gravity * fixedStep;
				r.transform.position = r.transform.position + r.velocity * fixedStep;
			}

			BoxCollider[] boxes = components.OfType<BoxCollider>().Where(c => c.gameObject.activeInHierarchy).ToArray();
			HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
			for(int i = 0; i < boxes.Length; i++)
				for(int j = i + 1; j < boxes.Length; j++)
					if((boxes[i].rigidbody != null || boxes[j].rigidbody != null) && Overlap(boxes[i], boxes[j])) touching.Add((boxes[i], boxes[j]));
			// Here any overlapping pair with a Rigidbody on either side gets OnTriggerEnter, once,
			// on the first step it overlaps. Unity sends it only when one collider is a trigger
			// and sends OnCollisionEnter otherwise.
			foreach((BoxCollider a, BoxCollider b) in touching.Where(pair => !contacts.Contains(pair)).ToArray()) {
				Send(a.gameObject, "OnTriggerEnter", b);
				Send(b.gameObject, "OnTriggerEnter", a);
			}
			contacts = touching;

			if(loading != null) {
				loading.progress = Math.Min(1f, loading.progress + 0.25f);
				if(loading.progress >= 1f) { loading.isDone = true; pendingLevel = loadingLevel; }
			}
			foreach(KeyValuePair<IEnumerator, Func<bool>> r in routines.ToArray()) {
				if(r.Value()) { routines.Remove(r); StartCoroutine(r.Key); }
			}

			// OnGUI runs once a step here, while Unity may call it several times a frame.
			foreach(MonoBehaviour b in Running()) Send(b, "OnGUI");
			keysDown.Clear();
			if(pendingLevel >= 0) { int level = pendingLevel; pendingLevel = -1; LoadLevel(level); }
		}

		// runs the coroutine to its next yield and keeps it until what it waits for is there
		internal static void StartCoroutine(IEnumerator routine) {
			if(!routine.MoveNext()) return;
			int now = steps;
			Func<bool> ready = () => steps > now;
			if(routine.Current is WaitForSeconds) {
				// A wait is rounded to whole steps. For example, 2 seconds wakes the routine 100
				// steps after it yielded.
				int wake = now + (int)Math.Round(((WaitForSeconds)routine.Current).seconds / fixedStep);
				ready = () => steps >= wake;
			}
			if(routine.Current is AsyncOperation) {
				AsyncOperation operation = (AsyncOperation)routine.Current;
				ready = () => operation.isDone;
			}
			routines.Add(new KeyValuePair<IEnumerator, Func<bool>>(routine, ready));
		}

		internal static void Send(GameObject target, string method, params object[] args) {
			foreach(MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToArray()) Send(b, method, args);
		}

		private static void Send(MonoBehaviour b, string method, params object[] args) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m == null) return;
			object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
			if(result is IEnumerator) StartCoroutine((IEnumerator)result);
		}

		private static MonoBehaviour[] Running() {
			return components.OfType<MonoBehaviour>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToArray();
		}

		private static bool Overlap(BoxCollider a, BoxCollider b) {
			Vector3 d = (a.transform.position + a.center) - (b.transform.position + b.center);
			return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y && Math.Abs(d.z) * 2 < a.size.z + b.size.z;
		}
	}
}
