using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh as `dotnet run --project player` does, with its own prefs file, and
/// keeps what it prints.
/// </summary>
public abstract class PlayerTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

    protected PlayerTest()
    {
        Console.SetOut(log);
        Program.Start(prefsFile);
    }

    public void Dispose() => File.Delete(prefsFile);

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    protected static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<UILabel>(name).text;
    protected int Count(string logged) => log.ToString().Split(logged).Length - 1;

    // A new run of the game, in which the Start menu has shown no interstitial yet.
    protected void NewRun()
    {
        typeof(StartUI).GetField("IntIsShow", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Program.Start(prefsFile);
    }

    // Opens a race level, as the garage's PlayButton does, and runs its first frame.
    protected static void Open(string level)
    {
        Application.LoadLevel(level);
        Run("wait 0.03");
    }

    // Runs a whole race with the rivals held to these top speeds (m/s), and no coin to pick up.
    protected static void RaceWith(string level, float rival1, float rival2, float rival3, Action<GameLevel> setup = null)
    {
        Open(level);
        Engine.Find("GoldCoin").SetActive(false);
        setup?.Invoke(GameLevel.curLevelData);
        Get<IRDSCarControllInput>("Rival1").topSpeedLimit = rival1;
        Get<IRDSCarControllInput>("Rival2").topSpeedLimit = rival2;
        Get<IRDSCarControllInput>("Rival3").topSpeedLimit = rival3;
        Run("wait 50");
    }

    protected static IRDSStatistics Race => IRDSStatistics.mainInstance;
    protected static Car Player => Car.mainCar;
}
