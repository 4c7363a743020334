// Stand-ins for Unity 4's Time, Application, Input, Debug, Random and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static float now, delta, unscaledDelta, realtime, sinceLevelLoad;
		internal static bool inFixed;
		public static float time { get { return now; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		/// <summary>
		/// This stub returns the raw frame delta, unlike Unity, which smooths it over recent
		/// frames.
		/// </summary>
		public static float smoothDeltaTime { get { return delta; } }
		public static float fixedDeltaTime = 0.02f;
		public static float fixedTime { get; internal set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get { return realtime; } }
		public static float timeSinceLevelLoad { get { return sinceLevelLoad; } }
		public static int frameCount { get; internal set; }
		internal static void Reset() { now = delta = unscaledDelta = realtime = sinceLevelLoad = 0f; fixedTime = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// This stub returns fixed values for platform, internetReachability, isPlaying and
		/// isEditor, whatever the host; Unity reports the real platform, network state and play or
		/// editor state.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool runInBackground { get; set; }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour)))
				Engine.Call((MonoBehaviour)o, "OnApplicationQuit");
			PlayerPrefs.Save();
			Engine.quitRequested = true;
		}
		/// <summary>
		/// This stub only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public enum KeyCode { None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, A = 97, D = 100, S = 115, W = 119 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	/// <summary>Input as the host gives it: held keys, keys pressed this frame, axes, buttons, acceleration and touches.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly List<Touch> touchList = new List<Touch>();
		static int downFrame = -1;

		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; }

		public static bool GetKey(KeyCode key) { return held.Contains(key) || GetKeyDown(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key) && downFrame == Time.frameCount; }
		/// <summary>
		/// This stub always returns false, unlike Unity, which reports a key released during this
		/// frame.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		/// <summary>
		/// This stub returns true for as long as the button is held, unlike Unity, where it is true
		/// only in the frame of the press.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName); }
		/// <summary>
		/// GetButtonUp and the three mouse button queries always return false here and ignore their
		/// argument, unlike Unity, which reports the real button state.
		/// </summary>
		public static bool GetButtonUp(string buttonName) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		// ---- set by the host ----
		/// <summary>Presses a key for the next frame (GetKeyDown and GetKey are true during it).</summary>
		public static void PressKey(KeyCode key) { down.Clear(); down.Add(key); downFrame = Time.frameCount + 1; }
		public static void SetKey(KeyCode key, bool pressed) { if (pressed) held.Add(key); else held.Remove(key); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetButton(string buttonName, bool pressed) { if (pressed) buttons.Add(buttonName); else buttons.Remove(buttonName); }
		public static void SetTouches(params Touch[] t) { touchList.Clear(); touchList.AddRange(t); }
		internal static void Reset() { held.Clear(); down.Clear(); axes.Clear(); buttons.Clear(); touchList.Clear(); acceleration = Vector3.zero; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// The context is ignored in this stub; Unity uses it to highlight the object in the
		/// editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Engine.LogException(exception); }
		/// <summary>
		/// DrawRay, DrawLine and Break do nothing in this stub; in Unity they draw debug lines in
		/// the Scene view or pause the editor.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void Break() { }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);
		public static int seed { set { rng = new System.Random(value); } }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		/// <summary>
		/// This stub scales a random point of the cube from -1 to 1 by 0.57, so points are not
		/// spread evenly inside the unit sphere as Unity's are, and no coordinate passes 0.57.
		/// </summary>
		public static Vector3 insideUnitSphere { get { return new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)) * 0.57f; } }
		/// <summary>
		/// The same approach applies here with a square scaled by 0.7, so no coordinate passes 0.7,
		/// unlike Unity's even spread inside the unit circle.
		/// </summary>
		public static Vector2 insideUnitCircle { get { return new Vector2(Range(-1f, 1f), Range(-1f, 1f)) * 0.7f; } }
		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
	}


	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
