// Stand-in for Unity's engine: the frame loop, coroutines, time, input, logging and the application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Runs frames in place of the engine's player loop, and holds what a host sets: the keys,
	/// axes, gamepads and mouse of the next frames, and the quit flag.
	/// </summary>
	public static class Host
	{
		public static float DeltaTime = 0.02f;
		public static bool QuitRequested;
		public static Vector3 MousePosition;
		public static string[] JoystickNames = new string[0];
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

		/// <summary>
		/// Every log line: its level ("Log", "Warning" or "Error"), its text and its context.
		/// </summary>
		public static event Action<string, string, Object> Logged;

		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
		internal static int frameCount;
		internal static double time;

		/// <summary>
		/// One frame with these keys held: input, Start, Update, coroutines, LateUpdate, the
		/// Rigidbody step, end-of-frame coroutines and destroys; then time advances by DeltaTime.
		/// </summary>
		public static void Frame(params KeyCode[] keys)
		{
			previous = held;
			held = new HashSet<KeyCode>(keys);
			frameCount++;

			foreach (Behaviour behaviour in Live())
				if (!behaviour.started && behaviour.isActiveAndEnabled)
				{
					behaviour.started = true;
					Lifecycle.Send(behaviour, "Start");
				}
			Send("Update");
			Coroutine.Step(false);
			Send("LateUpdate");
			foreach (Rigidbody body in components.OfType<Rigidbody>().ToArray())
				if (body.gameObject.activeInHierarchy)
				{
					body.transform.position += body.velocity * DeltaTime;
					body.velocity = Vector3.zero;
				}
			Coroutine.Step(true);
			while (destroyQueue.Count > 0)
			{
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				Object.DestroyNow(obj);
			}
			foreach (AudioSource source in components.OfType<AudioSource>().ToArray())
				source.Advance(DeltaTime);
			time += DeltaTime;
		}

		/// <summary>
		/// Destroys every object and clears time, input and the quit flag.
		/// </summary>
		public static void Reset()
		{
			foreach (Component component in components.ToArray())
			{
				component.gameObject.destroyed = true;
				component.destroyed = true;
			}
			components.Clear();
			destroyQueue.Clear();
			Coroutine.running.Clear();
			held.Clear();
			previous.Clear();
			Axes.Clear();
			JoystickNames = new string[0];
			MousePosition = Vector3.zero;
			frameCount = 0;
			time = 0;
			QuitRequested = false;
		}

		static Behaviour[] Live() => components.OfType<Behaviour>().Where(b => b.isActiveAndEnabled && b.awoken).ToArray();

		static void Send(string message)
		{
			foreach (Behaviour behaviour in Live())
				if (behaviour.started && behaviour.isActiveAndEnabled)
					Lifecycle.Send(behaviour, message);
		}

		internal static void Log(string level, object message, Object context)
		{
			string text = message?.ToString() ?? "Null";
			Console.WriteLine(level == "Log" ? text : level + ": " + text);
			Logged?.Invoke(level, text, context);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// A running routine: `yield return null` resumes next frame after Update, a Coroutine when it
	/// finishes, WaitForEndOfFrame at the frame's end.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		readonly MonoBehaviour _owner;
		readonly IEnumerator _routine;
		object _current;
		int _frame;
		bool _done;

		Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_routine = routine;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var coroutine = new Coroutine(owner, routine);
			running.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		internal static void Stop(MonoBehaviour owner) => running.RemoveAll(c => c._owner == (object)owner);

		internal static void Step(bool endOfFrame)
		{
			foreach (Coroutine coroutine in running.ToArray())
			{
				if (!running.Contains(coroutine))
					continue;
				bool ready = coroutine._current is WaitForEndOfFrame ? endOfFrame
					: !endOfFrame && (coroutine._current is Coroutine other ? other._done : coroutine._frame < Host.frameCount);
				if (ready)
					coroutine.Advance();
			}
		}

		void Advance()
		{
			bool more;
			try
			{
				more = _routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (more)
			{
				_current = _routine.Current;
				_frame = Host.frameCount;
				return;
			}
			_done = true;
			running.Remove(this);
			foreach (Coroutine waiting in running.Where(c => c._current == this).ToArray())
				waiting.Advance();
		}
	}

	public static class Time
	{
		public static float deltaTime => Host.DeltaTime;
		public static float time => (float)Host.time;
	}

	public static class Input
	{
		public static Vector3 mousePosition => Host.MousePosition;

		public static bool GetKey(KeyCode key) => Host.held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Host.held.Contains(key) && !Host.previous.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !Host.held.Contains(key) && Host.previous.Contains(key);
		public static float GetAxis(string axisName) => Host.Axes.TryGetValue(axisName, out float value) ? value : 0f;
		public static string[] GetJoystickNames() => Host.JoystickNames;
	}

	public static class Debug
	{
		public static void Log(object message, Object context = null) => Host.Log("Log", message, context);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message, Object context = null) => Host.Log("Warning", message, context);
		public static void LogError(object message, Object context = null) => Host.Log("Error", message, context);
	}

	public static class Random
	{
		static System.Random _random = new System.Random();

		public static void InitState(int seed) => _random = new System.Random(seed);

		/// <summary>
		/// Both bounds can be returned.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive)
			=> minInclusive + (maxInclusive - minInclusive) * (float)(_random.Next(0x1000001) / (double)0x1000000);

		public static int Range(int minInclusive, int maxExclusive)
			=> maxExclusive <= minInclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);
	}

	public static class Application
	{
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static bool isPlaying => true;

		public static void Quit() => Host.QuitRequested = true;
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		AltGr = 313,
		JoystickButton0 = 330,
		Joystick1Button0 = 350,
	}
}
