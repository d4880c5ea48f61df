using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Android.Mediation.UnityAds;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a clean data folder and plays through the example's own scenes and
// commands, as a player would.
public abstract class GameTest
{
    protected GameTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "vball-tests");
        foreach (string file in Directory.GetFiles(Application.persistentDataPath))
            File.Delete(file);
        SaveLoad.currentFilePath = Application.persistentDataPath + "/SaveDataVBall.bf";
        MobileAds.noFill = false;
        UnityAdsClient.Instance.consent = null;
        UnityEngine.Random.InitState(3);
    }

    protected static managerScript Manager { get { return managerScript.instance; } }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Command(command);
    }

    protected static GameObject Find(string name)
    {
        return Engine.Find(name);
    }

    protected static T Live<T>()
    {
        return Engine.Scripts().OfType<T>().FirstOrDefault();
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    protected static bool Saw(string line)
    {
        return Engine.Log.Contains(line);
    }

    protected static int Count(string start)
    {
        return Engine.Log.Count(line => line.StartsWith(start));
    }

    protected static bool Near(Vector3 a, Vector3 b)
    {
        return (a - b).magnitude < 0.01f;
    }

    protected static T Get<T>(object o, string field)
    {
        return (T)Field(o, field).GetValue(o);
    }

    protected static void Set(object o, string field, object value)
    {
        Field(o, field).SetValue(o, value);
    }

    static FieldInfo Field(object o, string field)
    {
        return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    // From the start, past the logo, into the menu.
    protected static guiScript ToMenu()
    {
        Program.Start();
        Do("wait 5");
        return Live<guiScript>();
    }

    // A quick match against opponent 0, through its intro.
    protected static playerInput ToMatch()
    {
        ToMenu();
        Do("click Click_QuickMatch", "wait 12");
        return Live<playerInput>();
    }

    // Toss, jump, and a swipe up that serves deep into the opponent's side.
    protected static void Serve()
    {
        Do("tap 200 200", "wait 0.7", "swipe 400 100 400 300");
    }

    // Tournament match number match, won (10:0) or lost (0:10) at its first point.
    protected static playerInput PlayTournamentMatch(int match, bool win)
    {
        ToMenu();
        Manager.matchNumber = match;
        Do("click Click_Tourn_Cont true", "wait 12");
        playerInput input = Live<playerInput>();
        Set(input, win ? "score" : "oppScore", 9);
        Serve();
        Do("wait 0.5", win ? "touch ball score" : "touch ball fail", "wait 10");
        return input;
    }
}
