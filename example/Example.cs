// The start: does the engine's part for the scripts in src/ and no more. It builds what the game's scene and car
// prefab would hold, sets the input axes from the command line, runs the fixed steps, then spawns a late-joining
// client's copy of the car as the server would, and prints the results.
using System.Globalization;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Example
{
    public readonly GameObject Camera, Car;
    public GameObject RemoteCar;

    // The game's scene: a following camera and the local player's car.
    public Example()
    {
        Engine.NewScene();
        Camera = new GameObject();
        var follow = Camera.AddComponent<CameraControll>();
        follow.Pitch = 10;
        follow.distanceBehind = 8;
        follow.height = 3;
        follow.locSpeed = 5;
        follow.rotSpeed = 5;
        Car = SpawnCar(true);
    }

    // The car prefab: a body whose renderer takes the colour, and the scripts with their inspector values, set while
    // the car is inactive so that Awake sees them.
    public static GameObject SpawnCar(bool isLocalPlayer)
    {
        var body = new GameObject();
        body.AddComponent<Renderer>();
        var car = new GameObject();
        car.SetActive(false);
        car.AddComponent<Rigidbody>();
        car.AddComponent<Renderer>();
        var controls = car.AddComponent<CarControlls>();
        controls.ObToColor = body;
        controls.MaxSpeed = 50;
        controls.CarSpeed = 20;
        controls.ReverseFactor = 0.5f;
        controls.RotationSpeed = 2;
        car.AddComponent<SetupPlayer>().isLocalPlayer = isLocalPlayer;
        car.SetActive(true);
        return car;
    }

    public void Drive(float vertical, float horizontal, int steps)
    {
        CrossPlatformInputManager.SetAxis("Vertical", vertical);
        CrossPlatformInputManager.SetAxis("Horizontal", horizontal);
        for (int i = 0; i < steps; i++) Engine.FixedStep();
    }

    // A client joins late: the server spawns its copy of the car with the synced fields, and one step runs its Start.
    public void JoinLate()
    {
        RemoteCar = SpawnCar(false);
        RemoteCar.GetComponent<SetupPlayer>().SyncFrom(Car.GetComponent<SetupPlayer>());
        Engine.FixedStep();
    }

    public static Color BodyColour(GameObject car) =>
        car.GetComponent<CarControlls>().ObToColor.GetComponent<Renderer>().material.color;

    public static int Main(string[] args)
    {
        var number = CultureInfo.InvariantCulture;
        if (args.Length != 3 || !float.TryParse(args[0], NumberStyles.Float, number, out var vertical)
            || !float.TryParse(args[1], NumberStyles.Float, number, out var horizontal) || !int.TryParse(args[2], out var steps))
        {
            System.Console.Error.WriteLine("usage: dotnet run -- VERTICAL HORIZONTAL STEPS   (axes from -1 to 1, e.g. 1 0.5 100)");
            return 2;
        }
        var game = new Example();
        game.Drive(vertical, horizontal, steps);
        var car = game.Car.transform;
        System.Console.WriteLine($"car: position {car.position}, speed {game.Car.GetComponent<Rigidbody>().velocity.magnitude:F2}, facing {car.forward}");
        System.Console.WriteLine($"camera: position {game.Camera.transform.position}");
        game.JoinLate();
        System.Console.WriteLine($"colour: local car {BodyColour(game.Car)}, remote copy {BodyColour(game.RemoteCar)}");
        return 0;
    }
}
