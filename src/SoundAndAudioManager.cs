/*
 * Plays game audio: a background loop, plus helpers that enable, disable or play AudioSources
 * according to GameController's sound and music settings. Update alternates two phases timed by
 * curTime: 36 seconds playing, then 10 seconds stopped. The clip is chosen at the start of each
 * play phase, so a change of game state is heard only from the next phase.
 */
using UnityEngine;

public class SoundAndAudioManager : MonoBehaviour {

    public static SoundAndAudioManager instance;

    /// <summary>
    /// The AudioSource on this GameObject, fetched in Awake; the background loop plays and stops
    /// it.
    /// </summary>
    private AudioSource audioSourceBG;
    public float curTime = 0;
    public AudioClip bgNoel;
    public AudioClip bg1, bg2;
    public bool isRunBG = true;
    public AudioClip headshot;
    public AudioClip trungnguoi;
    public AudioClip trungGo;
    public AudioClip dead;
    public AudioClip arrowExplosion;
    public AudioClip fire;
    public AudioClip getNewWeapon;
    public AudioClip coinAdd;
    public AudioClip spin;
    public AudioClip ice;
    public AudioClip attackShield;
    public AudioClip useShield;
    public AudioClip heal;
    public AudioClip blackList;
    public AudioClip clickButton;
    public AudioClip clickButtonInfoScroll;
    public AudioClip openBox;
    public AudioClip dongDau;
    public AudioClip scroll;
    public AudioClip blackListComplete;
    public AudioClip endGameWin;
    public AudioClip endGameDraw;
    public AudioClip endGameLose;
    public AudioClip keoCung;
    public AudioClip fireGrowBig;
    public AudioClip fireGrowSmall;

    public AudioSource otherSource;
  
    private void Awake()
    {
        if (instance == null)
            instance = this;
        audioSourceBG = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (isRunBG == true)
        {
            // curTime is exactly 0 only on the first frame of a phase, since it starts at 0 and is
            // reset to 0, so the clip is chosen and started once per phase.
            if (curTime == 0)
            {
                if (GameController.instance.stateGame == StateGame.RunningGame)
                {
                    // Range with ints excludes 2, so during a running game bg1 and bg2 each play
                    // about half the time; in any other state bgNoel plays.
                    int noise = UnityEngine.Random.Range(0, 2) * 1;
                    switch (noise)
                    {
                        case 0:
                            audioSourceBG.clip = bg1;
                            break;
                        case 1:
                            audioSourceBG.clip = bg2;

                            break;
                    }

                }
                else
                {
                    audioSourceBG.clip = bgNoel;
                }

                audioSourceBG.Play();
            }
            curTime += Time.deltaTime;
            if (curTime > 36)
            {
                curTime = 0;
                isRunBG = false;
            }
        }
        else if (isRunBG == false)
        {
            // The stop phase also acts on its first frame only, then waits more than 10 seconds
            // before the next play phase.
            if (curTime == 0)
            {
                audioSourceBG.Stop();
            }
            curTime += Time.deltaTime;
            if (curTime > 10)
            {
                curTime = 0;
                isRunBG = true;
            }
        }
    }

    public void TurnOnSound(AudioSource audio)
    {
        audio.enabled = true;
        audio.Play();
    }

    public void TurnOffSound(AudioSource audio)
    {
        audio.enabled = false;
    }

    /// <summary>
    /// The sound setting enables the source and starts it, while SetAudio, keyed on music, only
    /// enables or disables it.
    /// </summary>
    public void SetSound(AudioSource audio)
    {
        if(GameController.instance.sound == 1)
        {
            TurnOnSound(audio);
        }
        else
        {
            TurnOffSound(audio);
        }
    }

    public void SetAudio(AudioSource audio)
    {
        if (GameController.instance.music == 1)
        {
            TurnOnAudio(audio);
        }
        else
        {
            TurnOffAudio(audio);
        }
    }

    public void TurnOnAudio(AudioSource audio)
    {
        audio.enabled = true;
    }

    public void TurnOffAudio(AudioSource audio)
    {
        audio.enabled = false;
    }

    /// <summary>
    /// Plays on the given source without checking the sound or music setting.
    /// </summary>
    public void SetAudioHuman(AudioSource human, AudioClip audio)
    {
        human.clip = audio;
        human.Play();
    }

    /// <summary>
    /// Checks the music setting, not sound; with music at 0 nothing plays and the source keeps its
    /// previous clip.
    /// </summary>
    public void SetAudioOther(AudioClip audio)
    {
        if(GameController.instance.music != 0)
        {
            otherSource.clip = audio;
            otherSource.Play();
        }
    }

    public void SetAudioOther(AudioClip audio, AudioSource audioSource)
    {
        if (GameController.instance.music != 0)
        {
            audioSource.clip = audio;
            audioSource.Play();
        }
    }
}
