/*
 * Plays the game's sound effects and background music through AudioSources assigned in the
 * Inspector, reached through a lazily found singleton. Effects and music follow the "sound" and
 * "music" PlayerPrefs flags, and both count as on when the key is unset. ChangeMusic switches
 * tracks by starting a coroutine that fades the music source to silence, swaps the clip and fades
 * it back in. Awake keeps only the first instance and destroys later copies, so the assigned
 * sources must be on that first object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour {

    public AudioSource levelFailedAS;

    public AudioSource uiAS;
    public AudioSource chainbreakingAS;
    public AudioSource jumpAS;
    public AudioSource CounDownAS;
    public AudioSource dyingAS;
    public AudioSource jumpToSideAS;
    public AudioSource slideAS;

    public AudioSource musicAudioSource;

    public AudioClip racingMusic;
    public AudioClip TitleMusic;


    // Static singleton property
    public static AudioManager getInstance
    {
        // Looks for an existing AudioManager in the scene first, and only if none is found creates
        // a hidden object with a new one; that new component has no AudioSources assigned.
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AudioManager>();

                //Tell unity not to destroy this object when loading a new scene!
                if (_instance == null)
                {
                    GameObject g = new GameObject();
                    g.hideFlags = HideFlags.HideAndDontSave;
                    _instance = g.AddComponent<AudioManager>();
                }
            }

            return _instance;
        }
    }

    // Use this for static reference
    private static AudioManager _instance = null;

    bool isMusicOn = true;
	void Awake ()
    {
        //If _instance hasn't been set yet, we grab a reference to this object.
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            //Destroy any other copies if they get loaded into a scene.
            Destroy(this.gameObject);
        }

        // Reads the music flag, which defaults to 1 (on) when the key has never been saved.
        if (PlayerPrefs.GetInt("music", 1) == 1)
            isMusicOn = true;
        else
            isMusicOn = false;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    public void UpdateMusic(bool turnon)
    {
        if (turnon)
        {
            isMusicOn = true;

            // Turning music on restores full volume only when the sound flag is also on; otherwise
            // the volume stays where it was.
            if (PlayerPrefs.GetInt("sound", 1) == 1)
            {
                musicAudioSource.volume = 1f;
            }
        }
        else
        {
            isMusicOn = false;
            musicAudioSource.volume = 0f;
        }

    }

 

 

    /// <summary>
    /// Does nothing when the sound flag is 0. Several effects have no source and play nothing even
    /// when sound is on.
    /// </summary>
    public void PlayEffect(SOUNDEFFECT effect)
    {
        if(PlayerPrefs.GetInt("sound", 1) == 1)
        {

            switch (effect)
            {
                case SOUNDEFFECT.UITAP:
                    uiAS.Play();
                    break;

                case SOUNDEFFECT.SLIDE:
                    slideAS.Play();
                    break;

                case SOUNDEFFECT.JUMP:
                    jumpAS.Play();
                    break;

                case SOUNDEFFECT.NOCOINS:
                    break;

                case SOUNDEFFECT.ONUPGRADE:
                    break;

                case SOUNDEFFECT.DYING:
                    dyingAS.Play();
                    break;

                case SOUNDEFFECT.TIMETRAVEL:
                    break;

                case SOUNDEFFECT.COUNTDOWN:
                    CounDownAS.Play();
                    break;

                case SOUNDEFFECT.ADDXP:
                    break;

                case SOUNDEFFECT.ADDCOIN:
                    break;

                case SOUNDEFFECT.SIDEJUMP:
                    jumpToSideAS.Play();
                    break;

                case SOUNDEFFECT.ITEMUNLOCKED:
                    break;

                case SOUNDEFFECT.FAILED:
                    levelFailedAS.Play();
                    break;

                case SOUNDEFFECT.CHAIN:
                    chainbreakingAS.Play();
                    break;
            }

        }
        
    }

    /// <summary>
    /// 0 selects the title track; any other value selects the racing track.
    /// </summary>
    public void ChangeMusic(int into)
    {
        if(into == 0)
        {
            StartCoroutine(FadeMusicFromRaceToTitle());
        }
        else
        {
            StartCoroutine(FadeMusicFromTitleToRace());
        }
    }

    IEnumerator FadeMusicFromTitleToRace()
    {
        // When the music flag is 0 the whole body is skipped, so the clip is left unchanged.
        if (PlayerPrefs.GetInt("music", 1) == 1)
        {
            // Fades out by 0.03 every 0.01 s; from a volume of 1 that takes 34 steps.
            while (musicAudioSource.volume > 0f)
            {
                musicAudioSource.volume -= 0.03f;
                yield return new WaitForSeconds(0.01f);
            }

            musicAudioSource.clip = racingMusic;

            musicAudioSource.Play();

            // Fades in by 0.05 per step and stops at 0.8, about 16 steps, so racing music ends
            // quieter than title music.
            while (musicAudioSource.volume < 0.8f)
            {
                musicAudioSource.volume += 0.05f;
                yield return new WaitForSeconds(0.01f);
            }

        }

        yield return null;
    }

    IEnumerator FadeMusicFromRaceToTitle()
    {
        if (PlayerPrefs.GetInt("music", 1) == 1)
        {
            while (musicAudioSource.volume > 0f)
            {
                musicAudioSource.volume -= 0.03f;
                yield return new WaitForSeconds(0.01f);
            }

            musicAudioSource.clip = TitleMusic;

            musicAudioSource.Play();

            // The title track rises all the way to 1, about 20 steps of 0.05.
            while (musicAudioSource.volume < 1f)
            {
                musicAudioSource.volume += 0.05f;
                yield return new WaitForSeconds(0.01f);
            }

        }

        yield return null;
    }
}
