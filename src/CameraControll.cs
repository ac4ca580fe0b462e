using UnityEngine;

/// <summary>
/// Follows whatever ObjectTarget points at; one static target is shared by every camera using this
/// script, and nothing happens until it is set.
/// </summary>
public class CameraControll : MonoBehaviour {



    public static GameObject	    ObjectTarget;            // set elsewhere
    public static Transform 	    targetTransform;
    private Vector3                 NewPosition;         // We will compute our new position in this
    private Quaternion              NewRotation;         // We will compute our new rotation in this

    // Pitch has nothing to do with motion. Pitch is just the camera turning up and down. We will handle this input when pressed
    public float                    Pitch;               // We will change our pitch when necessary
    // we will increase or decrease the distanceBehind with the mouse scroll. So some max and min should be created
    public float                    distanceBehind;      // How far behind the car will the camera be positioned
    public float                    height;              // How far above the car will the camera be positioned
    public float                    locSpeed;            // How fast will the camera interpolate between positions
    public float                    rotSpeed;            // How fast will the camera interpolate between rotations

    private void Start()    // called once at start
    {
        NewPosition = Vector3.zero;         // Position will be set to zero
        NewRotation = new Quaternion();     // Rotation will be set to the default
    }

    public static void SetTarget(GameObject go)     // link to it somewhere else i.e. object gets spawned and we will set it as the target for the camera
    {
        ObjectTarget = go;
    }


    /// <summary>
    /// Runs with physics steps so the camera moves in step with the car's rigidbody rather than
    /// with render frames.
    /// </summary>
    public void FixedUpdate()
    {
        if (ObjectTarget)                   // If there is already an object as target as with many other cases we need the object to be active
        {

            // we need to initialize a target transform as we are gonna get the position of the object by lerping, which means we will slowly transition it towards the output of two other values   
            targetTransform = ObjectTarget.transform;

            // find the new position and new rotation of our car, then play around with the interpolation to be smooth
            NewPosition = new Vector3(targetTransform.position.x, targetTransform.position.y + height, targetTransform.position.z) + (-targetTransform.forward * distanceBehind);     // new position of the car and the distanceBehind will just be negative to the forward factor.

            // Lerp with deltaTime * locSpeed closes a fixed fraction of the gap per step, e.g.
            // 0.02 * 5 = 0.1 moves a tenth of the way; a product of 1 or more snaps straight to
            // the goal.
            transform.position = Vector3.Lerp(transform.position, NewPosition, Time.deltaTime * locSpeed);                                                                              // inbuilt transform speed - moves us gradually behind the ship



            // we are also going to compute some quaternion a, which is the camera taking on the new pitch Pitch. We will then multiply it by the current target rotation to get our new rotation.
            Quaternion quaternionPitch = Quaternion.Euler(Pitch, 0, 0);

            // Pitch is applied after the car's rotation, so it tilts about the car's own sideways
            // axis and follows the car when it banks.
            NewRotation = targetTransform.rotation * quaternionPitch;           // this gets us the actual rotation of our car since using this quarternion to represent the rotation 

            // final step is to set the transform of the camera that controls it 
            transform.rotation = Quaternion.Lerp(transform.rotation, NewRotation, Time.deltaTime * rotSpeed);

        }
    }
}
