using System.Linq;
using GoogleMobileAds.Android.Mediation.UnityAds;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static float X(string name)
    {
        return Find(name).transform.localPosition.x;
    }

    // Job 4: the first run shows the consent panel; closing it stores "on"; the settings toggle
    // turns targeted ads off and on again, and its text says which.
    [Fact]
    public void ConsentPanelThenSettingsToggleOffAndOn()
    {
        ToMenu();
        Assert.True(Find("gdprFirst").activeSelf);
        Assert.True(Saw("[shown] gdprFirst"));
        Do("click ShowGDPR");
        Assert.False(Find("gdprFirst").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("gdpr"));
        Do("click GDPR_Click gdprPanel");
        Assert.True(Find("gdprPanel").activeSelf);
        Do("click SetGDPR gdprPanel");
        Assert.Equal(("Targeted Ads Off", 2, false), (Text("gdprText"), PlayerPrefs.GetInt("gdpr"), UnityAdsClient.Instance.consent));
        Do("click GDPR_Click gdprPanel");
        Assert.Equal(("Targeted Ads On", 1, true), (Text("gdprText"), PlayerPrefs.GetInt("gdpr"), UnityAdsClient.Instance.consent));
    }

    // The three consent states at start: never chosen shows the panel and is
    // kept; a stored choice is applied to the text, Unity Ads and the ad requests.
    [Theory]
    [InlineData(0, null, null, "personalized")]
    [InlineData(1, "Targeted Ads On", true, "personalized")]
    [InlineData(2, "Targeted Ads Off", false, "non-personalized")]
    public void StoredConsentAtStart(int stored, string text, bool? consent, string ads)
    {
        if (stored > 0)
            PlayerPrefs.SetInt("gdpr", stored);
        ToMenu();
        Assert.Equal(stored == 0, Find("gdprFirst").activeSelf);
        Assert.Equal(stored, PlayerPrefs.GetInt("gdpr"));
        Assert.Equal(consent, UnityAdsClient.Instance.consent);
        Assert.True(Saw("[ad] banner at Bottom, " + ads));
        Assert.Equal(text ?? "", Text("gdprText"));
    }

    // Job 5: titles slide in; screens slide with Click_Menu and Click_Back (from 3 back to 1, from
    // 1 to 0, from others to the last of 0, 1, 3); the back button only away from the start; screen
    // 1 starts the tutorial until it has been done.
    [Fact]
    public void TitlesAndScreensSlideAndBackGoesToItsTarget()
    {
        ToMenu();
        Assert.Equal(-800, X("title0"));
        Do("wait 3");
        Assert.Equal((0f, 0f), (X("title0"), X("title1")));
        Do("click Click_Menu 3", "wait 0.6");
        Assert.Equal((-800f, 0f), (X("screen0"), X("screen3")));
        Assert.True(Find("back").activeSelf);
        Do("click Click_Back", "wait 0.6");
        Assert.Equal((800f, 0f), (X("screen3"), X("screen1")));
        Do("click Click_Menu 2", "wait 0.6", "click Click_Back", "wait 0.6");
        Assert.Equal((800f, 0f), (X("screen2"), X("screen1")));
        Do("click Click_Back", "wait 0.6");
        Assert.Equal(0, X("screen0"));
        Assert.False(Find("back").activeSelf);
        Do("click Click_Menu 1", "wait 1");
        Assert.True(Manager.isTut);
        Assert.Equal(2, Count("[scene] menu") + Count("[scene] level"));
        ToMenu();
        SaveData.saveHasTuted = true;
        Do("click Click_Menu 1", "wait 0.6");
        Assert.Equal(0, X("screen1"));
    }

    // Job 6: Click_Opps cycles the five with wraparound; the 3D row slides with screen 3; one above
    // bestMatch shows the lock and can't be played.
    [Fact]
    public void OpponentsCycleWithWraparoundAndTheLock()
    {
        ToMenu();
        Manager.bestMatch = 1;
        Do("click Click_Menu 3", "wait 0.6");
        Assert.Equal(0, Find("opps").transform.position.x);
        Assert.True(Find("oppModel0").activeSelf);
        Do("click Click_Opps false");
        Assert.Equal("VLAD", Text("oppName"));
        Assert.Equal((true, false, true, false), (Find("defeat").activeSelf, Find("go").activeSelf, Find("oppModel4").activeSelf, Find("oppModel0").activeSelf));
        Do("click Click_QuickMatch", "wait 1");
        Assert.Equal(0, Count("[scene] level"));
        Do("click Click_Opps true", "click Click_Opps true");
        Assert.Equal(("NUBIA", false), (Text("oppName"), Find("defeat").activeSelf));
        Do("click Click_Opps true");
        Assert.True(Find("defeat").activeSelf);
        Do("click Click_Back", "wait 0.6");
        Assert.True(Find("opps").transform.position.x > 0);
        Assert.False(Find("oppModel2").activeSelf);
    }

    // Job 7, as the README's session: the opponent picked on screen 3 is played, the intro shows
    // its name and info, and a serve scores against it.
    [Fact]
    public void QuickMatchPlaysTheChosenOpponent()
    {
        ToMenu();
        Manager.bestMatch = 4;
        Do("click Click_Menu 3", "wait 1", "click Click_Opps true", "click Click_Opps true", "click Click_QuickMatch", "wait 12");
        Assert.Equal((false, 2), (Manager.isTourn, Manager.OpponentNumber));
        Assert.True(Find("opp2").activeSelf);
        Assert.True(Saw("[text] oppText: JOHNSON"));
        Assert.True(Saw("[text] oppInfo: USA\\nHIGH\\nMEDIUM"));
        Serve();
        Do("wait 0.5", "touch ball score");
        Assert.Equal(("1", "JOHNSON"), (Text("scoreText"), Text("scoreNames_AI")));
    }

    // Job 8: a new tournament starts at match 0; a running one offers continue or restart.
    [Fact]
    public void TournamentStartsAtZeroOrContinuesOrRestarts()
    {
        ToMenu();
        Do("click Click_Tourn", "wait 1");
        Assert.True(Manager.isTourn);
        Assert.True(Find("opp0").activeSelf);
        ToMenu();
        Manager.matchNumber = 3;
        Do("click Click_Tourn", "wait 0.6");
        Assert.Equal(0, X("screen5"));
        Do("click Click_Tourn_Cont true", "wait 1");
        Assert.True(Find("opp3").activeSelf);
        ToMenu();
        Manager.matchNumber = 3;
        Do("click Click_Tourn_Cont false", "wait 1");
        Assert.Equal((true, 0), (Manager.isTourn, Manager.matchNumber));
        Assert.True(Find("opp0").activeSelf);
    }

    // Job 17: the option buttons spread one width apart and close; the sound toggle mutes the
    // music and brings it back.
    [Fact]
    public void OptionButtonsSpreadAndCloseAndSoundTogglesTheMusic()
    {
        ToMenu();
        Do("click Options_Menu", "wait 0.6");
        Assert.Equal((250f, 150f, 50f), (X("option0"), X("option1"), X("option2")));
        Do("click Options_Menu", "wait 0.6");
        Assert.Equal((350f, 350f, 350f), (X("option0"), X("option1"), X("option2")));
        AudioSource music = Find("music").GetComponent<AudioSource>();
        Do("click Click_Sound");
        Assert.Equal((false, true, 0f), (Manager.isSoundOn, Find("soundOff").activeSelf, music.volume));
        Do("click Click_Sound");
        Assert.Equal((true, false, 0.25f), (Manager.isSoundOn, Find("soundOff").activeSelf, music.volume));
    }

    // Job 18: other games, rate, privacy; the page's app link falls back to the web when the app
    // does not leave.
    [Fact]
    public void LinksOpenTheirPagesWithTheWebFallback()
    {
        ToMenu();
        Do("click Click_Game 2", "click RateApp", "click InfoClick", "click fbClick", "wait 1.1");
        Assert.Equal(new[] { "market://details?id=com.example.arshooter", "market://details?id=com.example.vball", "http://studio.example/privacy-policy", "fb://page/000000000000000", "https://www.facebook.com/examplestudio" },
            Engine.Log.Where(line => line.StartsWith("[url] ")).Select(line => line.Substring(6)));
        Do("click fbClick", "pause", "wait 1.1");
        Assert.Equal((2, 1), (Count("[url] fb://"), Count("[url] https://")));
    }

    // Job 19: the rate prompt replaces the start screen; yes opens the store page and saves
    // hasRated; the menu comes back.
    [Fact]
    public void RatePromptReplacesTheStartScreenUntilAnswered()
    {
        Program.Start();
        Manager.isRate = true;
        Do("wait 5");
        Assert.Equal((true, false, false), (Find("screen6").activeSelf, Find("screen0").activeSelf, Find("option0").activeSelf));
        Do("click Click_Rate true");
        Assert.True(Saw("[url] market://details?id=com.example.vball"));
        Assert.True(SaveData.saveHasRated);
        Assert.Equal((false, true, true, false), (Find("screen6").activeSelf, Find("screen0").activeSelf, Find("option0").activeSelf, Manager.isRate));
    }
}
