/*
 * Drives a rigidbody car from a selectable input source. Update first caches velocity-derived
 * engine force, steering torque and a sideways grip impulse, then reads throttle, steering and
 * brake, so each frame's forces use the previous frame's input. FixedUpdate applies the cached
 * vectors, adds downward force when no ground is hit and brakes with drag. LateUpdate turns the
 * visual wheels and sets engine pitch from the same cached values.
 */
using UnityEngine;

public class PlayerControllerBasic1 : MonoBehaviour {

    //Features
    public float power = 100.0f;
    public float maxSpeed = 50;
    public float carGrip = 70;
    public float turnSpeed = 3.0f;
    public float downPreasure = 1000.0f;
    public float rayGround = 1f;
    float deadZone = 0.001f;
    
    float deviceAccelSensitivity = 2.0f;
    //Control
    Vector3 accel;
    public float throttle;
    public float actualGrip;
    public float horizontal;
    public float brake;   
    Transform[] wheelTransform = new Transform[4];
    public Transform COM;
    public Transform frontLeftWheel;
    public Transform frontRightWheel;
    public Transform backLeftWheel;
    public Transform backRightWheel;
    public Transform LFWheelTransform;
    public Transform RFWheelTransform;
    float maxSpeedToTurn = 0.2f;
    //Caching vars
    Vector3 myRight;
    Vector3 velo;
    Vector3 flatVelo;
    Vector3 relativeVelocity;
    Vector3 dir;
    Vector3 flatDir;
    Vector3 carUp;
    Transform carTransform;
    Rigidbody carRigidbody;
    Vector3 engineForce;
    Vector3 turnVec;
    Vector3 imp;

    float rev;
    float actualTurn;
    float slideSpeed;

    float carMass;
    public float mySpeed;
    Vector3 carRight;
    Vector3 carFwd;

    Vector3 tempVec;

    NGUI_SelectInput InputController;

    private void Start()
    {
        Initialize();        
    }
    /// <summary>
    /// Start must run before any update, since every frame uses these cached references. If no
    /// object is named "NGUI", Find returns null and the GetComponent call throws.
    /// </summary>
    private void Initialize()
    {
        carTransform = transform;
        carRigidbody = rigidbody;
        carUp = carTransform.up;
        carMass = rigidbody.mass;
        carFwd = Vector3.forward;
        carRight = Vector3.right;
        SetUpWheels();
        carRigidbody.centerOfMass = COM.localPosition;
        InputController = GameObject.Find("NGUI").GetComponent<NGUI_SelectInput>();
        // For three seconds the car can move vertically; after that FreezeY locks world Y position
        // for the rest of its life.
        Invoke("FreezeY", 3.0f);
        
    }
    void FreezeY()
    {
        rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
    }
    
    private void Update()
    {
        CarPhysicsUpdate();
        CheckInput();
    }
    private void LateUpdate()
    {
        RotateVisualWheels();
        EngineSound();
    }
    void SetUpWheels()
    {
        // With any wheel unassigned, the editor pauses and wheelTransform keeps null entries,
        // which RotateVisualWheels then dereferences.
        if (frontLeftWheel == null || frontRightWheel == null || backLeftWheel == null || backRightWheel == null)
        {
            Debug.Log("Wheels missing, drag the wheels in the inspector plis");
            Debug.Break();
        }
        else
        {
            wheelTransform[0] = frontLeftWheel;
            wheelTransform[1] = backLeftWheel;
            wheelTransform[2] = frontRightWheel;
            wheelTransform[3] = backRightWheel;
        }
    }
    Vector3 rotationAmount;
    void RotateVisualWheels()
    {
            Vector3 left = LFWheelTransform.localEulerAngles;
            // Steering angle is horizontal times 30, so an input of 1 gives 30 degrees on both
            // front wheels.
            left.y = horizontal * 30;
            LFWheelTransform.localEulerAngles = left;

           
            Vector3 rigth = RFWheelTransform.localEulerAngles;
            rigth.y = horizontal * 30;
            RFWheelTransform.localEulerAngles = rigth;


            // Spin in degrees per frame: 10 units/s forward at deltaTime 0.02 gives 10 * 1.6 *
            // 0.02 * 57.3, about 18.3 degrees about local right.
            rotationAmount = carRight *(relativeVelocity.z*1.6f*Time.deltaTime * Mathf.Rad2Deg);
            wheelTransform[0].Rotate(rotationAmount);
            wheelTransform[1].Rotate(rotationAmount);
            wheelTransform[2].Rotate(rotationAmount);
            wheelTransform[3].Rotate(rotationAmount);
    }
    
