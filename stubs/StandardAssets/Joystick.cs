// Stand-in for Unity's Mobile standard-asset Joystick: an on-screen stick or button driven by the host's touches
// (Input touches inside touchZone, or the direct setters HostTouch and HostRelease).
using UnityEngine;

public class Joystick : MonoBehaviour
{
	// Stick position, each axis from -1 to 1 (zero when no finger is down).
	public Vector2 position = Vector2.zero;
	// Movement inside the dead zone reads as zero.
	public Vector2 deadZone = Vector2.zero;
	// Rescale what lies outside the dead zone back to the full -1..1 range.
	public bool normalize = false;
	// Taps made on the stick by the current finger.
	public int tapCount;
	// The stick's area on screen, in pixels; Input touches that start inside it drive the stick. Empty: setters only.
	public Rect touchZone = new Rect(0, 0, 0, 0);

	const int NoFinger = -1;
	const int HostFinger = -2;
	int fingerId = NoFinger;

	public bool IsFingerDown()
	{
		return fingerId != NoFinger;
	}

	// A finger lands on (or moves on) the stick at stickPosition, each axis from -1 (left/bottom) to 1.
	public void HostTouch(Vector2 stickPosition)
	{
		if (fingerId == NoFinger) tapCount++;
		fingerId = HostFinger;
		SetPosition(stickPosition);
	}

	// The finger lifts: the stick springs back to the centre.
	public void HostRelease()
	{
		fingerId = NoFinger;
		tapCount = 0;
		position = Vector2.zero;
	}

	void Update()
	{
		if (touchZone.width <= 0f || touchZone.height <= 0f || fingerId == HostFinger) return;

		if (fingerId != NoFinger)
		{
			for (int i = 0; i < Input.touchCount; ++i)
			{
				Touch t = Input.GetTouch(i);
				if (t.fingerId != fingerId) continue;
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) break;
				SetPosition(ZonePosition(t.position));
				return;
			}
			HostRelease();
			return;
		}

		for (int i = 0; i < Input.touchCount; ++i)
		{
			Touch t = Input.GetTouch(i);
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
			if (!touchZone.Contains(t.position)) continue;
			fingerId = t.fingerId;
			tapCount = Mathf.Max(1, t.tapCount);
			SetPosition(ZonePosition(t.position));
			return;
		}
	}

	// Screen point to -1..1 about the zone's centre.
	Vector2 ZonePosition(Vector2 screen)
	{
		Vector2 c = touchZone.center;
		return new Vector2((screen.x - c.x) / (touchZone.width / 2f), (screen.y - c.y) / (touchZone.height / 2f));
	}

	void SetPosition(Vector2 p)
	{
		position = new Vector2(ApplyDeadZone(p.x, deadZone.x), ApplyDeadZone(p.y, deadZone.y));
	}

	float ApplyDeadZone(float value, float dead)
	{
		value = Mathf.Clamp(value, -1f, 1f);
		float size = Mathf.Abs(value);
		if (size < dead) return 0f;
		if (normalize && dead < 1f) return Mathf.Sign(value) * (size - dead) / (1f - dead);
		return value;
	}
}
