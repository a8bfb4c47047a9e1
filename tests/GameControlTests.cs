/*
 * Tests GameControl by building it as the engine would, sending it engine messages in a chosen
 * order, then checking its properties, the save file and the logged output. Each test gets a fresh
 * instance: the constructor points persistentDataPath at a new temp folder, clears the static
 * GameControl.control and redirects Console, and Dispose undoes both. Debug.Log writes to Console,
 * so LogLines can check ids and achievement reports.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

//GameControl keeps static state, so its tests stay in this one class and run one at a time
public class GameControlTests : IDisposable
{
    /// <summary>
    /// Receives everything Debug.Log and Social.ReportProgress print during a test.
    /// </summary>
    StringWriter log = new StringWriter();
    /// <summary>
    /// Kept so Dispose can restore real output after the redirect.
    /// </summary>
    TextWriter console = Console.Out;

    public GameControlTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Cleared so a control left by an earlier test cannot count as the first instance here.
        GameControl.control = null;
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(Application.persistentDataPath, true);
    }

    //Makes a GameControl as the engine does and sends it the given calls
    static GameControl Create(params string[] messages)
    {
        GameObject gameObject = new GameObject();
        GameControl control = gameObject.AddComponent<GameControl>();
        foreach (string message in messages)
        {
            // Sent in the given order; the stub calls a message only if GameControl has a method
            // of that name.
            gameObject.SendMessage(message);
        }
        return control;
    }

    string[] LogLines(string start)
    {
        // Splits on Environment.NewLine because Console.WriteLine ended each logged line with it.
        return Array.FindAll(log.ToString().Split(Environment.NewLine), line => line.StartsWith(start));
    }

    [Fact]
    public void AwakeKeepsTheFirstControlAndOnePlayerId()
    {
        GameControl first = Create("Awake");
        // A second instance on a new GameObject; the first must stay the static control.
        Create("Awake");
        Assert.Same(first, GameControl.control);
        string[] ids = LogLines("Player Id is ");
        Assert.Equal(2, ids.Length);
        // 36 characters fits a Guid string: 32 hex digits plus four hyphens.
        Assert.Matches("^Player Id is [0-9a-f-]{36}$", ids[0]);
        // Both runs read the same PlayerID.txt, so the ids match.
        Assert.Equal(ids[0], ids[1]);
    }

    [Fact]
    public void StartOnANewFolderUnlocksAndEquipsTheDefaultHook()
    {
        GameControl control = Create("Awake", "Start");
        string defaultHook = new HookObjectHandler().GetAvailableHooks()[0].hookName;
        Assert.Equal(defaultHook, Assert.Single(control.UnlockedHooks).hookName);
        Assert.Equal(new[] { defaultHook }, control.UnlockedHooksNames);
        Assert.Same(control.UnlockedHooks[0], control.EquipedHook);
        Assert.Equal(new[] { 1 }, control.UnlockedLevels);

        //An unreadable save file leaves the defaults and is saved over
        File.WriteAllText(Application.persistentDataPath + "/BunchOfTuna.dat", "not a save");
        // Cleared so the next Awake acts as a new run, not a second instance.
        GameControl.control = null;
        GameControl next = Create("Awake", "Start");
        Assert.Equal(new[] { 1 }, next.UnlockedLevels);
        next.SetHighScore(5);
        // The score saved over the unreadable file must load on the following run.
        Assert.Equal(5, Create("Awake", "Start").HighScore);
    }

    [Fact]
    public void ProgressIsKeptAcrossRuns()
    {
        GameControl control = Create("Awake", "Start");
        HookObject hook = control.ArrayOfHooks[1];
        control.SetHighScore(42);
        control.SetTunaCans(7);
        control.SetDSHighScore(13);
        control.SetEquippedHook(hook);
        control.gameObject.SendMessage("OnApplicationQuit");
        //A save that fails keeps the last one
        Assert.Throws<SerializationException>(() => control.SetEquippedHook(new UnsavableHook()));

        // The next run must load the values saved before the failed save.
        GameControl.control = null;
        GameControl next = Create("Awake", "Start");
        Assert.Equal(42, next.HighScore);
        Assert.Equal(7, next.TunaCans);
        Assert.Equal(13, next.DSHighScore);
        Assert.Equal(hook.hookName, next.EquipedHook.hookName);
    }

    [Fact]
    public void PauseSavesOnlyAfterStart()
    {
        GameControl control = Create("Awake", "OnApplicationPause");
        string dataPath = Application.persistentDataPath + "/BunchOfTuna.dat";
        // Before Start, a pause must not write the save file.
        Assert.False(File.Exists(dataPath));
        control.gameObject.SendMessage("Start");
        control.gameObject.SendMessage("OnApplicationPause");
        Assert.True(File.Exists(dataPath));
    }

    [Fact]
    public void TunaOnIceReportsTheAchievementsReached()
    {
        GameControl control = Create("Awake", "Start");
        control.SetTunaOnIce(99);
        // 99 is below the lowest threshold, so nothing is reported.
        Assert.Empty(LogLines("Social.ReportProgress"));
        control.SetTunaOnIce(600);
        // For 600, each threshold up to 500 ends at 100, 250 and 500 first report 0, and 1000 only
        // reports 0.
        Assert.Equal(new[]
        {
            "Social.ReportProgress ACHIEVEMENT_ID_TUNA_100 100",
            "Social.ReportProgress ACHIEVEMENT_ID_TUNA_250 0",
            "Social.ReportProgress ACHIEVEMENT_ID_TUNA_250 100",
            "Social.ReportProgress ACHIEVEMENT_ID_TUNA_500 0",
            "Social.ReportProgress ACHIEVEMENT_ID_TUNA_500 100",
            "Social.ReportProgress ACHIEVEMENT_ID_TUNA_1000 0",
        }, LogLines("Social.ReportProgress"));
    }

    //Not marked serializable, so saving it fails
    class UnsavableHook : HookObject
    {
    }
}
