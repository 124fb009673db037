using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ControlTests
{
    readonly ITestOutputHelper output;
    public ControlTests(ITestOutputHelper output) { this.output = output; }

    static GameRun Flight()
    {
        GameRun run = new GameRun();
        foreach (ShowOneTime item in Enum.GetValues(typeof(ShowOneTime))) run.Status.MarkAsSeen(item);
        run.Run("click CareerButton", "wait 1", "click London", "wait 5");
        return run;
    }

    string In()
    {
        InputProperties p = (InputProperties)typeof(LevelManager).GetField("inputProperties", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(LevelManager.Instance);
        return $"acc {p.accelerationPercent} x {p.rotationX} y {p.rotationY} z {p.rotationZ} brake {p.brake} gear {p.landingGear} lights {p.lightsOn} belt {p.seatBeltOn}";
    }

    [Fact]
    public void Explore()
    {
        using (GameRun run = Flight())
        {
            run.Run("touch 0 1700 540 accelerationScript", "touch 0 1700 300", "touch 0 up");
            for (int i = 0; i < 10; i++) output.WriteLine(run.Run("wait 1", "screen"));
            output.WriteLine(run.Log.ToString().Substring(Math.Max(0, run.Log.Length - 2000)));
        }
    }
}
