using UnityEngine;

/// <summary>
/// Turns the object toward the main camera, either every frame or on a staggered timer.
/// </summary>
public class CameraFacingBillboard : MonoBehaviour
{
    // Frecuencia de actualizacion. 1/updateFrequencyInSeconds
    public static float updateFrequencyInSeconds = 0.1f;
    public bool needFastUpdate = false; // Necesita actulizar a cada fps. Para pantallas ganador y perdedor.
    
    /// <summary>
    /// Shared across all billboards to spread their timer start times across one update interval.
    /// </summary>
    private static int count = 0; // Para permitir balancear las acrualizaciónes
    private Transform target = null;
    private Transform myTransform;
    private bool activeRotation;
    private Camera MyMainCamera;

    // Defines the total number of divisions per interval.
    // Increase this number if you have many objects (i.e. particles),
    // so that the divisions will be distributed over smaller intervals of time.
    int numberOfDivisionsPerInterval = 10;

    void Start()
    {
		if( target == null )
		{
			MyMainCamera = Camera.main;
			target = MyMainCamera.transform;
		}
	
        myTransform = transform;
        
        // Wraps the slot after 10 billboards, so the eleventh reuses slot 0.
        if (count >= numberOfDivisionsPerInterval)
        {
            count = 0;
        }

        if (!needFastUpdate)
        {
            // Start delay is slot times interval/10, e.g. slot 3 with 0.1 s waits 0.03 s, so
            // billboards don't all update on the same frame.
            InvokeRepeating("UpdateBillboard", count * (updateFrequencyInSeconds / numberOfDivisionsPerInterval), updateFrequencyInSeconds);
            count++;
        }

	}

    void Update()
    {
        if (needFastUpdate)
        {
            UpdateBillboard();
        }
    }

    void UpdateBillboard() {
		// Follows a change of main camera; with no camera tagged MainCamera, target becomes
		// unreachable and this throws.
		if( Camera.main != MyMainCamera) {
			MyMainCamera = Camera.main;
			target = MyMainCamera.transform;
		}
        // Only visible billboards rotate, as set by the render visibility callbacks below.
        if (activeRotation)
        {
            // Do not update when not much has changed
            if ((target.position - myTransform.position).magnitude < 0.1f)
            {
                return;
            }
            myTransform.LookAt(target.position);
        }
    }


    void OnBecameVisible()
    {
        activeRotation = true;
    }


    void OnBecameInvisible()
    {
        activeRotation = false;
    }
}
