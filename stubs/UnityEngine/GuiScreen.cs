// Stand-in for Unity's Screen, SleepTimeout, Handheld and Gizmos (a phone screen of 800x480 that keeps what is set;
// Gizmos draw nothing).
using System;

namespace UnityEngine
{
	public static class Screen
	{
		static int s_Width = 800;
		static int s_Height = 480;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static bool fullScreen { get; set; } = true;

		/// <summary>Seconds of no input before the screen dims, or a SleepTimeout constant.</summary>
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
			fullScreen = fullscreen;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
	}

	/// <summary>Editor-only drawing: does nothing here.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
