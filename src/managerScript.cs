using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's manager, on the manager object of the logo scene and kept across scene loads. It
/// holds the match choices and the saved settings, runs the loading screen between scenes, and
/// hands sounds, music and ads to their scripts.
/// </summary>
public class managerScript : MonoBehaviour
{
    public static managerScript instance;
    public bool isTut;
    public bool isTourn;
    public bool isSoundOn;
    public bool hasRated;
    public bool isRate;
    public bool isAdWaiting;
    public int OpponentNumber;
    public int matchNumber;
    public int bestMatch;
    public int skinChoice;
    public float speedChoice;
    public Color[] skinTones = { new Color(0.91f, 0.86f, 0.78f), new Color(0.87f, 0.72f, 0.55f), new Color(0.76f, 0.57f, 0.4f), new Color(0.55f, 0.38f, 0.25f), new Color(0.36f, 0.24f, 0.16f) };
    public adScript _ads;
    public audioFade _music;
    public Transform _loadTrans;
    public AudioClip whipSound;
    public AudioClip clickSoundLow;
    public AudioClip clickSoundHigh;
    public AudioClip cheerSound;
    float moveTime = 0.5f;
    string sceneName = "logo";

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        SaveLoad.Load();
        bestMatch = SaveData.saveBestMatch;
        matchNumber = SaveData.saveMatchNumber;
        skinChoice = SaveData.saveSkinChoice;
        speedChoice = SaveData.saveSpeedSens;
        isSoundOn = SaveData.saveIsSoundOn;
        hasRated = SaveData.saveHasRated;
    }

    void Start()
    {
        // The saved sound setting holds for the music from the first scene on.
        MusicControl(!isSoundOn);
        StartCoroutine(LogoPlay());
    }

    /// <summary>
    /// The logo's ball is launched at 2 s and scatters the logo; once that has played, the menu
    /// loads.
    /// </summary>
    private IEnumerator LogoPlay()
    {
        yield return new WaitForSeconds(4.0f);
        IsLoading("menu");
    }

    /// <summary>
    /// The loading screen rises from below the screen, so the loading bar that follows its height
    /// fills. Going to a level fades the menu music out.
    /// </summary>
    public void IsLoading(string scene)
    {
        sceneName = scene;
        if (scene == "level")
        {
            _music.isFading = true;
        }
        StartCoroutine(LoadScene(scene));
    }

    /// <summary>
    /// After a match the interstitial comes first, and AfterAd loads the scene.
    /// </summary>
    private IEnumerator LoadScene(string scene)
    {
        yield return StartCoroutine(Go.to(_loadTrans, moveTime, new GoTweenConfig().position(new Vector3(_loadTrans.position.x, Screen.height, 0.0f)).setEaseType(GoEaseType.QuadInOut)).waitForCompletion());
        if (isAdWaiting)
        {
            isAdWaiting = false;
            _ads.Click_ShowAd(scene);
        }
        else
        {
            SceneManager.LoadScene(scene);
        }
    }

    public void AfterAd(string scene, bool shown)
    {
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Called once the new scene is up: the loading screen drops away, and in the menu the music
    /// comes back up while sound is on.
    /// </summary>
    public void IsLoaded()
    {
        Go.to(_loadTrans, moveTime, new GoTweenConfig().position(new Vector3(_loadTrans.position.x, 0.0f, 0.0f)).setEaseType(GoEaseType.QuadInOut));
        if (sceneName == "menu" && isSoundOn)
        {
            _music.gameObject.SetActive(true);
            _music.isRising = true;
        }
    }

    public void MakeHitSound()
    {
        if (isSoundOn)
        {
            SoundEffectsHelper.Instance.MakeHitSound();
        }
    }

    public void MakeWhipSound()
    {
        PlaySound(whipSound);
    }

    public void MakeClickSoundLow()
    {
        PlaySound(clickSoundLow);
    }

    public void MakeClickSoundHigh()
    {
        PlaySound(clickSoundHigh);
    }

    public void MakeCheerSound()
    {
        PlaySound(cheerSound);
    }

    private void PlaySound(AudioClip clip)
    {
        if (isSoundOn)
        {
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
        }
    }

    public void MusicControl(bool isOff)
    {
        _music.MusicCont(isOff);
    }

    public void ShowBanner()
    {
        _ads.ShowBannerAd();
    }

    public void GDPR(bool isOff)
    {
        _ads.SetDataCollection(isOff);
    }

    /// <summary>
    /// Copies the kept settings into SaveData and writes the save; saveHasTuted is set where the
    /// tutorial ends.
    /// </summary>
    public void VBall_Save()
    {
        SaveData.saveBestMatch = bestMatch;
        SaveData.saveMatchNumber = matchNumber;
        SaveData.saveSkinChoice = skinChoice;
        SaveData.saveSpeedSens = speedChoice;
        SaveData.saveIsSoundOn = isSoundOn;
        SaveData.saveHasRated = hasRated;
        SaveLoad.Save();
    }
}
