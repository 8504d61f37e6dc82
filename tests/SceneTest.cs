using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a new launch with empty PlayerPrefs, the ad networks filling, the machine online
// and English; what the game prints is captured in Output.
public abstract class SceneTest : IDisposable
{
    protected static readonly string ServiceUrl = "http://127.0.0.1:5181/appusers/?method=user.register";
    private static readonly object service = AppUsersService.Server.Start(5181);
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        PlayerHost.NewLaunch();
        PlayerPrefs.DeleteAll();
        GoogleMobileAds.Api.AdRequest.fills = UnityEngine.Advertisements.Advertisement.fills = AppLovin.fills = true;
        UnityEngine.Advertisements.Advertisement.outcome = UnityEngine.Advertisements.ShowResult.Finished;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Console.SetOut(output);
    }

    public void Dispose() { Console.SetOut(console); }

    protected string Output { get { return output.ToString(); } }

    protected static GameObject Object(string name, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    // Adds a component and sets its serialized fields, private ones too, as a scene file would.
    protected static T Add<T>(GameObject go, params (string name, object value)[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        foreach (var (name, value) in fields)
            typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
        return c;
    }

    protected static void Run(float seconds, float deltaTime = 0.02f)
    {
        for (float t = 0; t < seconds - 0.001f; t += deltaTime)
            PlayerHost.Step(deltaTime);
    }
}