    void CheckInput()
    {
        horizontal = InputController.GetHorizontal();
        throttle = InputController.GetVertical();
        brake = InputController.GetBrake();
    }
    void CarPhysicsUpdate()
    {
        myRight = carTransform.right;
        velo = carRigidbody.velocity;
        tempVec = new Vector3(velo.x, 0, velo.z);
        flatVelo = tempVec;
        dir = transform.TransformDirection(carFwd);
        tempVec = new Vector3(dir.x, 0, dir.z);
        flatDir = Vector3.Normalize(tempVec);
        relativeVelocity = carTransform.InverseTransformDirection(flatVelo);
        slideSpeed = Vector3.Dot(myRight, flatVelo);
        mySpeed = flatVelo.magnitude;
        // This is +1 moving along the car's facing and -1 moving backwards; Sign returns 1 for
        // zero, so a stopped car counts as forward.
        rev = Mathf.Sign(Vector3.Dot(flatVelo, flatDir));
        engineForce = (((flatDir * power) * throttle) * carMass);
        actualTurn = horizontal;
        // Reversing flips steering so the car turns toward the same side as the input.
        if (rev < 0.1)
        {
            actualTurn = -actualTurn;
        }
        turnVec = carUp * turnSpeed * actualTurn*carMass*800;
        // Lerp clamps its factor, so grip runs from 100 at rest to carGrip at 50 units/s and stays
        // there; speed 25 gives 85 with carGrip 70.
        actualGrip = Mathf.Lerp(100, carGrip, mySpeed * 0.02f);
        // Force opposing sideways slide, scaled by mass and grip.
        imp = myRight * (-slideSpeed * carMass * actualGrip);
    }
    void SlowVelocity()
    {
       
        carRigidbody.AddForce(-flatVelo * 0.8f);
    }
    void EngineSound()
    {
        // Above 30, 40 and 49 units/s flatter curves replace the base one; speed 45 gives 0.2 +
        // 0.585 = 0.785.
        audio.pitch = 0.3f + (mySpeed * 0.025f);
        if (mySpeed > 49)
            audio.pitch = 0.15f + (mySpeed * 0.011f);
        else if (mySpeed > 40)
            audio.pitch = 0.2f + (mySpeed * 0.013f);
        else if (mySpeed > 30)
            audio.pitch = 0.25f + (mySpeed * 0.015f);

        if (audio.pitch > 2.0f)
        {
            audio.pitch = 2.0f;
        }
    }

    private void FixedUpdate()
    {

        // Engine force stops above maxSpeed but the car keeps coasting.
        if (mySpeed < maxSpeed)
        {

            carRigidbody.AddForce(engineForce * Time.deltaTime);

        }
        if (!IsGrounded())
        {
            carRigidbody.AddForce(-Vector3.up * downPreasure);
        }

        // Below maxSpeedToTurn the method returns, skipping grip and braking, so drag keeps its
        // last value; at exactly that speed it continues without torque.
        if (mySpeed > maxSpeedToTurn)
        {
            carRigidbody.AddTorque((turnVec) * Time.deltaTime);
        }
        else if (mySpeed < maxSpeedToTurn)
        {
            return;
        }

        carRigidbody.AddForce(imp * Time.deltaTime);

        if (brake > 0) 
        {
            SlowVelocity();
            rigidbody.drag = 0.5f; 
        } 
        else
            rigidbody.drag = 0.0f;
    }
    private bool IsGrounded()
    {
        RaycastHit hit;
        bool _isGrounded = false;
        // The ray follows the car's own down axis, so it tilts with the body.
        Vector3 downwards = -transform.up;
        Vector3 pos = transform.position;

        // Hacemos que la posición del punto de origen del raycast quede a la altura de los pies
        pos.y += 0.9f;

        // Dibujamos el raycast para ver que esta correcto en el editor
        Debug.DrawRay(pos, downwards * rayGround, Color.blue);

        // Si el rayo que lanzamos colisiona significa que el personaje esta tocando el suelo
        if (Physics.Raycast(pos, downwards * rayGround, out hit, rayGround))
        {
            Debug.DrawRay(pos, downwards * rayGround, Color.red);
            _isGrounded = true;
        }
        return _isGrounded;
    }
}
