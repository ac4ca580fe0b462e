using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Drives the car from input using forces; needs a Rigidbody on the same object and a Renderer
/// either here or on ObToColor.
/// </summary>
public class CarControlls : MonoBehaviour {

    private Rigidbody rb;                           //  rigidbody of our car


    public GameObject ObToColor;                    //  object to be colored

    private Material Mat;                           //  Renderermaterial driving our ship 

    public Color Color;                             // color of our ship

    public float MaxSpeed;                          // our max speed we can move forward

    public float CarSpeed;                          // speed of car

    public float ReverseFactor;                     // speed of car when going backwards
    
    public float RotationSpeed;                     // Rotation speed of our ship when we turn

    private float horizontalAxis;                   // the horizontal axis our ship turns around

    private Vector3 Location;                       // the original location of our ship

    private Vector3 Rotation;                       // the original rotation of our ship



    private void Awake()      //  Is called everytime the script gets initialized - similar too start but more reliable
    {

       // The material is fetched once here, so SetColor must not run before Awake; reading
       // .material gives this renderer its own instance, so recolouring one car leaves others
       // alone.
       if (ObToColor)           // if there is an object towards our ship that needs to be colored 
       {
           Mat = ObToColor.GetComponent<Renderer>().material;       // gain material of our 
       }
       else
       {
           Mat = GetComponent<Renderer>().material;
       }
        rb = GetComponent<Rigidbody>();     // gain access to our rigidbody attatched to the ship (we can attach it to our gameObject in the gameObject inspector)

    }


    
    public void SetColor(Color InColor)     // stores the Color of the materials and the color of our ship
    {
        Color = InColor;            // color of ship
        Mat.color = Color;          //  renderer of ship
    }




    private void FixedUpdate()      // called every fixed frame rate frame - physics based on calculation
    {
        // this is where all the calculations will be made
        // we get the speed of our ship by taking the magnitude of its velocity
        float car_speed = rb.velocity.magnitude;       
        
        // we get our ship speed as a percentage
        float SpeedPercent = car_speed / MaxSpeed;
        
        // we alse determine how hard we take our turn depending on how fast we are going, since a ship can do more precise turns if its slower
        float TurningSpeedFactor = car_speed / (MaxSpeed * 0.2f);
        // Turning ramps up linearly until the car reaches 20% of MaxSpeed, then stays at full
        // RotationSpeed; e.g. MaxSpeed 50 at speed 5 gives factor 0.5. A car at rest cannot turn,
        // and MaxSpeed of zero divides by zero.
        TurningSpeedFactor = Mathf.Clamp(TurningSpeedFactor, 0.0f, 1.0f);
        
        // linear interpolation between 0 and our rotation speed, with our speed factor as the determining factor. 
        float turning_speed = Mathf.Lerp(0.0f, RotationSpeed, TurningSpeedFactor);

        float H;
        // Only positive (right) input is scaled, so right turns are 12% stronger than left ones of
        // equal size.
        if(CrossPlatformInputManager.GetAxisRaw("Horizontal") > 0.0f)   // When pressing right on our keyboard
        {
             H = CrossPlatformInputManager.GetAxisRaw("Horizontal") * 1.12f;        // we turn a bit more to the right then if we turned the ship after pressing left
        }
        else
        {
            H = CrossPlatformInputManager.GetAxisRaw("Horizontal");
        }

        // Acceleration mode ignores mass; forward and back share CarSpeed, so ReverseFactor and
        // MaxSpeed never cap the actual speed here.
        rb.AddRelativeForce(Vector3.forward * (CrossPlatformInputManager.GetAxisRaw("Vertical")) * CarSpeed, ForceMode.Acceleration);      // We push our ship forwards 
        rb.AddRelativeTorque(Vector3.up * H * turning_speed, ForceMode.Acceleration);                                                         // we turn our ship 
    
   }

}
