/*
 * Drives the main menu. It slides screen panels in and out horizontally with tweens, tracks which
 * panel is showing and which one Back returns to, and steps through opponents. Buttons are routed
 * to the shared managerScript instance for sound, saving, ad consent and level loading. Start must
 * run first, since it caches panel widths, options button positions and the opponent row's
 * off-screen x values that later clicks read. _onScreen changes only when a MoveIn tween
 * completes, and isAnimatingOut and isAnimatingIn stop a second click from starting a competing
 * tween on that half of a transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class guiScript : MonoBehaviour
{
    /// <summary>
    /// Seconds that each panel and opponent-row slide takes. MoveOut, MoveIn and MoveOpps all use
    /// it so the pieces arrive together.
    /// </summary>
    float moveTime = 0.5f;
    private bool isAnimatingOut;
    private bool isAnimatingIn;
    public Transform[] _guiTrans;
    private float guiWidth;
    public GameObject backBut;
    /// <summary>
    /// Panel currently centred. It is set only when a MoveIn tween finishes.
    /// </summary>
    private Transform _onScreen;
    /// <summary>
    /// Panel that Click_Back slides in. Click_Menu records only screens 0, 1 and 3 here.
    /// </summary>
    private Transform _lastScreen;
    /// <summary>
    /// Off-screen x offsets in the panels' local space. New panels start at +800 and the old one
    /// leaves to -800, and Click_Back mirrors this.
    /// </summary>
    Vector3 guiRight = new Vector3(800.0f, 0.0f, 0.0f);
    Vector3 guiLeft = new Vector3(-800.0f, 0.0f, 0.0f);
    int oppNumber;
    public Text oppName;
    public Text[] sets;
    public Transform[] options_Buts;
    float optionsButWidth;
    float optionsPosX;
    float optionsPosY;
    /// <summary>
    /// oppNumber indexes this array. It also indexes oppSelect and is passed to the manager as
    /// OpponentNumber.
    /// </summary>
    string[] oppNames = { "AKI", "NUBIA", "JOHNSON", "JASMINE", "VLAD" };
    public GameObject soundOff;
    public GameObject defeatOb;
    public GameObject goOb;
    public GameObject[] oppSelect;
    public Transform _oppsTrans;
    /// <summary>
    /// Fixed z used for every position of the opponent row.
    /// </summary>
    float oppsTransHeight = 0.9f;
    /// <summary>
    /// World x of the opponent row when it sits off to one side. MoveOut sets it to oppSelX_pos or
    /// to the mirrored oppSelX_min, and MoveOpps reads it.
    /// </summary>
    float oppSelX;
    float oppSelX_pos;
    float oppSelX_min;
    private bool isLooking;
    /// <summary>
    /// Set by OnApplicationPause and cleared by OpenFacebookPage.
    /// </summary>
    private bool leftApp;

    public GameObject gdprOb;
    public Text gdprText;
    public Transform[] titleTexts;
    // Use this for initialization
    void Start()
    {
        // Stored consent value: 0 means no choice yet, so the consent panel is shown. Values 1 and
        // 2 only set the label.
        if(PlayerPrefs.GetInt("gdpr") == 0)
        {
            gdprOb.SetActive(true);
        }
        else if(PlayerPrefs.GetInt("gdpr") == 1)
        {
            gdprText.text = "Targeted Ads On";
        }else if(PlayerPrefs.GetInt("gdpr") == 2)
        {
            gdprText.text = "Targeted Ads Off";
        }
        
        // Projects screen 3's screen-space position into world x so the opponent row starts beside
        // the view. Example: if this gives 6, the row rests at x 6, returns to 6 when screen 3
        // leaves to the right, and goes to -6 when it leaves to the left.
        oppSelX = Camera.main.ScreenToWorldPoint(_guiTrans[3].position).x;
        oppSelX_pos = oppSelX;
        oppSelX_min = oppSelX * -1;
        _oppsTrans.position = new Vector3(oppSelX, 0.0f, oppsTransHeight);

        // Resting position and width of the first options button, read before any tween moves it.
        // Options_Menu compares against these values and offsets from them.
        optionsPosX = options_Buts[0].localPosition.x;
        optionsPosY = options_Buts[0].localPosition.y;
        optionsButWidth = options_Buts[0].GetComponent<RectTransform>().rect.width;
        _onScreen = _guiTrans[0];
        guiWidth = _guiTrans[0].GetComponent<RectTransform>().rect.width;
        // When the manager asks for a rating prompt, the options buttons and the main panel are
        // hidden and panel 6 is shown instead. Click_Rate undoes exactly this.
        if (managerScript.instance.isRate)
        {
            foreach (var t in options_Buts)
            {
                t.gameObject.SetActive(false);
            }
            _guiTrans[0].gameObject.SetActive(false);
            _guiTrans[6].gameObject.SetActive(true);
        }
        _lastScreen = _onScreen;
        oppNumber = managerScript.instance.OpponentNumber;
        oppName.text = oppNames[oppNumber];
        if (managerScript.instance.isSoundOn)
        {
            soundOff.SetActive(false);
        }
        else
        {
            soundOff.SetActive(true);
        }
        // Tells the manager the menu has loaded, then starts the title entrance and shows the
        // banner.
        managerScript.instance.IsLoaded();
        StartCoroutine(TitleMove());
        managerScript.instance.ShowBanner();
    }

    private IEnumerator TitleMove()
    {
        // The titles' authored positions are saved first. The titles are then moved off to the
        // left by one panel width and tweened back to these values after two seconds, with the
        // second title trailing by 0.2 seconds.
        Vector3 tempTit1 = titleTexts[0].localPosition;
        Vector3 tempTit2 = titleTexts[1].localPosition;
        titleTexts[0].localPosition = new Vector3(-guiWidth, tempTit1.y, 0.0f);
        titleTexts[1].localPosition = new Vector3(-guiWidth, tempTit2.y, 0.0f);
        yield return new WaitForSeconds(2.0f);
        Go.to(titleTexts[0], 0.5f, new GoTweenConfig().localPosition(tempTit1).setEaseType(GoEaseType.QuadInOut));
        yield return new WaitForSeconds(0.2f);
        Go.to(titleTexts[1], 0.5f, new GoTweenConfig().localPosition(tempTit2).setEaseType(GoEaseType.QuadInOut));
        yield return null;
    }

    public void Click_QuickMatch()
    {
        // While the defeat marker is showing, the chosen opponent is beyond bestMatch, and quick
        // play is refused without a sound.
        if (!defeatOb.activeSelf)
        {
            managerScript.instance.MakeClickSoundLow();
            managerScript.instance.isTut = false;
            managerScript.instance.isTourn = false;
            managerScript.instance.OpponentNumber = oppNumber;
            managerScript.instance.IsLoading("level");
        }
    }

    public void Click_Tourn()
    {
        // With no tournament in progress (matchNumber 0), a new one starts at once. Otherwise
        // panel 5 slides in so the player can choose.
        if(managerScript.instance.matchNumber == 0)
        {
            managerScript.instance.MakeClickSoundLow();
            managerScript.instance.isTut = false;
            managerScript.instance.isTourn = true;
            managerScript.instance.IsLoading("level");
        }
        else
        {
            Click_Menu(5);
        }
    }

    public void Click_Tourn_Cont(bool isCont)
    {
        managerScript.instance.MakeClickSoundLow();
        if (!isCont)
        {
            managerScript.instance.matchNumber = 0;
            Click_Tourn();
        }
        else
        {
            managerScript.instance.isTut = false;
            managerScript.instance.isTourn = true;
            managerScript.instance.IsLoading("level");
        }
    }

    public void Click_Tut()
    {
        managerScript.instance.MakeClickSoundLow();
        managerScript.instance.isTourn = false;
        managerScript.instance.isTut = true;
        managerScript.instance.IsLoading("level");
    }

    public void Click_Opps(bool isUp)
    {
        managerScript.instance.MakeClickSoundHigh();
        // The outgoing opponent model is hidden before the index changes, since oppSelect uses the
        // same index.
        oppSelect[oppNumber].SetActive(false);
        if (isUp)
        {
            // The index wraps both ways over the five opponents: up from 4 goes to 0, and down
            // from 0 goes to 4.
            if (oppNumber < oppNames.Length-1)
            {
                oppNumber++;
            }
            else
            {
                oppNumber = 0;
            }

        }
        else
        {
            if (oppNumber > 0)
                oppNumber--;
            else
                oppNumber = 4;
        }
        oppSelect[oppNumber].SetActive(true);
        // Opponents above the best match reached show the defeat marker instead of go. Example:
        // with bestMatch 2, choosing index 3 shows defeat, and Click_QuickMatch then does nothing.
        if(oppNumber > managerScript.instance.bestMatch)
        {
            goOb.SetActive(false);
            defeatOb.SetActive(true);
        }
        else
        {
            defeatOb.SetActive(false);
            goOb.SetActive(true);
        }

        oppName.text = oppNames[oppNumber];
    }

    public void Click_Menu(int screenNum)
    {
        // Clicking the panel that is already showing does nothing.
        if (_onScreen != _guiTrans[screenNum])
        {
            // Panel 1 is replaced by the tutorial until the save data records that the tutorial
            // was done.
            if(screenNum == 1 && !SaveData.saveHasTuted)
            {
                Click_Tut();
            }
            else
            {
                managerScript.instance.MakeClickSoundLow();
                // Only panels 0, 1 and 3 become the Back target. Other panels, such as 5, slide in
                // without changing where Back leads.
                if (screenNum == 0 || screenNum == 1 || screenNum == 3)
                {
                    _lastScreen = _guiTrans[screenNum];
                }
                // Each half of the transition is skipped while a tween of that kind is still
                // running, so rapid clicks cannot start two slides on the same half.
                if (!isAnimatingOut)
                {
                    StartCoroutine(MoveOut(new Vector3(guiLeft.x, _guiTrans[screenNum].localPosition.y, 0.0f)));
                }
                if (!isAnimatingIn)
                {
                    // The incoming panel is placed off the right edge, keeping its height, before
                    // it slides to x 0.
                    _guiTrans[screenNum].localPosition = new Vector3(guiRight.x, _guiTrans[screenNum].localPosition.y, 0.0f);
                    StartCoroutine(MoveIn(_guiTrans[screenNum]));
                }
            }
        }
    }

    public void Click_Back()
    {
        managerScript.instance.MakeClickSoundHigh();
        // Back from panel 1 leads to 0, and from panel 3 leads to 1. From any other panel it
        // returns to whatever _lastScreen already holds.
        if(_onScreen == _guiTrans[1])
        {
            _lastScreen = _guiTrans[0];
        }else if(_onScreen == _guiTrans[3])
        {
            _lastScreen = _guiTrans[1];
        }
        
        if (!isAnimatingOut)
        {
            // The direction mirrors Click_Menu: the current panel leaves to the right and the
            // target comes in from the left.
            StartCoroutine(MoveOut(new Vector3(guiRight.x, _onScreen.localPosition.y, 0.0f)));
        }
        if (!isAnimatingIn)
        {
            _lastScreen.localPosition = new Vector3(guiLeft.x, _lastScreen.localPosition.y, 0.0f);
            StartCoroutine(MoveIn(_lastScreen));
        }
    }

    private IEnumerator MoveOut(Vector3 movePos)
    {
        isAnimatingOut = true;
        // Leaving panel 3 also moves the opponent row off on the side the panel exits, using the x
        // values cached in Start.
        if(_onScreen == _guiTrans[3])
        {
            if (movePos.x < 0.0f)
            {
                oppSelX = oppSelX_min;
            }else
            {
                oppSelX = oppSelX_pos;
            }
            StartCoroutine(MoveOpps(false));
        }
        Vector3 toPos = new Vector3(movePos.x, _onScreen.localPosition.y, 0.0f);
        // The flag stays set until the tween reports completion, which is what the guards in
        // Click_Menu and Click_Back wait on.
        yield return StartCoroutine(Go.to(_onScreen, moveTime, new GoTweenConfig().localPosition(toPos).setEaseType(GoEaseType.QuadInOut)).waitForCompletion());
        isAnimatingOut = false;
    }

    private IEnumerator MoveIn(Transform _trans)
    {
        isAnimatingIn = true;
        // Entering panel 3 shows the current opponent model and slides the row to x 0 alongside
        // the panel.
        if(_trans == _guiTrans[3])
        {
            oppSelect[oppNumber].SetActive(true);
            StartCoroutine(MoveOpps(true));
        }
        Vector3 toPos = new Vector3(0.0f, _trans.localPosition.y, 0.0f);
        yield return StartCoroutine(Go.to(_trans, moveTime, new GoTweenConfig().localPosition(toPos).setEaseType(GoEaseType.QuadInOut)).waitForCompletion());
        // _onScreen is updated only after arrival. The back button is shown on every panel except
        // the main one.
        _onScreen = _trans;
        if (_onScreen != _guiTrans[0])
        {
            backBut.SetActive(true);
        }
        else
        {
            backBut.SetActive(false);
        }
        isAnimatingIn = false;
    }

    private IEnumerator MoveOpps(bool isIn)
    {
        if (isIn)
        {
            yield return StartCoroutine(Go.to(_oppsTrans, moveTime, new GoTweenConfig().position(new Vector3(0.0f, 0.0f, oppsTransHeight)).setEaseType(GoEaseType.QuadInOut)).waitForCompletion());
        }
        else
        {
            // The model is hidden only after the row has finished moving off, so it stays visible
            // during the slide.
            yield return StartCoroutine(Go.to(_oppsTrans, moveTime, new GoTweenConfig().position(new Vector3(oppSelX, 0.0f, oppsTransHeight)).setEaseType(GoEaseType.QuadInOut)).waitForCompletion());
            oppSelect[oppNumber].SetActive(false);
        }
    }

    public void Options_Menu()
    {
        managerScript.instance.MakeClickSoundHigh();
        // The menu counts as closed only while the first button sits exactly at its stored resting
        // x. Any other x, including mid-tween, makes the click close it.
        if (options_Buts[0].localPosition.x == optionsPosX)
        {
            // Opening fans the three buttons left by one, two and three button widths. Example: a
            // resting x of 300 and a width of 100 give 200, 100 and 0.
            float w = optionsButWidth;
            options_Buts[0].localPositionTo(.5f, new Vector3(optionsPosX - w, optionsPosY, 0.0f));
            options_Buts[1].localPositionTo(.5f, new Vector3(optionsPosX - (w*2), optionsPosY, 0.0f));
            options_Buts[2].localPositionTo(.5f, new Vector3(optionsPosX - (w*3), optionsPosY, 0.0f));
        }
        else
        {
            options_Buts[0].localPositionTo(.5f, new Vector3(optionsPosX, optionsPosY, 0.0f));
            options_Buts[1].localPositionTo(.5f, new Vector3(optionsPosX, optionsPosY, 0.0f));
            options_Buts[2].localPositionTo(.5f, new Vector3(optionsPosX, optionsPosY, 0.0f));
        }
    }

    public void Click_Sound()
    {
        // A hidden sound-off icon means sound is on, so this click turns sound off. The click
        // sound plays only when turning sound back on, after isSoundOn is set true.
        if (!soundOff.activeSelf)
        {
            managerScript.instance.isSoundOn = false;
            soundOff.SetActive(true);
            managerScript.instance.MusicControl(true);
        }
        else
        {
            managerScript.instance.isSoundOn = true;
            managerScript.instance.MakeClickSoundHigh();
            soundOff.SetActive(false);
            managerScript.instance.MusicControl(false);
            
        }
    }

    public void Click_Game(int gameChoice)
    {
        managerScript.instance.MakeClickSoundHigh();
        // Each index from 0 to 3 opens a different store page. Any other value does nothing.
        if (gameChoice == 0)
        {
            Application.OpenURL("market://details?id=com.example.rwc");
        } else if(gameChoice ==  1)
        {
            Application.OpenURL("market://details?id=com.example.sailing");
        }
        else if(gameChoice == 2)
        {
            Application.OpenURL("market://details?id=com.example.arshooter");
        }else if(gameChoice == 3)
        {
            Application.OpenURL("market://details?id=com.example.football");
        }
    }

    public void fbClick()
    {
        managerScript.instance.MakeClickSoundHigh();
        // isLooking blocks a second attempt while the one-second check is running.
        if (!isLooking)
        {
            StartCoroutine(OpenFacebookPage());
        }
    }

    private IEnumerator OpenFacebookPage()
    {
        // The app link opens first and leftApp is checked a second later. If the app was paused in
        // that time, the link is taken to have worked and the flag is reset; otherwise the web
        // page is opened.
        isLooking = true;
        Application.OpenURL("fb://page/000000000000000");
        yield return new WaitForSeconds(1.0f);
        if (leftApp)
        {
            leftApp = false;
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/examplestudio");
        }
        isLooking = false;
    }

    /// <summary>
    /// Records that the app was paused, for OpenFacebookPage to read.
    /// </summary>
    private void OnApplicationPause()
    {
        leftApp = true;
    }

    public void RateApp()
    {
        managerScript.instance.MakeClickSoundHigh();
        Application.OpenURL("market://details?id=com.example.vball");
    }

    public void InfoClick()
    {
        managerScript.instance.MakeClickSoundHigh();
        Application.OpenURL("http://studio.example/privacy-policy");
    }

    public void Click_Rate(bool isYes)
    {
        if (isYes)
        {
            // A yes is saved before the store page opens.
            managerScript.instance.hasRated = true;
            managerScript.instance.VBall_Save();
            RateApp();
        }
        else
        {
            managerScript.instance.MakeClickSoundHigh();
        }
        // Either answer clears the prompt and restores the main panel and the options buttons that
        // Start hid.
        managerScript.instance.isRate = false;
        _guiTrans[6].gameObject.SetActive(false);
        _guiTrans[0].gameObject.SetActive(true);
        foreach (var t in options_Buts)
        {
            t.gameObject.SetActive(true);
        }
    }

    public void ShowGDPR()
    {
        managerScript.instance.MakeClickSoundHigh();
        // Dismissing the consent panel stores 1, so the panel is not shown again and the label
        // reads targeted ads on at the next start.
        PlayerPrefs.SetInt("gdpr", 1);
        gdprOb.SetActive(false);
    }

    public void GDPR_Click(GameObject gdpr)
    {
        managerScript.instance.MakeClickSoundHigh();
        // With targeting off (2), one click turns it back on. Otherwise the click only toggles the
        // given panel, from which SetGDPR turns targeting off.
        if (PlayerPrefs.GetInt("gdpr")== 2)
        {
            gdprText.text = "Targeted Ads On";
            managerScript.instance.GDPR(false);
        }
        else
        {
            if (gdpr.activeSelf)
            {
                gdpr.SetActive(false);
            }
            else
            {
                gdpr.SetActive(true);
            }
        }
    }

    public void SetGDPR(GameObject gdpr)
    {
        managerScript.instance.MakeClickSoundHigh();
        // Turns targeting off through the manager, updates the label and closes the panel.
        managerScript.instance.GDPR(true);
        gdprText.text = "Targeted Ads Off";
        gdpr.SetActive(false);
    }
}
