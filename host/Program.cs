using System.Threading;
using UnityEngine;

// The start: does Unity's part and no more. It builds the scene, then runs the player loop in real
// time until the game quits, or for the seconds given on the command line.
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : float.MaxValue;
        Scene.Build();
        while (!PlayerLoop.QuitRequested && Time.time < seconds)
        {
            PlayerLoop.Step();
            Thread.Sleep((int)(PlayerLoop.FrameTime * 1000));
        }
    }
}
