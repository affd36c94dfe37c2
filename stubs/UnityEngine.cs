// Stand-in for the Unity 4 engine (UnityEngine): only the members the scripts, the example and
// ScreenshotManager call. It renders nothing: the "screen" is the list of visible GUI elements.
// Player at the end holds the host's own entries (scenes, frames, touches), which are not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class HideInInspector : Attribute { }

	public class WaitForEndOfFrame { }

	public class Object
	{
		public virtual string name { get; set; } = "";
		/// <summary>
		/// The body is empty, so nothing is removed, unlike Unity, where the object is destroyed at
		/// the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) { }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Player.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			// Neither Awake nor OnEnable runs here, and Start waits for the next Player.Frame,
			// whereas Unity calls Awake and OnEnable inside AddComponent.
			T component = new T { gameObject = this };
			// Unity's serializer leaves public string fields empty rather than null.
			foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(string) && f.GetValue(component) == null))
			{
				field.SetValue(component, "");
			}
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Only OnEnable is called, only on this object's own behaviours (enabled or not), and only
		/// when the object becomes active in the hierarchy. Unity also calls OnEnable on the
		/// enabled behaviours of children that become active, and calls OnDisable on deactivation.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy)
			{
				foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>()) Player.Call(behaviour, "OnEnable");
			}
		}

		public static GameObject Find(string name) { return Player.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } }
		public Transform transform { get { return gameObject.transform; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			// The old parent keeps this transform in its children list, and a null value throws
			// here, unlike Unity, where setting parent to null detaches the transform.
			set { parentTransform = value; value.children.Add(this); }
		}

		public Transform GetChild(int index) { return children[index]; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Player.Run(routine); }

		public void StartCoroutine(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			StartCoroutine((IEnumerator)method.Invoke(this, new[] { value }));
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// transform.position places the element as a fraction of the screen; pixelInset offsets and sizes it.
		public Rect GetScreenRect()
		{
			return new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}

		public bool HitTest(Vector2 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		public Vector2 pixelOffset;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		byte[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Nothing is rendered, so the screen read back is blank.
		public void ReadPixels(Rect source, int destX, int destY) { }

		public byte[] EncodeToJPG()
		{
			MemoryStream stream = new MemoryStream();
			new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, 75);
			return stream.ToArray();
		}

		public bool LoadImage(byte[] data)
		{
			ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlue);
			width = image.Width;
			height = image.Height;
			pixels = image.Data;
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// A plain field that stays null until something assigns it, unlike Unity, where
		/// Camera.main is a read-only property that finds the enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main;
		public RenderTexture targetTexture;

		/// <summary>
		/// The empty body draws nothing and leaves targetTexture untouched, unlike Unity, which
		/// renders the camera's view.
		/// </summary>
		public void Render() { }

		// A perspective projection from the camera's position, looking down +z with a 60 degree field of view.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float x = position.x - transform.position.x, y = position.y - transform.position.y, z = position.z - transform.position.z;
			float focal = Screen.height / 2f / (float)Math.Tan(Math.PI / 6);
			return new Vector3(Screen.width / 2f + x / z * focal, Screen.height / 2f + y / z * focal, z);
		}
	}

	public class GUIStyle { }

	public class GUISkin
	{
		public GUIStyle textField;
	}

	public static class GUI
	{
		static GUISkin currentSkin = new GUISkin();
		static string nextControlName = "", focusedControl = "";

		public static GUISkin skin
		{
			get { return currentSkin; }
			set { currentSkin = value ?? new GUISkin(); }
		}

		public static void FocusControl(string name) { focusedControl = name; }
		public static void SetNextControlName(string name) { nextControlName = name; }

		public static string TextField(Rect position, string text, int maxLength)
		{
			if (nextControlName != "" && nextControlName == focusedControl)
			{
				foreach (char c in Input.inputString) text = c == '\b' ? text.Substring(0, Math.Max(0, text.Length - 1)) : text + c;
			}
			if (text.Length > maxLength) text = text.Substring(0, maxLength);
			Player.controls.Add("TextField " + nextControlName + ": " + text);
			nextControlName = "";
			return text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (Input.touchCount > 0)
			{
				// GUI coordinates run down from the top of the screen.
				Vector2 touch = new Vector2(Input.GetTouch(0).position.x, Screen.height - Input.GetTouch(0).position.y);
				if (position.Contains(touch)) value = leftValue + (touch.x - position.x) / position.width * (rightValue - leftValue);
			}
			Player.controls.Add("HorizontalSlider: " + value);
			return value;
		}
	}

	public enum TouchPhase { Began, Stationary }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { Space }

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static string inputString = "";
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		// The keyboard is what is typed: a space typed in the frame is the Space key going down.
		public static bool GetKeyDown(KeyCode key) { return inputString.Contains(' '); }
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1;
	}

	public enum SystemLanguage { English, French, German, Italian, Spanish }

	public static class Application
	{
		public static string loadedLevelName = "";
		public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "persistentDataPath")).FullName;
		public static SystemLanguage systemLanguage = Language(Environment.GetEnvironmentVariable("LANG") ?? "");

		static SystemLanguage Language(string lang)
		{
			return lang.StartsWith("fr") ? SystemLanguage.French : lang.StartsWith("it") ? SystemLanguage.Italian
				: lang.StartsWith("de") ? SystemLanguage.German : lang.StartsWith("es") ? SystemLanguage.Spanish : SystemLanguage.English;
		}

		public static void LoadLevel(string name) { Player.levelToLoad = name; }
		/// <summary>
		/// The URL is only printed, whereas Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public class WWWForm
	{
		internal Dictionary<string, string> fields = new Dictionary<string, string>();
		internal Dictionary<string, (byte[] contents, string fileName)> files = new Dictionary<string, (byte[], string)>();

		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { files[fieldName] = (contents, fileName); }
	}

	/// <summary>
	/// The host's entries: scenes built in code, the frame loop and the controls OnGUI drew last frame.
	/// </summary>
	public static class Player
	{
		class Routine
		{
			public IEnumerator steps;
			public bool endOfFrame;
			public int frame;
		}

		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		public static List<string> controls = new List<string>();
		internal static string levelToLoad;
		static List<Routine> routines = new List<Routine>();
		static int frame;

		public static void Load(string name)
		{
			Console.WriteLine("LoadLevel " + name);
			foreach (MonoBehaviour behaviour in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.started)) Call(behaviour, "OnDestroy");
			objects.Clear();
			routines.Clear();
			Application.loadedLevelName = name;
			scenes[name]();
		}

		public static void Frame(string inputString, params Touch[] touches)
		{
			frame++;
			Input.inputString = inputString;
			Input.touches = touches;
			Time.deltaTime = Time.timeScale / 60f;
			foreach (MonoBehaviour behaviour in Live().Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			Each("Update");
			Resume(false);
			controls.Clear();
			Each("OnGUI");
			Resume(true);
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				Load(name);
			}
		}

		static List<MonoBehaviour> Live()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour behaviour in Live().Where(b => b.started)) Call(behaviour, method);
		}

		// An exception in one script is printed and the frame goes on.
		internal static void Call(MonoBehaviour behaviour, string method)
		{
			MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try
			{
				info?.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}

		internal static void Run(IEnumerator steps)
		{
			Routine routine = new Routine { steps = steps };
			routines.Add(routine);
			Step(routine);
		}

		// yield return null resumes on the next frame after Update, WaitForEndOfFrame after OnGUI.
		static void Resume(bool endOfFrame)
		{
			foreach (Routine routine in routines.Where(r => r.endOfFrame == endOfFrame && (endOfFrame || r.frame < frame)).ToList())
			{
				if (routines.Contains(routine)) Step(routine);
			}
		}

		static void Step(Routine routine)
		{
			try
			{
				if (routine.steps.MoveNext())
				{
					routine.endOfFrame = routine.steps.Current is WaitForEndOfFrame;
					routine.frame = frame;
					return;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			routines.Remove(routine);
		}
	}
}
