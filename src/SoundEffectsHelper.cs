/*
 * Plays a randomly chosen hit sound at the main camera's position, through one scene-wide instance
 * registered in Awake and gated by isSoundOn.
 */
using UnityEngine;

public class SoundEffectsHelper : MonoBehaviour
{

	public bool isSoundOn;

	public static SoundEffectsHelper Instance;



	public AudioClip[] hitSounds;


	void Awake()
	{
		// Register the singleton
		if (Instance != null)
		{
			Debug.LogError("Multiple instances of SoundEffectsHelper!");
		}
		else
		{
			Instance = this;
		}

		isSoundOn = true;

    }

	public void MakeHitSound()
	{

        if (isSoundOn)
        {
            // The integer Range excludes its upper bound, so the index runs 0 to 3 and hitSounds
            // needs at least four clips.
            int _soundInt = Random.Range(0, 4);

            this.MakeSound(hitSounds[_soundInt]);

        }
		
	}

	private void MakeSound(AudioClip originalClip)
	{

        if (isSoundOn)
        {
            AudioSource.PlayClipAtPoint(originalClip, Camera.main.transform.position);

        }


    }
}
