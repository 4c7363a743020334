using System;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Builds an object as the editor would hold it: its name, tag, parent, active state and
	/// components with their inspector values, so that a scene reads as the list of its objects.
	/// </summary>
	public static class Make
	{
		public static GameObject O(string name, GameObject parent = null, string tag = null, bool active = true, float x = 0f, float y = 0f, float z = 0f)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			if (tag != null) go.tag = tag;
			go.transform.localPosition = new Vector3(x, y, z);
			if (!active) go.SetActive(false);
			return go;
		}

		public static GameObject With<T>(this GameObject go, Action<T> set = null) where T : Component
		{
			T c = go.GetComponent<T>() is Transform ? go.GetComponent<T>() : go.AddComponent<T>();
			if (set != null) set(c);
			return go;
		}

		public static T Get<T>(this GameObject go) where T : Component { return go.GetComponent<T>(); }

		/// <summary>A UILabel object with its text.</summary>
		public static GameObject Label(string name, GameObject parent, string text = "", bool active = true)
		{
			return O(name, parent, active: active).With<UILabel>(l => l.text = text);
		}

		/// <summary>A UISprite object with its sprite.</summary>
		public static GameObject Sprite(string name, GameObject parent, string sprite = "", bool active = true)
		{
			return O(name, parent, active: active).With<UISprite>(s => s.spriteName = sprite);
		}

		/// <summary>A button: a collider to tap and a background sprite, with its scripts.</summary>
		public static GameObject Button(string name, GameObject parent, bool active = true)
		{
			GameObject go = O(name, parent, active: active).With<BoxCollider>();
			Sprite("Background", go);
			return go;
		}
	}
}
