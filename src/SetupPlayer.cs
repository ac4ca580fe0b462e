using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Picks a colour for the local player and spreads it through the server so every copy of this car
/// shows the same one.
/// </summary>
public class SetupPlayer : NetworkBehaviour
{

    [SyncVar(hook = "OnCarColor")]  // Shares variables across the entire network; OnCarColor runs on clients when it changes
    private Color CarColor;  // this stores the color of our car

    private Color TempColor; // we need this since we first need to go through the server to check if its correct, and since i.e. two players can be same color for a brief moment before the serve checks it nad changes it, we need a temporary storage for the color

    /// <summary>
    /// Remote cars take CarColor as it was synced when they spawned; later changes reach them
    /// through OnCarColor.
    /// </summary>
    private void Start()                            // networking will only run the server or client version depending on what the computer is , so if the player is the server, we are operating off a server, if not, off client
    {
        if (isLocalPlayer)                          // If we are a local player then we will aquire a random color to give it 
        {
            CameraControll.SetTarget(this.gameObject);
            TempColor = Random.ColorHSV();
            CmdColorChange(TempColor);               // we call the Cmd so that we are sending our random colour to the server, which shares it with all clients
            // Colour is applied locally at once instead of waiting for the server to send it back.
            GetComponent<CarControlls>().SetColor(TempColor);
        }
        else                                        // if not just set the color of the car to the latest color changed
        {
            GetComponent<CarControlls>().SetColor(CarColor);
        }
    }

    [Command]
    void CmdColorChange(Color InColor)              // Cmd on the server object are prefix with Cmd
    {
        // Setting the SyncVar on the server is what sends the colour to clients; the server also
        // paints its own copy.
        CarColor = InColor;
        GetComponent<CarControlls>().SetColor(InColor);
    }

    void OnCarColor(Color InColor)                  // the hook stores the new color itself and paints this copy of the car
    {
        CarColor = InColor;
        GetComponent<CarControlls>().SetColor(InColor);
    }

}
