    using UnityEngine;
     
    /// <summary>
    /// Places and spins a visible wheel so it follows its WheelCollider.
    /// </summary>
    public class  WheelAlignment : MonoBehaviour {
       public WheelCollider CorrespondingCollider;
       public GameObject SlipPrefab;
       
       /// <summary>
       /// Accumulated spin in degrees. rpm * 6 gives degrees per second, so 60 rpm turns 360
       /// degrees each second.
       /// </summary>
       float RotationValue = 0.0f;
       
       void FixedUpdate () {
     
        // find the wheel's sprung mass position at rest (when the suspension is neither compressed nor stretched)
      
      	//mask
		int layer = 1 << 10;		
		// Mask with every layer except layer 10, so the ray ignores anything on that layer.
		layer = ~layer;
		
        RaycastHit wheelHit;
        Vector3 sprungMassCoord = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);      
        // The ray spans suspension travel plus radius. On a hit the wheel sits one radius above
        // the contact point; on a miss it hangs at full suspension travel.
        if (Physics.Raycast(sprungMassCoord, -CorrespondingCollider.transform.up, out wheelHit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius, layer)) {
            transform.position = wheelHit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
          } else {
            transform.position = sprungMassCoord - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
         }
      
        // this code may look complicated but that's only because the wheel transform
        // is decoupled from the actual wheel, and can sample the road and step up on bumps
        // without the wheel colliders, which are hidden in this example, becoming airborne
      	
        transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0);
        
        // spin the wheel
        RotationValue += CorrespondingCollider.rpm *6.0f * Time.deltaTime;
        
        WheelHit CorrespondingGroundHit;
        CorrespondingCollider.GetGroundHit(out CorrespondingGroundHit);
     
		// A new SlipPrefab is instantiated every physics step while sideways slip is above 10.
		if (Mathf.Abs(CorrespondingGroundHit.sidewaysSlip)  > 10 && SlipPrefab)
		{
			Instantiate (SlipPrefab, CorrespondingGroundHit.point, Quaternion.identity);
		}
		
     }
   }
