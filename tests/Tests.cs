/*
 * xUnit checks of the car, camera and colour sync, run through Example and the stub engine. Most
 * tests build a fresh Example, which clears the scene, then step it with Drive and compare
 * transforms, velocities and renderer colours.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// One class, so that the tests run one at a time: the camera's target and the input axes are static.
public class Tests
{
    /// <summary>
    /// Matches the colour a new Material starts with, so it means "never painted".
    /// </summary>
    static readonly Color White = new Color(1, 1, 1);

    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{actual} is not {expected}");

    [Fact]
    public void DrivePushesAlongTheFacingAndSteersOnceMoving()
    {
        var game = new Example();
        // Each step adds 0.4 to the speed before the engine moves the body. After 100 steps the
        // speed is 40, and the distance is 0.02 × 0.4 × (1 + 2 + … + 100) = 40.4.
        game.Drive(1, 0, 100);
        Near(new Vector3(0, 0, 40.4f), game.Car.transform.position);
        Assert.Equal(40, game.Car.GetComponent<Rigidbody>().velocity.magnitude, 3);
        game.Drive(0, 1, 25);
        Assert.True(game.Car.transform.forward.x > 0.1f);
    }

    [Fact]
    public void ColourPaintsTheBody()
    {
        var game = new Example();
        game.Drive(0, 0, 1);
        Assert.Equal(game.Car.GetComponent<CarControlls>().Color, Example.BodyColour(game.Car));
        Assert.Equal(White, game.Car.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void CameraClosesInBehindAndAboveThePitchedCar()
    {
        var game = new Example();
        game.Drive(0, 0, 200);
        Near(new Vector3(0, 3, -8), game.Camera.transform.position);
        // A 10° pitch about x turns (0, 0, 1) into (0, −sin 10°, cos 10°). π/18 is 10° in radians.
        Near(new Vector3(0, -MathF.Sin(MathF.PI / 18), MathF.Cos(MathF.PI / 18)), game.Camera.transform.forward);
    }

    [Fact]
    public void LocalPlayerIsFollowedAndSendsItsColourToTheServer()
    {
        var game = new Example();
        game.Drive(0, 0, 1);
        Assert.Same(game.Car, CameraControll.ObjectTarget);
        // CarColor is not public, so it is read by reflection.
        var serverColour = typeof(SetupPlayer).GetField("CarColor", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal(Example.BodyColour(game.Car), serverColour.GetValue(game.Car.GetComponent<SetupPlayer>()));
        Assert.NotEqual(default(Color), Example.BodyColour(game.Car));
    }

    [Fact]
    public void RemoteCopyShowsTheSyncedColour()
    {
        var game = new Example();
        game.Drive(0, 0, 1);
        game.JoinLate();
        Assert.Equal(Example.BodyColour(game.Car), Example.BodyColour(game.RemoteCar));

        game = new Example();
        game.JoinLate();        // the copy spawns before the player has sent its colour
        Assert.Equal(Example.BodyColour(game.Car), Example.BodyColour(game.RemoteCar));
    }

    /// <summary>
    /// Sets the forward speed directly, steps once and returns the turn rate the car built up about
    /// y in that step.
    /// </summary>
    static float Turn(float speed, float horizontal)
    {
        var game = new Example();
        var body = game.Car.GetComponent<Rigidbody>();
        body.velocity = Vector3.forward * speed;
        game.Drive(0, horizontal, 1);
        return body.angularVelocity.y;
    }

    [Fact]
    public void TurningRampsToFullAtAFifthOfMaxSpeedAndFavoursRight()
    {
        Assert.Equal(0, Turn(0, 1));
        Assert.Equal(Turn(10, 1) / 2, Turn(5, 1), 5);
        Assert.Equal(Turn(10, 1), Turn(20, 1), 5);
        // A full right turn expects 2 × 1.12 × 0.02, while a full left turn expects only 2 × 0.02.
        Assert.Equal(2 * 1.12f * Time.deltaTime, Turn(20, 1), 5);
        Assert.Equal(-2 * Time.deltaTime, Turn(20, -1), 5);
    }

    [Fact]
    public void CameraStaysWithoutTargetAndSnapsWhenTheStepCoversTheGap()
    {
        var game = new Example();
        game.Drive(0, 0, 1);
        // With no target the camera must hold its place.
        CameraControll.SetTarget(null);
        var before = game.Camera.transform.position;
        game.Drive(0, 0, 5);
        Assert.Equal(before, game.Camera.transform.position);

        game = new Example();
        // 50 × 0.02 s = 1, so a single step is expected to bring the camera to its offset.
        game.Camera.GetComponent<CameraControll>().locSpeed = 50;
        game.Drive(0, 0, 1);
        Near(new Vector3(0, 3, -8), game.Camera.transform.position);
    }

    [Fact]
    public void ColourGoesToTheOwnRendererWithoutBodyAndStaysWithOneCar()
    {
        var car = new GameObject();
        car.AddComponent<Renderer>();
        car.AddComponent<CarControlls>().SetColor(new Color(1, 0, 0));
        Assert.Equal(new Color(1, 0, 0), car.GetComponent<Renderer>().material.color);

        var other = Example.SpawnCar(false);
        // Each Renderer makes its own Material, so painting this car must leave the other car's
        // body white.
        Example.SpawnCar(false).GetComponent<CarControlls>().SetColor(new Color(0, 1, 0));
        Assert.Equal(White, Example.BodyColour(other));
    }
}
