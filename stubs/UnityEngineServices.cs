// Stand-in for the rest of the Unity engine that the scripts call: time, input, prefs, animators, camera, sound, UI,
// pointer events and analytics. Devices and services print what they do; the host sets the input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		// Set by the host: the accelerometer, and the key pressed down this frame.
		public static Vector3 acceleration;
		public static KeyCode keyDown;
		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
	}

	public static class PlayerPrefs
	{
		static string FilePath { get { return Environment.GetEnvironmentVariable("ZOMBIE_HUNT_PREFS") ?? Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".zombie-hunt-prefs"); } }

		static Dictionary<string, int> Load()
		{
			if (!File.Exists(FilePath))
				return new Dictionary<string, int>();
			return File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Load().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application
	{
		public static event Action quitting;
		public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }

		public static void Quit()
		{
			Debug.Log("Application quits");
			if (quitting != null)
				quitting();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class Animator : Behaviour
	{
		Dictionary<int, int> parameters = new Dictionary<int, int>();
		/// <summary>
		/// string.GetHashCode can change between .NET runs, unlike Unity's hash, which is stable.
		/// </summary>
		public static int StringToHash(string name) { return name.GetHashCode(); }
		/// <summary>
		/// The trigger stays set until it is overwritten, unlike Unity, which clears it when a
		/// transition uses it.
		/// </summary>
		public void SetTrigger(int id) { parameters[id] = 1; }
		public void SetBool(int id, bool value) { parameters[id] = value ? 1 : 0; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public bool GetBool(int id) { return GetInteger(id) != 0; }
		public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }

		public int GetInteger(int id)
		{
			int value;
			return parameters.TryGetValue(id, out value) ? value : 0;
		}
	}

	public struct AnimatorStateInfo { }

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
	}

	public class Collision { public GameObject gameObject; }
	public class Rigidbody : Component { public bool isKinematic; }

	public class Camera : Behaviour
	{
		/// <summary>
		/// The camera's enabled flag is not checked, unlike Unity.
		/// </summary>
		public static Camera main { get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(); } }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public struct WebCamDevice { public string name; }

	// A device: there is none here.
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices = new WebCamDevice[0];
		public WebCamTexture() { }
		public WebCamTexture(string deviceName) { }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Material : Object { public Texture mainTexture; }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public void PlayOneShot(AudioClip clip) { Debug.Log("Sound: " + clip.name); }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public class SerializeField : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text; }
	public class Image : MonoBehaviour { public Color color; }

	public class RawImage : MonoBehaviour
	{
		public Texture texture;
		public Material material = new Material();
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 pressPosition;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) { Debug.Log("Analytics event: " + customEventName); }
	}
}
