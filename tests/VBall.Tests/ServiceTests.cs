using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : GameTest
{
    // Job 20: the banner shows in the menu; with an ad waiting after a match, the
    // interstitial shows and, once closed, the scene loads.
    [Fact]
    public void BannerInTheMenuThenInterstitialBeforeTheNextScene()
    {
        ToMenu();
        Assert.True(Saw("[ad] banner at Bottom, personalized"));
        Manager.isAdWaiting = true;
        Manager.IsLoading("level");
        Do("wait 0.6");
        Assert.True(Engine.Log.IndexOf("[ad] interstitial, personalized") < Engine.Log.IndexOf("[scene] level"));
        Assert.False(Manager.isAdWaiting);
    }

    // Job 20: with no ad ready the scene loads at once and a new ad is requested.
    [Fact]
    public void WithNoAdReadyTheSceneLoadsAtOnceAndANewAdIsRequested()
    {
        MobileAds.noFill = true;
        ToMenu();
        Assert.True(Saw("[log] Ad failed: No fill"));
        Manager.isAdWaiting = true;
        Manager.IsLoading("menu");
        Do("wait 0.52");
        Assert.Equal((0, 2, 2), (Count("[ad] interstitial"), Count("[log] Attempting to load Ad"), Count("[scene] menu")));
    }

    // Job 21: hit sounds drawn from four; click, whip and cheer; none at all while
    // sound is off.
    [Fact]
    public void SoundsFromTheirClipsAndNoneWhileSoundIsOff()
    {
        ToMenu();
        for (int i = 0; i < 30; i++)
            Manager.MakeHitSound();
        Manager.MakeClickSoundLow();
        Manager.MakeClickSoundHigh();
        Manager.MakeWhipSound();
        Manager.MakeCheerSound();
        Assert.Equal(new[] { "cheer", "clickHigh", "clickLow", "hit1", "hit2", "hit3", "hit4", "whip" },
            Engine.Log.Where(line => line.StartsWith("[sound] ") && line != "[sound] menuMusic").Select(line => line.Substring(8)).Distinct().OrderBy(s => s));
        Do("click Click_Sound");
        int sounds = Count("[sound]");
        Do("click Click_QuickMatch", "wait 12", "tap 200 200", "wait 0.7", "swipe 400 100 400 300", "wait 0.5", "touch ball score", "wait 1", "click Click_Skin");
        Assert.Equal("1", Text("scoreText"));
        Assert.Equal(sounds, Count("[sound]"));
    }

    // Job 22: no ad waiting, a level loads at once and the menu music fades out; back
    // in the menu it rises again.
    [Fact]
    public void MusicFadesForALevelAndRisesInTheMenu()
    {
        ToMenu();
        AudioSource music = Find("music").GetComponent<AudioSource>();
        Do("click Click_QuickMatch", "wait 0.55");
        Assert.Equal((1, 0), (Count("[scene] level"), Count("[ad] interstitial")));
        Do("wait 2");
        Assert.Equal((0f, false), (music.volume, music.gameObject.activeSelf));
        Do("click LevelMenuClick", "wait 5");
        Assert.Equal(0.25f, music.volume);
    }

    // Job 23: the loading bar fills with the loading screen's height; the crowd loops random clips
    // from random times; an object follows the ball; the camera turns to the ball; a gravity zone
    // holds the player still until it leaves.
    [Fact]
    public void LoadingBarCrowdFollowerCameraAndGravityZone()
    {
        ToMenu();
        Image bar = Find("loadBar").GetComponent<Image>();
        Assert.True(bar.fillAmount < 0.05f);
        Do("click Click_QuickMatch", "wait 0.5");
        Assert.True(bar.fillAmount > 0.95f);
        Do("wait 11.5");
        string[] clips = { "idle", "applause", "applause2", "celebration", "celebration2", "celebration3" };
        foreach (Animation fan in Find("crowd").GetComponentsInChildren<Animation>())
        {
            string clip = clips.Single(fan.IsPlaying);
            Assert.Equal(WrapMode.Loop, fan.wrapMode);
            Assert.InRange(fan[clip].time, 0, 3);
        }
        Transform ball = Find("ball").transform, cam = Camera.main.transform;
        Do("tap 200 200", "wait 1");
        Assert.Equal(ball.position, Find("ballShadow").transform.position);
        Quaternion look = Quaternion.LookRotation(ball.position - cam.position);
        Assert.InRange(look.x * cam.rotation.x + look.y * cam.rotation.y + look.z * cam.rotation.z + look.w * cam.rotation.w, 0.999f, 1.001f);
        Rigidbody player = Find("player").GetComponent<Rigidbody>();
        Do("touch player grav");
        Vector3 held = player.transform.position;
        Do("wait 0.5");
        Assert.Equal(held, player.transform.position);
        Do("leave player grav", "wait 0.5");
        Assert.True(player.velocity.y < 0);
    }
}
