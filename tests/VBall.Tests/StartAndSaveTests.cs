using System.Linq;
using UnityEngine;
using Xunit;

public class StartAndSaveTests : GameTest
{
    // Job 1: the game opens at the logo and goes on to the menu by itself, keeping the manager.
    [Fact]
    public void LogoGoesOnToTheMenuByItself()
    {
        Program.Start();
        managerScript manager = Manager;
        Assert.NotNull(Live<logoScript>());
        Do("wait 5");
        Assert.Equal(new[] { "[scene] logo", "[scene] menu" }, Engine.Log.Where(line => line.StartsWith("[scene]")));
        Assert.Same(manager, Manager);
        Assert.NotNull(Live<guiScript>());
    }

    // Job 2: 2 s in, the ball is launched; its hit plays the hit sound and scatters every piece.
    [Fact]
    public void BallLaunchedAtTwoSecondsScattersTheLogo()
    {
        Program.Start();
        Rigidbody ball = Find("ball").GetComponent<Rigidbody>();
        Do("wait 1.95");
        Assert.Equal(0, ball.velocity.z);
        Do("wait 0.1");
        Assert.Equal(350, ball.velocity.z);
        Do("touch ball logo", "wait 0.1");
        Assert.Contains(Engine.Log, line => line.StartsWith("[sound] hit"));
        GameObject[] pieces = GameObject.FindGameObjectsWithTag("logo");
        Assert.Equal(6, pieces.Length);
        foreach (GameObject piece in pieces)
        {
            Assert.True(piece.GetComponent<Rigidbody>().useGravity);
            Assert.True(piece.GetComponent<BoxCollider>().enabled);
            Assert.True(piece.GetComponent<Rigidbody>().velocity.magnitude > 0);
        }
    }

    static (int, int, int, float, bool, bool, bool) Saved()
    {
        return (SaveData.saveBestMatch, SaveData.saveMatchNumber, SaveData.saveSkinChoice, SaveData.saveSpeedSens, SaveData.saveIsSoundOn, SaveData.saveHasRated, SaveData.saveHasTuted);
    }

    // Save then Load brings every field back; Load with no file gives the defaults; a
    // save from an earlier build binds to this build's type.
    [Fact]
    public void SaveThenLoadBringsEveryFieldBackAndNoFileGivesDefaults()
    {
        SaveLoad.Load();
        Assert.Equal((0, 0, 0, 2f, true, false, false), Saved());
        SaveData.saveBestMatch = 3;
        SaveData.saveMatchNumber = 2;
        SaveData.saveSkinChoice = 4;
        SaveData.saveSpeedSens = 3.5f;
        SaveData.saveIsSoundOn = false;
        SaveData.saveHasRated = true;
        SaveData.saveHasTuted = true;
        SaveLoad.Save();
        SaveLoad.Load(Application.persistentDataPath + "/none.bf");
        Assert.Equal((0, 0, 0, 2f, true, false, false), Saved());
        SaveLoad.Load();
        Assert.Equal((3, 2, 4, 3.5f, false, true, true), Saved());
        Assert.Equal(typeof(SaveData), new VersionDeserializationBinder().BindToType("VBall, Version=0.9.0.0, Culture=neutral, PublicKeyToken=null", "SaveData"));
    }

    // Job 3: a first start has the defaults; what VBall_Save kept comes back on the next start,
    // and the saved sound setting holds for the music from the first scene.
    [Fact]
    public void SettingsComeBackOnTheNextStart()
    {
        Program.Start();
        Assert.Equal((0, 0, 0, 2f, true, false), (Manager.bestMatch, Manager.matchNumber, Manager.skinChoice, Manager.speedChoice, Manager.isSoundOn, Manager.hasRated));
        Manager.bestMatch = 2;
        Manager.matchNumber = 1;
        Manager.skinChoice = 3;
        Manager.speedChoice = 1.5f;
        Manager.isSoundOn = false;
        Manager.hasRated = true;
        SaveData.saveHasTuted = true;
        Manager.VBall_Save();
        SaveData.saveHasTuted = false;
        Program.Start();
        Do("wait 0.1");
        Assert.Equal(0, Find("music").GetComponent<AudioSource>().volume);
        Assert.Equal((2, 1, 3, 1.5f, false, true, true), (Manager.bestMatch, Manager.matchNumber, Manager.skinChoice, Manager.speedChoice, Manager.isSoundOn, Manager.hasRated, SaveData.saveHasTuted));
        // Music muted before its own Start has run.
        AudioSource early = new GameObject("earlyMusic").AddComponent<AudioSource>();
        early.gameObject.AddComponent<audioFade>().MusicCont(true);
        Assert.Equal(0, early.volume);
    }
}
