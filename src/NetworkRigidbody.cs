using System.Collections;
using UnityEngine;

public class NetworkRigidbody : Photon.MonoBehaviour
{		
	/// <summary>
	/// One received snapshot of the remote body, stamped with the sender's Photon send time.
	/// </summary>
	struct State
	{
		internal double timestamp;
		internal Vector3 pos;
		internal Vector3 velocity;
		internal Quaternion rot;
		internal Vector3 angularVelocity;
	}

	/// <summary>
	/// Index 0 always holds the newest state; each packet pushes older ones up one slot, so at most
	/// 20 are kept.
	/// </summary>
	private State[] m_BufferedState = new State[20]; // Saved states for the player position
    private int m_TimestampCount;					// Count values in state
	public bool deactivateNetwork = false;

	public double m_InterpolationBackTime = 0.15;	// How far in the past remote states are played back
	public double m_ExtrapolationLimit = 0.5;		// Maximum time to predict past the last received state


    public IEnumerator DeactivateNetWork(float _seconds)
    {
        deactivateNetwork = true;

        State state;
        state.timestamp = 0;
        state.pos = Vector3.zero;
        state.velocity = Vector3.zero;
        state.rot = Quaternion.identity;
        state.angularVelocity = Vector3.zero;

        for (int i = 0; i < m_BufferedState.Length; i++)
        {
            m_BufferedState[i] = state;
        }

        yield return new WaitForSeconds(_seconds);
        deactivateNetwork = false;
    }


	void Awake ()
	{
		if(photonView.isMine) {
            // Only remote copies replay the buffer; disabling the owner's component stops
            // FixedUpdate from overriding its local physics.
            this.enabled = false;
		}
	}

	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
        if (deactivateNetwork == true){return;}

		if (stream.isWriting)
		{
			Vector3 pos = transform.position;
			Quaternion rot = transform.rotation;
			Vector3 velocity = this.rigidbody.velocity;
			Vector3 angularVelocity = this.rigidbody.angularVelocity;

			// The write order here must match the read order below, or fields land in the wrong
			// variables.
			stream.Serialize(ref pos);
			stream.Serialize(ref velocity);
			stream.Serialize(ref rot);
			stream.Serialize(ref angularVelocity);
		}
		else
		{
			Vector3 pos = Vector3.zero;
			Vector3 velocity = Vector3.zero;
			Quaternion rot = Quaternion.identity;
			Vector3 angularVelocity = Vector3.zero;

			stream.Serialize(ref pos);
			stream.Serialize(ref velocity);
			stream.Serialize(ref rot);
			stream.Serialize(ref angularVelocity);

			// Shift buffer contents, oldest data erased, 18 becomes 19, ... , 0 becomes 1
			for (int i = m_BufferedState.Length - 1; i >= 1; i--)
			{
				m_BufferedState[i] = m_BufferedState[i - 1];
			}

			// Start to save at pos 0
			State state;
			state.timestamp = info.timestamp;
			state.pos = pos;
			state.velocity = velocity;
			state.rot = rot;
			state.angularVelocity = angularVelocity;
			m_BufferedState[0] = state;

			// Timestamp updated at every package
			m_TimestampCount = Mathf.Min(m_TimestampCount + 1, m_BufferedState.Length);


			// Check if states are in order
			for (int i = 0; i < m_TimestampCount-1; i++)
			{
				// Newer slots should never have smaller timestamps; out-of-order packets are only
				// logged, never reordered.
				if (m_BufferedState[i].timestamp < m_BufferedState[i + 1].timestamp)
					Debug.Log("State inconsistent");
			}
		}
	}


	void FixedUpdate ()
	{
        if (deactivateNetwork == true) { return; }

		// This is the time in the past which we have to execute the interpolation
		double currentTime = PhotonNetwork.time;
		// Playback lags network time so that two received states usually bracket the target.
		// Example: at time 10.00 with 0.15 the target is 9.85.
		double interpolationTime = currentTime - m_InterpolationBackTime;

		// We have a window of interpolationBackTime where we basically play 
		// By having interpolationBackTime the average ping, you will usually use interpolation.

		// Use interpolation if the target is greater than interpolationBackTime.
		if (m_BufferedState[0].timestamp > interpolationTime)
		{
			for (int i = 0; i < m_TimestampCount; i++)
			{
				// Find the state which matches the interpolation time or use last state
				if (m_BufferedState[i].timestamp <= interpolationTime || i == m_TimestampCount-1)
				{
					// the state one slot newer than the best playback state
					State rhs = m_BufferedState[Mathf.Max(i - 1, 0)];

					// The state one slot older than the best playback state
					State lhs = m_BufferedState[i];

					// Use the time between the two slots to determine if interpolation is necessary
					double length = rhs.timestamp - lhs.timestamp;
					float t = 0.0F;

					// When i is 0, lhs and rhs are the same slot, so t stays 0 rather than
					// dividing by a zero gap.
					if (length > 0.0001)
					{
						// Example: lhs at 9.80, rhs at 9.90, target 9.85 gives t = 0.5.
						t = (float)((interpolationTime - lhs.timestamp) / length);
					}

					// If t = 0, we are at the start of the movement 
					// If t = 1, we are at the end of the movement

					// if t=0 => lhs is used directly
					transform.position = Vector3.Lerp(lhs.pos, rhs.pos, t);
					Vector3 rotation = Quaternion.Slerp(lhs.rot, rhs.rot, t).eulerAngles;

 
					Vector3 velocity = Vector3.Lerp(lhs.velocity, rhs.velocity, t);
					velocity.y = 0.0f;
					this.rigidbody.velocity = velocity;

					rotation.z = 0;
					transform.rotation = Quaternion.Euler(rotation);

					this.rigidbody.angularVelocity = Vector3.Lerp(lhs.angularVelocity, rhs.angularVelocity, t);
					return;
				}
			}
		}
		else
		{
			// Use extrapolation from the newest state
			State ex = m_BufferedState[0];

			float extraTime = (float)(interpolationTime - ex.timestamp);
			// Beyond 0.5 s past the newest state the kart is left where it is.
			if (extraTime < m_ExtrapolationLimit)
			{
				// Angular speed is in radians per second. Example: 2 rad/s over 0.1 s turns about
				// 11.5 degrees around the spin axis.
				float angle = (extraTime * ex.angularVelocity.magnitude * Mathf.Rad2Deg);
				Quaternion rotStep = Quaternion.AngleAxis(angle, ex.angularVelocity);
				
				transform.position = ex.pos + ex.velocity * extraTime;

				Quaternion newRot = rotStep * ex.rot;
				Vector3 euler = newRot.eulerAngles;
				euler.z = 0;

				transform.rotation = Quaternion.Euler(euler);
				
				Vector3 exVelocity = ex.velocity;
				exVelocity.y = 0.0f;
				this.rigidbody.velocity = exVelocity;
				this.rigidbody.angularVelocity = ex.angularVelocity;
			}
		}
	}
}
