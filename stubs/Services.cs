// Stand-in for the Unity engine's services and built-in components: time, screen, input, saved
// preferences, simple physics, lights, sound and the legacy GUI, with no rendering. Game Center
// sign-in is a stand-in too: it always answers that the user is not signed in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Every frame lasts exactly 1/60 s, whereas Unity measures each frame's real duration.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width, height, sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum RuntimePlatform { WindowsEditor, OSXEditor, IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform;
		/// <summary>The scene is loaded at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.pendingScene = index; }
		/// <summary>
		/// The URL is only printed here, where Unity would open it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	}

	public class Camera : Behaviour
	{
		public float orthographicSize;
		public static Camera main
		{
			get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}
	}

	public enum KeyCode { Return, A, D, RightArrow, LeftArrow }
	public enum TouchPhase { Began }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The host queues keys, touches and mouse presses; each frame takes what was queued.</summary>
	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
		static List<Touch> nextTouches = new List<Touch>();
		static Vector3? nextMouse;
		static bool mouseDown;
		static int fingers;

		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration;

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		public static void Press(KeyCode key) { nextDown.Add(key); }
		public static void Release(KeyCode key) { nextUp.Add(key); }
		public static void AddTouch(Vector2 position) { nextTouches.Add(new Touch { fingerId = fingers++, position = position, phase = TouchPhase.Began }); }
		public static void Click(Vector2 position) { nextMouse = new Vector3(position.x, position.y, 0f); }

		internal static void Reset()
		{
			nextDown.Clear(); nextUp.Clear(); nextTouches.Clear();
			nextMouse = null;
			acceleration = Vector3.zero;
			NextFrame();
		}

		internal static void NextFrame()
		{
			(down, nextDown) = (nextDown, down);
			(up, nextUp) = (nextUp, up);
			nextDown.Clear(); nextUp.Clear();
			touches = nextTouches.ToArray();
			nextTouches.Clear();
			mouseDown = nextMouse.HasValue;
			if (mouseDown) mousePosition = nextMouse.Value;
			nextMouse = null;
			if (EventSystem.current)
				foreach (Touch t in touches) EventSystem.current.Press(t.position);
		}
	}

	/// <summary>Integers kept in a text file of key=value lines, written on each SetInt.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();
		static string path;

		public static void Open(string file)
		{
			path = file;
			values = File.Exists(file)
				? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
				: new Dictionary<string, int>();
		}

		public static int GetInt(string key) { return values.TryGetValue(key, out int v) ? v : 0; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Social
	{
		public class LocalUser
		{
			public void Authenticate(Action<bool> callback) { callback(false); }
		}

		public static LocalUser localUser = new LocalUser();
		public static void ShowLeaderboardUI() { Console.WriteLine("ShowLeaderboardUI"); }
	}

	/// <summary>A box of the given size around its transform.</summary>
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// The controller moves by the full motion with no collision, unlike Unity's
		/// CharacterController.Move.
		/// </summary>
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
	}

	public class Light : Behaviour { }

	public class Material : Object
	{
		public Vector2 mainTextureScale = new Vector2(1f, 1f), mainTextureOffset;
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
		}
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only a flag is set, and nothing ends playback, so isPlaying stays true until Stop; in
		/// Unity a non-looping clip stops by itself at its end.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("Sound " + clip + " at " + position); }
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class GUIText : Behaviour { }
}
