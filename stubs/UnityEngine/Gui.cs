// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUILayoutOption) and the TextAnchor enum.
// Nothing is drawn on a screen: each control is recorded in GuiHost.drawn, and GuiHost supplies the presses and typing.
using System;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight,
		MiddleLeft, MiddleCenter, MiddleRight,
		LowerLeft, LowerCenter, LowerRight
	}

	public static class GUI
	{
		/// <summary>True once a control has changed its value (a press or an edit) in this frame's OnGUI pass.</summary>
		public static bool changed { get; set; }

		public static void Label(Rect position, string text) { GuiHost.Label(text); }
		public static bool Button(Rect position, string text) { return GuiHost.Button(text); }
		public static string TextField(Rect position, string text) { return GuiHost.TextField(text); }
	}

	/// <summary>A layout option such as GUILayout.Width(150); kept but not used to lay anything out.</summary>
	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly float value;
		internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
	}

	/// <summary>Automatic layout: the groups only nest; controls are recorded in drawing order.</summary>
	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }

		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Space(float pixels) { }

		public static void Label(string text, params GUILayoutOption[] options) { GuiHost.Label(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GuiHost.Button(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GuiHost.TextField(text); }
	}
}
