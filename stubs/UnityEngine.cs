// Stand-in for the Unity engine: only the members the scripts in src/ call, plus the frame loop, the
// scene and the input that the start program and the tests drive. What the renderer and the speakers
// would show is written to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up => new Vector3(0, 1, 0);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static float Distance(Vector3 a, Vector3 b) =>
			MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

		/// <summary>
		/// The point t of the way from a to b, t clamped to 0..1.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public enum Space { World }

	public static class Time
	{
		public static float deltaTime => Engine.FrameTime;
	}

	public static class Input
	{
		static HashSet<string> pressed = new(), down = new();

		/// <summary>
		/// Presses a button or key for the next frame only.
		/// </summary>
		public static void Press(string name) => pressed.Add(name);

		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

		public static bool GetKeyDown(string name) => down.Contains(name);

		internal static void NextFrame() { down = pressed; pressed = new(); }

		internal static void Clear() { down = new(); pressed = new(); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class GameObject
	{
		public readonly string name;
		readonly List<Component> components = new();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public Transform transform => GetComponent<Transform>();

		public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		internal IEnumerable<MonoBehaviour> Behaviours => components.OfType<MonoBehaviour>();

		public void SetActive(bool value)
		{
			if (value != activeSelf)
				Engine.Show($"{name} {(value ? "shown" : "hidden")}");
			activeSelf = value;
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
		/// <summary>
		/// Rotation as angles in degrees about x, y and z.
		/// </summary>
		public Vector3 eulerAngles;
		Vector3 shownPosition, shownAngles;

		/// <summary>
		/// Turns by the given angles; exact for a turn about world up, the only one the scripts make.
		/// </summary>
		public void Rotate(Vector3 eulers, Space relativeTo) =>
			eulerAngles = new Vector3(eulerAngles.x + eulers.x, eulerAngles.y + eulers.y, eulerAngles.z + eulers.z);

		/// <summary>
		/// Prints position and rotation if they changed since the last call (the first call only notes them).
		/// </summary>
		internal void Report(bool print)
		{
			if (print && !(position.Equals(shownPosition) && eulerAngles.Equals(shownAngles)))
				Engine.Show($"{gameObject.name} position {position} rotation {eulerAngles}");
			shownPosition = position;
			shownAngles = eulerAngles;
		}
	}

	public class Animator : Component
	{
		public void SetTrigger(string name) => Engine.Show($"{gameObject.name} trigger {name}");
	}

	public class AudioSource : Component
	{
		public void Play() => Engine.Show($"{gameObject.name} sound");
	}

	public class MonoBehaviour : Component
	{
		const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal bool started;

		/// <summary>
		/// Runs the named IEnumerator method as a coroutine, its first step at once.
		/// </summary>
		public void StartCoroutine(string methodName) => Engine.Step((IEnumerator)Call(methodName));

		internal object Call(string methodName) => GetType().GetMethod(methodName, Methods, Type.EmptyTypes)?.Invoke(this, null);
	}

	/// <summary>
	/// The engine's part: the scene's objects, the clock and the frame loop.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> objects = new();
		static readonly List<(IEnumerator steps, double resume)> routines = new();
		static int frame;

		static double Now => frame * (double)FrameTime;

		/// <summary>
		/// Starts a new empty scene: no objects, no coroutines, the clock at zero.
		/// </summary>
		public static void NewScene()
		{
			objects.Clear();
			routines.Clear();
			Input.Clear();
			frame = 0;
		}

		/// <summary>
		/// Runs one frame: Start, FixedUpdate and Update of each script on an active object, then the
		/// coroutines whose wait is over; each second, the transforms that moved are printed.
		/// </summary>
		public static void Frame()
		{
			if (frame++ == 0)
				objects.ForEach(o => o.transform.Report(false));
			Input.NextFrame();
			foreach (var script in Scripts().Where(s => !s.started))
			{
				script.started = true;
				script.Call("Start");
			}
			foreach (var script in Scripts())
				script.Call("FixedUpdate");
			foreach (var script in Scripts())
				script.Call("Update");
			foreach (var routine in routines.ToArray())
				if (routine.resume <= Now + 1e-4)
				{
					routines.Remove(routine);
					Step(routine.steps);
				}
			if (frame % (int)Math.Round(1 / FrameTime) == 0)
				objects.ForEach(o => o.transform.Report(true));
		}

		static MonoBehaviour[] Scripts() => objects.Where(o => o.activeSelf).SelectMany(o => o.Behaviours).ToArray();

		internal static void Step(IEnumerator steps)
		{
			if (steps.MoveNext())
				routines.Add((steps, Now + ((steps.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		/// <summary>
		/// Writes one line of what would be seen or heard, with the game time; building a scene prints nothing.
		/// </summary>
		internal static void Show(string line)
		{
			if (frame > 0)
				Console.WriteLine($"{Now:0.00} {line}");
		}
	}
}
