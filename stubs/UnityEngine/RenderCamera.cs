// Stand-in for Unity 4's Camera and Light: nothing is drawn, they keep their settings; Camera.main finds the
// enabled camera tagged "MainCamera".
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float fov = 60f;
		float order;

		public float fieldOfView { get { return fov; } set { fov = value; } }
		public float depth { get { return order; } set { order = value; } }

		// The first enabled camera on an active object tagged "MainCamera", or null.
		public static Camera main
		{
			get
			{
				foreach (Camera c in (Camera[])FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
	}

	public sealed class Light : Behaviour
	{
		Color lightColor = Color.white;
		float lightIntensity = 1f;
		float lightRange = 10f;

		public Color color { get { return lightColor; } set { lightColor = value; } }
		public float intensity { get { return lightIntensity; } set { lightIntensity = value; } }
		public float range { get { return lightRange; } set { lightRange = value; } }
	}
}
