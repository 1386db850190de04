// Stand-in for the Unity engine's objects and frame loop: the host builds the scene, then calls Engine.Step a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }
		public static void Destroy(Object obj) { Engine.doomed.Add(obj); }
		public static void Destroy(Object obj, float t) { Engine.Schedule(t, () => Destroy(obj)); }

		// There is one scene, never unloaded.
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>
		/// The clone keeps the original's name, unlike Unity, which adds "(Clone)". Fields that
		/// point to other objects in the copied hierarchy are not remapped to the copies, unlike in
		/// Unity.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Engine.Awaken(Clone(original as GameObject ?? (original as Component).gameObject, null, map));
			return (T)map[original];
		}

		static GameObject Clone(GameObject go, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = (GameObject)go.MemberwiseClone();
			map[go] = copy;
			Engine.objects.Add(copy);
			copy.components = go.components.Select(c => (Component)(map[c] = (Component)c.MemberwiseClone())).ToList();
			copy.components.ForEach(c => c.gameObject = copy);
			foreach (MonoBehaviour b in copy.components.OfType<MonoBehaviour>())
				b.awoken = b.started = false;
			copy.transform = (Transform)map[go.transform];
			copy.transform.children = new List<Transform>();
			copy.transform.parent = parent;
			foreach (Transform child in go.transform.children)
				Clone(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; internal set; }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Awaken(this);
		}
		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray(); }

		// A RectTransform takes the place of the Transform, as in Unity.
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			if (c is Transform)
			{
				components.Remove(transform);
				transform = c as Transform;
			}
			components.Add(c);
			Engine.Awaken(this);
			return c;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// A method that no behaviour has is skipped silently, unlike Unity, which logs an error by
		/// default.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		/// <summary>
		/// Inactive children are included, unlike Unity's default, which leaves them out.
		/// </summary>
		public T[] GetComponentsInChildren<T>() { return gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray(); }
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Parent scale is ignored here, unlike Unity, which applies localScale.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
	}

	public class RectTransform : Transform { public Vector2 anchoredPosition; }
	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool Runs { get { return awoken && enabled && !destroyed && gameObject.activeInHierarchy; } }
		public void Invoke(string methodName, float time) { Engine.Schedule(time, () => Engine.Call(this, methodName), this); }
		public void StartCoroutine(string methodName) { Engine.Resume(this, methodName, (IEnumerator)Engine.Call(this, methodName)); }
		public void StopCoroutine(string methodName) { Engine.Stop(this, methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		static List<Timer> timers = new List<Timer>();
		static bool loaded;
		static int frame;
		class Timer { public MonoBehaviour owner; public string routine; public int frame; public float time; public bool endOfFrame; public Action action; }

		public static void Reset()
		{
			objects.Clear();
			timers.Clear();
			loaded = false;
			frame = 0;
			Time.time = 0;
			Input.acceleration = new Vector3();
			CrossPlatformInputManager.axes.Clear();
			SensorHelper.Reset();
		}

		// One frame: Awake for the scene at the first, Start, Update, coroutines and Invokes, the frame's end, Destroy.
		public static void Step(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			if (!loaded)
			{
				loaded = true;
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null)
						Awaken(go);
			}
			MonoBehaviour[] behaviours = objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour b in behaviours)
				if (b.Runs && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in behaviours)
				if (b.Runs && b.started)
					Call(b, "Update");
			RunTimers(false);
			RunTimers(true);
			foreach (Object o in doomed.ToArray())
				Kill(o);
			doomed.Clear();
			Input.keyDown = KeyCode.None;
		}

		internal static void Awaken(GameObject go)
		{
			if (!loaded || !go.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
			foreach (Transform child in go.transform.children.ToArray())
				Awaken(child.gameObject);
		}

		internal static object Call(MonoBehaviour b, string methodName, params object[] args)
		{
			MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null || b.destroyed ? null : m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Schedule(float delay, Action action, MonoBehaviour owner = null)
		{
			timers.Add(new Timer { owner = owner, frame = frame + 1, time = Time.time + delay, action = action });
		}

		internal static void Resume(MonoBehaviour owner, string routine, IEnumerator e)
		{
			if (!e.MoveNext())
				return;
			WaitForSeconds wait = e.Current as WaitForSeconds;
			bool endOfFrame = e.Current is WaitForEndOfFrame;
			timers.Add(new Timer { owner = owner, routine = routine, frame = endOfFrame ? frame : frame + 1, time = wait == null ? 0 : Time.time + wait.seconds, endOfFrame = endOfFrame, action = () => Resume(owner, routine, e) });
		}
		internal static void Stop(MonoBehaviour owner, string routine) { timers.RemoveAll(t => t.owner == owner && t.routine == routine); }

		static void RunTimers(bool endOfFrame)
		{
			foreach (Timer t in timers.ToArray())
				if (t.endOfFrame == endOfFrame && t.frame <= frame && t.time <= Time.time && timers.Remove(t))
					t.action();
		}

		static void Kill(Object o)
		{
			if (o.destroyed)
				return;
			o.destroyed = true;
			GameObject go = o as GameObject;
			if (go == null)
				return;
			objects.Remove(go);
			go.transform.parent = null;
			go.components.ForEach(c => c.destroyed = true);
			timers.RemoveAll(t => t.owner != null && t.owner.gameObject == go);
			foreach (Transform child in go.transform.children.ToArray())
				Kill(child.gameObject);
		}
	}
}
