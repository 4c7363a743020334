// Host-side hooks of the OnGUI stand-in (Unity's immediate-mode GUI has no such API): what the OnGUI pass drew,
// and the button press or typing the player gives it.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GuiHost
	{
		/// <summary>Every control drawn since BeginFrame, as "Kind: text" (e.g. "Button: Start server").</summary>
		public static List<string> drawn = new List<string>();

		/// <summary>The last complete OnGUI pass, for the host's `show`. Read between frames, this is the pass of
		/// the frame that just ran (so a press made in that frame already shows its effect on later controls).</summary>
		public static List<string> lastPass { get { return new List<string>(drawn); } }

		/// <summary>The OnGUI pass of the frame before the last one, kept by BeginFrame.</summary>
		public static List<string> previousPass = new List<string>();

		/// <summary>Set by the host's `gui TEXT`: the first Button drawn with exactly this text returns true once,
		/// then this goes back to null. It stays set while no such button is drawn.</summary>
		public static string pendingPress;

		/// <summary>Typing into a TextField: key = the field's current text, or the text of the Label drawn just
		/// before it in the same pass (e.g. "JOIN ROOM:"); value = the new text. The field returns the new text
		/// once (GUI.changed becomes true) and the entry is removed.</summary>
		public static Dictionary<string, string> pendingText = new Dictionary<string, string>();

		static string lastLabel;

		/// <summary>Called by the core before each frame's OnGUI pass: keeps the finished pass and starts a new one.</summary>
		public static void BeginFrame()
		{
			previousPass = drawn;
			drawn = new List<string>();
			lastLabel = null;
			GUI.changed = false;
		}

		internal static void Label(string text)
		{
			drawn.Add("Label: " + text);
			lastLabel = text;
		}

		internal static bool Button(string text)
		{
			drawn.Add("Button: " + text);
			lastLabel = null;
			if (pendingPress == null || pendingPress != text) return false;
			pendingPress = null;
			GUI.changed = true;
			return true;
		}

		internal static string TextField(string text)
		{
			string key = null;
			if (text != null && pendingText.ContainsKey(text)) key = text;
			else if (lastLabel != null && pendingText.ContainsKey(lastLabel)) key = lastLabel;
			lastLabel = null;
			if (key != null)
			{
				text = pendingText[key];
				pendingText.Remove(key);
				GUI.changed = true;
			}
			drawn.Add("TextField: " + text);
			return text;
		}
	}
}
