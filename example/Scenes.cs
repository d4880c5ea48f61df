// The scenes that the game loads ("logo", "menu", "level"), built as the engine would load them: the
// objects, components and references that the scripts' public fields expect. No Unity scene file
// is written; art is a blank placeholder (clips and materials carry only a name). Screen points
// are pixels; world units are the game's.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code from a builder method that the engine runs under the scene's name, so
/// a scene is complete only through what its builder creates and wires here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The three names are the ones that Program.Start and managerScript.IsLoading pass on, so a
    /// scene renamed here must be renamed there as well.
    /// </summary>
    public static void Register()
    {
        Engine.Register("logo", Logo);
        Engine.Register("menu", Menu);
        Engine.Register("level", Level);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to the parent, or world
    /// coordinates when the parent is null. For example, servePos at (0, 2, 1) under the player at
    /// (10, 7.5, 0) ends up at world (10, 9.5, 1) while the player is unrotated and unscaled.
    /// Activity is set last, so an object made inactive still gets its tag and position first.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, float z, bool active = true, string tag = "Untagged")
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        g.tag = tag;
        g.SetActive(active);
        return g;
    }

    static RectTransform Ui(string name, Transform parent, float x, float y, float width = 100, bool active = true)
    {
        // The RectTransform is requested in the constructor, so the cast holds; a plain new
        // GameObject would carry an ordinary Transform and the cast would throw.
        RectTransform r = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        r.parent = parent;
        r.localPosition = new Vector3(x, y, 0);
        // Height is fixed at 100 pixels; only the width varies.
        r.sizeDelta = new Vector2(width, 100);
        r.gameObject.SetActive(active);
        return r;
    }

    static Text Label(string name, Transform parent, float x, float y)
    {
        return Ui(name, parent, x, y).gameObject.AddComponent<Text>();
    }

    // A trigger zone: the host reports its contacts.
    static GameObject Zone(string name, string tag, Transform parent, float x, float y, float z, bool active = true)
    {
        // A zone made inactive cannot be touched yet, because Program.Contact answers with no
        // contact unless both colliders are enabled and active in the hierarchy.
        GameObject g = Make(name, parent, x, y, z, active, tag);
        g.AddComponent<BoxCollider>();
        return g;
    }

    static AudioClip Clip(string name)
    {
        // Only the name is set, so a clip is told apart from the others by its name alone.
        return new AudioClip { name = name };
    }

    static Camera MainCamera(float x, float y, float z)
    {
        // The MainCamera tag is what Camera.main looks for, and managerScript.PlaySound plays each
        // clip at Camera.main's position, so every scene builds one camera this way.
        return Make("camera", null, x, y, z, true, "MainCamera").AddComponent<Camera>();
    }

    static RectTransform Canvas()
    {
        // Centred on the screen and as wide as it: on a 1920 by 1080 screen it sits at (960, 540)
        // with a width of 1920.
        return Ui("canvas", null, Screen.width / 2f, Screen.height / 2f, Screen.width);
    }

    // The logo, and the manager object kept across scenes: its music and loading screen come
    // first, so that their scripts start before the manager's.
    static void Logo()
    {
        MainCamera(0, 5, -20);
        // The manager is a root object with no parent, which DontDestroyOnLoad in
        // managerScript.Awake needs in order to keep it across scene loads.
        GameObject manager = new GameObject("manager");
        AudioSource music = Make("music", manager.transform, 0, 0, 0).AddComponent<AudioSource>();
        music.clip = Clip("menuMusic");
        music.volume = 0.25f;
        music.Play();
        // managerScript.Start hands the saved sound setting to this fade through MusicControl, so
        // it must be wired into m._music before the manager starts.
        audioFade fade = music.gameObject.AddComponent<audioFade>();
        // The loading screen waits with its top edge at the bottom of the screen.
        RectTransform loading = Ui("loading", manager.transform, Screen.width / 2f, 0, Screen.width);
        // The bar sits half a screen below the loading screen's pivot and is half the screen wide.
        // It starts empty, and screenFollow is handed the loading screen to follow.
        RectTransform bar = Ui("loadBar", loading, 0, -Screen.height / 2f, Screen.width / 2f);
        bar.gameObject.AddComponent<Image>().fillAmount = 0;
        bar.gameObject.AddComponent<screenFollow>()._screenTrans = loading;
        managerScript m = manager.AddComponent<managerScript>();
        m._music = fade;
        m._loadTrans = loading;
        m.whipSound = Clip("whip");
        m.clickSoundLow = Clip("clickLow");
        m.clickSoundHigh = Clip("clickHigh");
        m.cheerSound = Clip("cheer");
        m._ads = manager.AddComponent<adScript>();
        // managerScript.MakeHitSound reaches this helper through SoundEffectsHelper.Instance
        // rather than through a field on the manager.
        manager.AddComponent<SoundEffectsHelper>().hitSounds = new[] { Clip("hit1"), Clip("hit2"), Clip("hit3"), Clip("hit4") };

        // The ball waits 15 units in front of the logo zone at z 0, tagged "ball" and with gravity
        // off.
        GameObject ball = Make("ball", null, 0, 5, -15, true, "ball");
        ball.AddComponent<BoxCollider>();
        // The zone itself is left Untagged; the "logo" tag goes on the six pieces instead.
        logoScript logo = Zone("logo", "Untagged", null, 0, 5, 0).AddComponent<logoScript>();
        logo.ball = ball.AddComponent<Rigidbody>();
        logo.ball.useGravity = false;
        logo._sunTrans = Make("sun", null, 0, 50, 0).transform;
        for (int i = 0; i < 6; i++)
        {
            // The pieces sit at x −5, −3, −1, 1, 3 and 5, one unit behind the zone, with gravity
            // off and colliders disabled.
            GameObject piece = Make("piece" + i, null, i * 2 - 5, 5, 1, true, "logo");
            piece.AddComponent<Rigidbody>().useGravity = false;
            piece.AddComponent<BoxCollider>().enabled = false;
        }
    }

    // Screens sit at x 0 (the start screen) or 800 (off to the right); 6, the rate prompt, is
    // hidden until it is needed.
    static void Menu()
    {
        MainCamera(0, 0, -10);
        RectTransform canvas = Canvas();
        guiScript gui = canvas.gameObject.AddComponent<guiScript>();
        gui._guiTrans = new Transform[7];
        for (int i = 0; i < 7; i++)
            gui._guiTrans[i] = Ui("screen" + i, canvas, i == 0 || i == 6 ? 0 : 800, 0, 800, i != 6);
        // The back button starts hidden on the start screen.
        gui.backBut = Ui("back", canvas, -350, 200, 100, false).gameObject;
        gui.oppName = Label("oppName", canvas, 0, 100);
        gui.sets = new Text[0];
        // All three option buttons share one spot, the same place as soundOff.
        gui.options_Buts = new Transform[] { Ui("option0", canvas, 350, 200), Ui("option1", canvas, 350, 200), Ui("option2", canvas, 350, 200) };
        gui.soundOff = Make("soundOff", canvas, 350, 200, 0);
        // Defeat and go share one spot; only go starts shown.
        gui.defeatOb = Make("defeat", canvas, 0, -50, 0, false);
        gui.goOb = Make("go", canvas, 0, -50, 0);
        // The opponent models sit outside the canvas, at z 0.9, and all five start inactive.
        gui._oppsTrans = Make("opps", null, 0, 0, 0.9f).transform;
        gui.oppSelect = new GameObject[5];
        for (int i = 0; i < 5; i++)
            gui.oppSelect[i] = Make("oppModel" + i, gui._oppsTrans, 0, 0, 0, false);
        gui.gdprOb = Make("gdprFirst", canvas, 0, 0, 0, false);
        gui.gdprText = Label("gdprText", canvas, 0, -100);
        gui.titleTexts = new Transform[] { Ui("title0", canvas, 0, 180), Ui("title1", canvas, 0, 130) };
        Make("gdprPanel", canvas, 0, 0, 0, false);
    }

    // The court runs along z: the player's side below 0, the opponent's beyond, at z 40.
    static void Level()
    {
        RectTransform canvas = Canvas();
        // This is the serve position traced above, (10, 9.5, 1), so the ball starts where the
        // player serves from.
        GameObject ball = Make("ball", null, 10, 9.5f, 1, true, "ball");
        ball.AddComponent<BoxCollider>();
        ball.AddComponent<Rigidbody>().useGravity = false;
        playerInput input = ball.AddComponent<playerInput>();
        // The view sits 5 units below the ball, at world (10, 4.5, 1).
        input._ballViewTrans = Make("ballView", ball.transform, 0, -5, 0).transform;

        // The player starts inactive and is also handed to introScript as playerOb.
        GameObject player = Make("player", null, 10, 7.5f, 0, false, "player");
        player.AddComponent<BoxCollider>();
        input._playerRB = player.AddComponent<Rigidbody>();
        // The ground height matches the y the player is placed at.
        input._playerRB.groundHeight = 7.5f;
        player.AddComponent<gravControl>()._thisRB = input._playerRB;
        input._playerAnim = player.AddComponent<Animator>();
        // One transform serves as both the player and its view.
        input._playerTrans = input._playerViewTrans = player.transform;
        input.servePos = Make("servePos", player.transform, 0, 2, 1).transform;
        // The hit zone is at world (10, 10.5, 1), one unit in front of the serve position and one
        // unit above it.
        Zone("hitzone", "Untagged", player.transform, 0, 3, 1).AddComponent<hitScript>()._playerIn = input;
        input.playerSkin = new Material { name = "playerSkin" };

        GameObject opponent = Make("opponent", null, 0, 6, 40);
        input._oppTrans = opponent.transform;
        input.opponents = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            input.opponents[i] = Make("opp" + i, opponent.transform, 0, 0, 0, false);
            input.opponents[i].AddComponent<Animator>();
        }
        // Its world position is (0, 9, 40), and oppHitScript calls ReturnBall only for a collider
        // tagged "ball".
        Zone("oppTrigger", "Untagged", opponent.transform, 0, 3, 0).AddComponent<oppHitScript>()._playerIn = input;

        // Each zone is tagged with its own name. score lies on the opponent's side at z 30,
        // score_opp on the player's at z −10, and grav is high above the court at y 20.
        Zone("fail", "fail", null, 0, 0, 0);
        Zone("score", "score", null, 0, 6, 30);
        Zone("score_opp", "score_opp", null, 0, 6, -10);
        Zone("grav", "grav", null, 0, 20, 0);
        input.tutServe1 = Zone("tutServe1", "tut", null, -8, 12, 20, false);
        input.tutServe2 = Zone("tutServe2", "tut2", null, 8, 12, 20, false);
        input.tutServe3 = Zone("tutServe3", "tut3", null, 0, 6, 50, false);
        // The green area that the movement step shows.
        input.tutServe4 = Zone("tutServe4", "Untagged", null, 0, 7.5f, -5, false);
        checkColScript marker = input.tutServe4.AddComponent<checkColScript>();
        // Only this first marker is flagged isFirst; tutServe5, 5 units to the right, gets the
        // same script without the flag.
        marker.isFirst = true;
        marker._playerIn = input;
        input.tutServe5 = Zone("tutServe5", "Untagged", null, 5, 7.5f, -5, false);
        input.tutServe5.AddComponent<checkColScript>()._playerIn = input;

        // The camera looks on from behind and above the player's side and also carries the intro
        // and ball-tracking scripts.
        Camera cam = MainCamera(0, 25, -40);
        introScript intro = cam.gameObject.AddComponent<introScript>();
        input.view4 = cam.gameObject.AddComponent<lookAtScript>();
        input.view4._ballTrans = ball.transform;
        intro._parTrans = player.transform;
        intro._playIn = input;
        intro.playerOb = player;
        intro._oppText = Label("oppText", canvas, 0, 100);
        intro._oppTextTrans = intro._oppText.transform;
        // The opponent text is hidden by a zero scale rather than by deactivation.
        intro._oppTextTrans.localScale = Vector3.zero;
        intro._oppInfo = Label("oppInfo", canvas, 0, 0);
        intro._oppCats = Make("oppCats", canvas, 0, -100, 0, false);
        // The score HUD is one object, shared by introScript as gui1 and by playerInput as
        // scoreOb.
        intro.gui1 = input.scoreOb = Make("scoreHud", canvas, 0, 200, 0, false);
        intro.gui2 = Make("gameOptions", canvas, -350, 200, 0, false);
        intro.gui3 = Make("pauseButton", canvas, 350, 200, 0, false);

        Transform hud = input.scoreOb.transform;
        // The four score labels are laid out left to right, at −200, −100, 100 and 200 relative to
        // the HUD.
        input.scoreNames = Label("scoreNames", hud, -200, 0);
        input.scoreText = Label("scoreText", hud, -100, 0);
        input.scoreText_AI = Label("scoreText_AI", hud, 100, 0);
        input.scoreNames_AI = Label("scoreNames_AI", hud, 200, 0);
        input.gameText = Label("gameText", canvas, -700, 50);
        input.winTexts = new[] { Label("winText0", canvas, -700, 100), Label("winText1", canvas, -700, 0), Label("winText2", canvas, -700, -100) };
        // The text is created active, but inside an inactive panel, so it stays hidden until the
        // panel is shown.
        input.tutText = Label("tutText", Make("tutPanel", canvas, 0, 150, 0, false).transform, 0, 0);
        input.nonTutObs = new[] { input.scoreOb };
        input.tutHand = Make("tutHand", canvas, 0, 0, 0, false).transform;
        input.tutBut = Make("tutBut", canvas, -350, 200, 0);
        input.tutScoreOb = Make("tutScore", canvas, -100, 200, 0, false);
        input.tutScoreOppOb = Make("tutScoreOpp", canvas, 100, 200, 0, false);
        input._stickPar = Make("stick", null, 0, 0, 0, false).transform;
        input._stickTrans = Make("stickKnob", input._stickPar, 0, 0, 0).transform;
        input.pauseScreen = Make("pauseScreen", canvas, 0, 0, 0, false);
        input.pauseGames = new GameObject[5];
        for (int i = 0; i < 5; i++)
            input.pauseGames[i] = Make("pauseGame" + i, canvas, 0, -100, 0, false);
        input.soundOff = Make("soundOff", canvas, 0, 0, 0);
        input.guiSkinCol = Make("skinButton", canvas, 0, 0, 0).AddComponent<Image>();
        input.slideVal = Make("sensitivity", canvas, 0, 0, 0).AddComponent<Slider>();
        // The slider's new value is dropped; Slide_Sens is called with no argument.
        input.slideVal.onValueChanged = value => input.Slide_Sens();
        input._beachSounds = Make("beach", null, 0, 0, 0).AddComponent<AudioSource>();
        input._beachSounds.clip = Clip("beachSounds");
        // The landing spot starts hidden, just above the 6 height used for the opponent and the
        // ball shadow.
        input._landSpotTrans = Make("landSpot", null, 0, 6.1f, 0, false).transform;

        GameObject crowd = Make("crowd", null, 0, 0, 60);
        crowd.AddComponent<crowdScript>();
        for (int i = 0; i < 4; i++)
            Make("fan" + i, crowd.transform, i * 3, 0, 0).AddComponent<Animation>();
        // The shadow is handed the ball's transform and starts at y 6.
        Make("ballShadow", null, 0, 6, 0).AddComponent<ballFollowScript>()._ballTrans = ball.transform;
    }
}
