using UnityEngine;

/// <summary>
/// Moves music volume between 0 and 0.25 in fixed steps. Reaching 0 while fading also disables this
/// object.
/// </summary>
public class audioFade : MonoBehaviour {

    AudioSource backgroundMusic;
    public bool isFading;
    public bool isRising;
    // Use this for initialization
    void Start () {
        backgroundMusic = GetComponent<AudioSource>();
	}

    // Update is called once per frame
    private void FixedUpdate()
    {
        if (isFading)
        {
            if (backgroundMusic.volume > 0.0f)
            {
                // At 50 fixed steps per second, 0.25 to 0 takes 100 steps (about 2 s). Rising uses
                // half the step, so about 4 s.
                backgroundMusic.volume -= 0.0025f;
            }
            else
            {
                backgroundMusic.volume = 0.0f;
                isFading = false;
                gameObject.SetActive(false);
            }
        }
        if (isRising)
        {
            if (backgroundMusic.volume < 0.25f)
            {
                backgroundMusic.volume += 0.00125f;
            }
            else
            {
                backgroundMusic.volume = 0.25f;
                isRising = false;
            }
        }
    }

    public void MusicCont(bool isOff)
    {
        // This can run before Start, so the source is fetched first.
        if(backgroundMusic == null)
        {
            backgroundMusic = GetComponent<AudioSource>();
        }
        if (isOff)
        {
            backgroundMusic.volume = 0.0f;
        }
        else
        {
            // This can run while the object is inactive after a fade-out. The object is
            // reactivated first.
            if(!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            backgroundMusic.volume = 0.25f;
        }
    }
}
