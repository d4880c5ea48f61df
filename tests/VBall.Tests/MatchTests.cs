using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
    // Job 10: the camera flies in, the opponent is shown, then the GUI; only then can the serve
    // start.
    [Fact]
    public void IntroFliesInShowsTheOpponentThenTheGui()
    {
        ToMenu();
        Do("click Click_QuickMatch", "wait 6.2");
        Transform cam = Camera.main.transform;
        Assert.True(Near(new Vector3(1.5f, 13, 30), cam.position));
        Assert.True(Saw("[text] oppText: AKI"));
        Assert.False(Find("scoreHud").activeSelf);
        Do("tap 200 200");
        Assert.Empty(Find("player").GetComponent<Animator>().triggers);
        Do("wait 6");
        Assert.Same(Find("player").transform, cam.parent);
        Assert.True(Near(new Vector3(10, 8.5f, 0), cam.position));
        Assert.Equal((true, true, 0), (Find("scoreHud").activeSelf, Find("pauseButton").activeSelf, Live<playerInput>().gameState));
    }

    // Job 11: a tap tosses, the player jumps, a swipe serves; the opponent runs to the predicted
    // spot.
    [Fact]
    public void TapTossesThePlayerJumpsAndASwipeServes()
    {
        playerInput input = ToMatch();
        Rigidbody ball = Find("ball").GetComponent<Rigidbody>(), player = Find("player").GetComponent<Rigidbody>();
        Animator opponent = Find("opp0").GetComponent<Animator>();
        Do("tap 200 200");
        Assert.Equal(new[] { "toss" }, Find("player").GetComponent<Animator>().triggers);
        Assert.True(ball.velocity.y > 0);
        Do("wait 0.7");
        Assert.True(player.velocity.y > 0);
        Do("swipe 400 100 400 300");
        Assert.Equal(new[] { "toss", "serve" }, Find("player").GetComponent<Animator>().triggers);
        Assert.Equal(1, input.gameState);
        Assert.True(ball.velocity.z > 0);
        Assert.True(opponent.GetBool("isRunning"));
        Do("wait 2.5");
        Assert.False(opponent.GetBool("isRunning"));
        Assert.True(Near(Get<Vector3>(input, "oppPos"), Find("opponent").transform.position));
    }

    // Job 12: the opponent returns the ball that reaches it, with a shrinking
    // landing marker; the joystick moves the player; a hittable ball is blocked at once, then a
    // swipe in the air returns it.
    [Fact]
    public void OpponentReturnsThePlayerMovesBlocksAndReturns()
    {
        playerInput input = ToMatch();
        Rigidbody ball = Find("ball").GetComponent<Rigidbody>();
        Transform player = Find("player").transform, spot = Find("landSpot").transform;
        Serve();
        Do("wait 1.4", "touch ball oppTrigger");
        Assert.True(spot.gameObject.activeSelf);
        Assert.True(ball.velocity.z < 0);
        float x = player.position.x;
        Do("drag 200 200 240 200 0.5");
        Assert.True(player.position.x > x);
        Assert.True(spot.localScale.x < 3.5f);
        Do("touch ball hitzone", "wait 0.05");
        Assert.Equal(2, input.gameState);
        Assert.True(ball.velocity.y > 0);
        Do("wait 0.7", "swipe 400 100 400 300");
        Assert.Equal(1, input.gameState);
        Assert.True(ball.velocity.z > 0);
    }

    // The same drag moves the player the same wherever the stick is anchored.
    [Fact]
    public void SameDragMovesTheSameOnEitherSide()
    {
        ToMatch();
        Rigidbody player = Find("player").GetComponent<Rigidbody>();
        Serve();
        Do("wait 0.2", "drag 150 200 180 200 0.1", "wait 0.1");
        float left = player.velocity.x;
        player.velocity = Vector3.zero;
        Do("drag 600 200 630 200 0.1", "wait 0.1");
        Assert.True(left > 0);
        Assert.Equal(left, player.velocity.x, 3);
    }

    // Job 13: points from score, fail and score_opp; the fail-zone point goes to whoever did not
    // hit last; serve sides alternate; ACE and GET READY.
    [Fact]
    public void PointsFromEachZoneAndServeSidesAlternate()
    {
        ToMatch();
        Transform player = Find("player").transform;
        float side = player.position.x;
        Serve();
        Do("wait 0.5", "touch ball score");
        Assert.Equal("1", Text("scoreText"));
        Assert.True(Saw("[text] gameText: ACE!"));
        Assert.Equal(-side, player.position.x);
        Serve();
        Do("wait 0.5", "touch ball fail");
        Assert.Equal(("1", "1"), (Text("scoreText"), Text("scoreText_AI")));
        Assert.True(Saw("[text] gameText: GET READY"));
        Assert.Equal(side, -Find("opponent").transform.position.x);
        Do("wait 1.3", "touch ball oppTrigger", "wait 1", "touch ball fail");
        Assert.Equal("2", Text("scoreText"));
        Serve();
        Do("wait 1.4", "touch ball oppTrigger", "wait 1", "touch ball score_opp");
        Assert.Equal("2", Text("scoreText_AI"));
    }

    // A win at 10 needs two clear, for either side: Match Point, Last Chance, then the loss.
    [Fact]
    public void WinAtTenNeedsTwoClear()
    {
        playerInput input = ToMatch();
        Set(input, "score", 9);
        Set(input, "oppScore", 9);
        Serve();
        Do("wait 0.5", "touch ball score");
        Assert.True(Saw("[text] gameText: Match\\nPoint!"));
        Serve();
        Do("wait 0.5", "touch ball fail", "touch ball score_opp");
        Assert.True(Saw("[text] gameText: Last\\nChance..."));
        Assert.False(Saw("[text] gameText: You Lost"));
        Do("touch ball score_opp");
        Assert.True(Saw("[text] gameText: You Lost"));
    }

    // Job 14: a tournament win shows the texts, unlocks and saves, then the interstitial, then the
    // next match.
    [Fact]
    public void TournamentWinUnlocksSavesThenAdThenNextMatch()
    {
        playerInput input = PlayTournamentMatch(1, true);
        Assert.True(Saw("[text] gameText: You WON"));
        Assert.True(Saw("[text] winText0: Perfect!\\nNUBIA unlocked"));
        Assert.True(Saw("[text] winText1: Final score\\nPlayer 10 : 0 NUBIA"));
        Assert.True(Saw("[text] winText2: Next up after the ad break:\\nJOHNSON"));
        Assert.Equal((1, 2, 2), (Manager.bestMatch, Manager.matchNumber, SaveData.saveMatchNumber));
        Assert.True(Engine.Log.IndexOf("[ad] interstitial, personalized") < Engine.Log.LastIndexOf("[scene] level"));
        Assert.True(Find("opp2").activeSelf);
    }

    // The tournament's end: the last match won makes the champion; a loss after match 2 sets the
    // rate prompt, an earlier one does not; both end the tournament in the menu.
    [Theory]
    [InlineData(4, true, "You are the V-Ball Champion!", true)]
    [InlineData(3, false, "Next match coming up after the ad", true)]
    [InlineData(2, false, "Next match coming up after the ad", false)]
    public void TournamentEnds(int match, bool win, string last, bool rate)
    {
        PlayTournamentMatch(match, win);
        Assert.True(Saw("[text] winText2: " + last.Replace("\n", "\\n")));
        Assert.Equal((rate, 0), (Manager.isRate, Manager.matchNumber));
        Assert.True(Find("screen6").activeSelf == rate);
    }

    // Winning an earlier tournament match keeps the opponents unlocked before.
    [Fact]
    public void EarlierTournamentWinKeepsBestMatch()
    {
        ToMenu();
        Manager.bestMatch = 3;
        Do("click Click_Tourn", "wait 12");
        Set(Live<playerInput>(), "score", 9);
        Serve();
        Do("wait 0.5", "touch ball score", "wait 10");
        Assert.Equal((3, 1), (Manager.bestMatch, Manager.matchNumber));
    }

    // Job 15: pause stops time, shows one random panel and blocks a toss; resume saves; back to
    // the menu marks the tutorial done.
    [Fact]
    public void PauseBlocksTheTossThenResumesSavesAndLeaves()
    {
        ToMatch();
        Animator player = Find("player").GetComponent<Animator>();
        Do("click LevelOptionsClick");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("pauseScreen").activeSelf);
        Assert.Single(Enumerable.Range(0, 4), i => Find("pauseGame" + i).activeSelf);
        Do("tap 200 200", "wait 1");
        Assert.Empty(player.triggers);
        Do("click LevelOptionsClick");
        Assert.Equal(1, Time.timeScale);
        Assert.True(File.Exists(SaveLoad.currentFilePath));
        Do("tap 200 200");
        Assert.Equal(new[] { "toss" }, player.triggers);
        Do("click LevelMenuClick", "wait 1");
        Assert.True(SaveData.saveHasTuted);
        Assert.Equal(2, Count("[scene] menu"));
    }

    // Job 16: the skin cycles and colours the player; the sensitivity slider sets the
    // speed; sound toggles the beach sounds.
    [Fact]
    public void SkinSensitivityAndBeachSounds()
    {
        playerInput input = ToMatch();
        Do("click Click_Skin");
        Assert.Equal(Manager.skinTones[1], input.playerSkin.color);
        Assert.Equal(Manager.skinTones[1], input.guiSkinCol.color);
        Do("click Click_Skin", "click Click_Skin", "click Click_Skin", "click Click_Skin");
        Assert.Equal((0, Manager.skinTones[0]), (Manager.skinChoice, input.playerSkin.color));
        Assert.Equal(new Color32(233, 219, 198, 255), input.guiSkinCol.color);
        Do("slide sensitivity 3.5");
        Assert.Equal((3.5f, 3.5f), (Manager.speedChoice, Get<float>(input, "speedSens")));
        AudioSource beach = Find("beach").GetComponent<AudioSource>();
        Assert.True(beach.isPlaying);
        Do("click Click_Sound");
        Assert.Equal((false, false), (beach.isPlaying, Manager.isSoundOn));
        Do("click Click_Sound");
        Assert.Equal((true, true), (beach.isPlaying, Manager.isSoundOn));
    }
}
