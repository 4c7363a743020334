using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Unity's part of the game: builds scene 0, loads the main menu, runs the frames and turns
	/// typed commands into a player's taps, keys and time.
	/// </summary>
	public class GameHost
	{
		readonly TextWriter output;

		public GameHost(TextWriter output = null) { this.output = output ?? Console.Out; }

		/// <summary>Starts the game as the player does: scene 0's persistent objects, then the main menu.</summary>
		public void Start()
		{
			Engine.Reset();
			PhotonHost.Reset();
			Scenes.Register();
			Application.LoadLevel(0);
			Frames(1);
			Application.LoadLevel(Singleton.SCENE_MENU);
			Frames(2);
		}

		/// <summary>Ends the run as closing the app does: the prefs are saved.</summary>
		public void Stop() { PlayerPrefs.Save(); }

		public void Frames(int n, float frameTime = Engine.FrameTime) { for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Frame(frameTime); }

		public void Run(TextReader input)
		{
			string line;
			while (!Engine.quitRequested && (line = input.ReadLine()) != null) Do(line);
		}

		/// <summary>Runs one command line, echoed first.</summary>
		public void Do(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return;
			output.WriteLine("> " + line);
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring(words[0].Length).Trim();
			switch (words[0])
			{
				case "load":
					int level;
					if (int.TryParse(rest, out level)) Application.LoadLevel(level); else Application.LoadLevel(rest);
					Frames(2);
					break;
				case "press":
					GameObject target = Find(rest);
					if (target == null) { output.WriteLine("no active object " + rest); break; }
					NGUIHost.Tap(target);
					Frames(2);
					break;
				case "type":
					string name = words[1];
					GameObject field = Find(name);
					UIInput input = field != null ? field.GetComponent<UIInput>() : null;
					if (input == null) { output.WriteLine("no active UIInput " + name); break; }
					input.HostType(rest.Substring(name.Length).Trim());
					Frames(2);
					break;
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
					Frames(2);
					break;
				case "axis":
					// A finger on an EasyJoystick (x, and y if given) or else an input axis held.
					float[] xy = Numbers(words.Skip(2), 2);
					GameObject stick = GameObject.Find(words[1]);
					if (stick != null && stick.GetComponent<EasyJoystick>() != null) stick.GetComponent<EasyJoystick>().HostSetAxis(new Vector2(xy[0], xy[1]));
					else Input.SetAxis(words[1], xy[0]);
					break;
				case "button":
					// A finger held on an EasyButton, on an NGUI button (a side button, FIRE...), or else an input button held.
					GameObject held = GameObject.Find(words[1]);
					if (held != null && held.GetComponent<EasyButton>() != null) held.GetComponent<EasyButton>().HostSetPressed(words[2] == "on");
					else if (held != null && held.GetComponent<Collider>() != null) NGUIHost.Press(held, words[2] == "on");
					else Input.SetButton(words[1], words[2] == "on");
					break;
				case "tilt":
					// The phone's tilt as its accelerometer reads it, in g: X (right +), Y, Z; missing ones are 0.
					float[] g = Numbers(words.Skip(1), 3);
					Input.acceleration = new Vector3(g[0], g[1], g[2]);
					break;
				case "wait":
					Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime));
					break;
				case "frames":
					// frames N SECONDS: frames of that length, as a slow device runs them.
					Frames(int.Parse(words[1]), words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : Engine.FrameTime);
					break;
				case "gui":
					int eq = rest.IndexOf(" = ");
					if (eq > 0) { GuiHost.pendingText[rest.Substring(0, eq)] = rest.Substring(eq + 3); Frames(2); break; }
					GuiHost.pendingPress = rest;
					Frames(2);
					if (GuiHost.pendingPress != null) { output.WriteLine("no OnGUI button " + rest); GuiHost.pendingPress = null; }
					break;
				case "trigger":
					Trigger(words[1], words[2]);
					break;
				case "add":
				case "enable":
					Component(words[0], Words(rest));
					break;
				case "show":
					Show();
					break;
				case "prefs":
					PlayerPrefs.Save();
					foreach (string l in PlayerPrefs.Lines()) output.WriteLine(l);
					break;
				case "peer":
					if (words.Length > 2) { PeerDrives(words[1], words[2]); break; }
					PhotonHost.AddPeer(rest.Length > 0 ? rest : "Peer");
					Frames(2);
					break;
				case "answer":
					if (!RateUsHost.Answer(rest)) output.WriteLine(RateUsHost.IsOpen ? "no answer " + rest + ": rated, remind or declined" : "no open dialog");
					Frames(2);
					break;
				default:
					output.WriteLine("unknown command " + words[0]);
					break;
			}
		}

		static GameObject Find(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go != null) return go;
			// A button whose name differs in case or spacing is still the one the player sees.
			go = Engine.Scene().FirstOrDefault(g => g.activeInHierarchy && string.Equals(g.name, path, StringComparison.OrdinalIgnoreCase));
			if (go != null) return go;
			// Cells cloned from one prefab share a name: such a cell is tapped by the text it shows.
			UILabel shown = Engine.Scene().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UILabel>()).FirstOrDefault(l => l != null && l.text == path);
			for (Transform t = shown != null ? shown.transform : null; t != null; t = t.parent) if (t.GetComponent<Collider>() != null) return t.gameObject;
			return null;
		}

		void Trigger(string a, string b)
		{
			GameObject mover = Find(a), trigger = Find(b);
			if (mover == null || trigger == null) { output.WriteLine("no active object " + (mover == null ? a : b)); return; }
			Vector3 was = mover.transform.position;
			mover.transform.position = trigger.transform.position;
			// Two fixed steps on it, as a kart driving through gets: OnTriggerEnter, then OnTriggerStay.
			FixedSteps(2);
			if (mover) mover.transform.position = was;
			// One step off it (OnTriggerExit): a frame of 1/60 s may hold no step of 0.02 s.
			FixedSteps(1);
		}

		static void FixedSteps(int n)
		{
			float step = Time.fixedTime;
			for (int i = 0; i < 10 && Time.fixedTime < step + (n - 0.5f) * Time.fixedDeltaTime; i++) Engine.Frame();
		}

		// The first n numbers of the words, 0 for each missing one.
		static float[] Numbers(IEnumerable<string> words, int n)
		{
			return words.Select(w => float.Parse(w, CultureInfo.InvariantCulture)).Concat(new float[n]).Take(n).ToArray();
		}

		// peer NAME OBJECT: from now on the peer's client writes that object's place as its kart's.
		void PeerDrives(string name, string place)
		{
			GameObject kart = Find(name), to = Find(place);
			PhotonView view = kart != null ? kart.GetPhotonView() : null;
			if (view == null || view.isMine || to == null) { output.WriteLine(to == null ? "no active object " + place : "no peer's kart " + name); return; }
			Scenes.PeerDrives(kart, to.transform);
		}

		// The words after a command; a backslash keeps a space inside a name (UI\ Root).
		static List<string> Words(string text)
		{
			return text.Replace("\\ ", "\0").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(w => w.Replace("\0", " ")).ToList();
		}

		// add NAME COMPONENT [FIELD=VALUE ...]: the script with its inspector values, set before its Awake as a scene load
		// does; a value names a number, flag, enum, text, or an object (active or not, under NAME first) whose component
		// of the field's type goes in. enable NAME COMPONENT on|off: the component's checkbox.
		void Component(string verb, List<string> args)
		{
			GameObject go = args.Count > 1 ? Find(args[0]) : null;
			Type t = go != null ? Engine.FindType(args[1]) : null;
			if (go == null || t == null) { output.WriteLine(go == null ? "no active object " + args.FirstOrDefault() : "no component " + args[1]); return; }
			if (verb == "add")
				Engine.Build(() =>
				{
					Component c = go.AddComponent(t);
					foreach (string pair in args.Skip(2))
					{
						string[] kv = pair.Split(new[] { '=' }, 2);
						FieldInfo f = t.GetField(kv[0]);
						object value = f != null && kv.Length == 2 ? Value(go, f.FieldType, kv[1]) : null;
						if (value == null) output.WriteLine("cannot set " + pair); else f.SetValue(c, value);
					}
				});
			else
			{
				Component c = go.GetComponent(t);
				PropertyInfo on = c != null ? t.GetProperty("enabled") : null;
				if (on == null) { output.WriteLine(args[0] + " has no " + args[1] + " to switch"); return; }
				on.SetValue(c, args.Count < 3 || args[2] == "on");
			}
			Frames(2);
		}

		static object Value(GameObject go, Type type, string text)
		{
			if (type == typeof(string)) return text;
			try
			{
				if (type.IsEnum) return Enum.Parse(type, text, true);
				if (type.IsPrimitive) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			}
			catch (Exception) { return null; }
			// As the inspector takes any object, an inactive one too: under NAME first, then the whole scene.
			Transform under = go.transform.Find(text) ?? go.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == text);
			GameObject named = under != null ? under.gameObject : Find(text) ?? Engine.Scene().FirstOrDefault(g => g.name == text || PathOf(g.transform).EndsWith("/" + text));
			if (named == null) return null;
			return type == typeof(GameObject) ? named : (object)named.GetComponent(type);
		}

		static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

		/// <summary>The scene as the player sees it: labels, sprites, panels and the OnGUI controls.</summary>
		public void Show()
		{
			output.WriteLine("scene " + Application.loadedLevel + " " + Application.loadedLevelName);
			foreach (GameObject g in Engine.Scene().Where(g => g.activeInHierarchy))
			{
				UIPanel panel = g.GetComponent<UIPanel>();
				if (panel != null) output.WriteLine("panel " + PathOf(g.transform));
				UILabel label = g.GetComponent<UILabel>();
				if (label != null && label.enabled) output.WriteLine("label " + PathOf(g.transform) + ": " + label.text);
				UISprite sprite = g.GetComponent<UISprite>();
				if (sprite != null && sprite.enabled) output.WriteLine("sprite " + PathOf(g.transform) + ": " + sprite.spriteName);
				UISlider slider = g.GetComponent<UISlider>();
				if (slider != null) output.WriteLine("slider " + PathOf(g.transform) + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
			}
			foreach (string c in GuiHost.lastPass) output.WriteLine("gui " + c);
		}
	}
}
