/*
 * Plays the game's music and sound effects through three AudioSources. The clip is taken from
 * aClips by the numeric value of an AudioClipType, and the Music or Sound flag in PlayerPrefs is
 * checked before each Play. The three music types share MusicAS, two looping types share
 * SoundASFormLoop, and every other type plays once on SoundAS. The on/off switches pass the
 * matching source to PlayerPrefsControl.
 */
using UnityEngine;

public class AudioControl : MonoBehaviour {


    private bool IsRun;
    public AudioClip[] aClips;
    public PlayerPrefsControl playerPrefsControl;

    public AudioSource MusicAS;
    public AudioSource SoundAS;
    public AudioSource SoundASFormLoop;
   

        

	// Use this for initialization
	void Start () {

        GameDelegetControl.gamePause += Pause;

        Init();
	
	}
	void Update () {
        if (IsRun == false)
        {
            return;
        }
	}


    /// <summary>
    /// Called from Start and also from GameStart.InitStart, so BeginMusic can be requested twice;
    /// the Stop in PlayAudio makes a repeat restart the track rather than layer it.
    /// </summary>
    public void Init()
    {
        PlayAudio(AudioClipType.BeginMusic);
        IsRun = true;
    }

    void Pause(bool IsPause)
    {
    }
    public void PlayAudio(AudioClipType audioType)
    {
        switch (audioType)
        {
            case AudioClipType.PauseMusic:
            case AudioClipType.PlayNowMusic:
            case AudioClipType.BeginMusic:
                MusicAS.Stop();
                // aClips must be ordered to match AudioClipType's numeric values, and every branch
                // indexes it the same way.
                MusicAS.clip=aClips[(int)audioType];
                // Music plays unless the stored flag is "F"; an unset key counts as on, as BtnControl
                // shows it.
                if ( PlayerPrefs.GetString("Music")!="F")
                {
                    MusicAS.Play();
                }
                break;
            case AudioClipType.BtnMoveSound:
            case AudioClipType.PlayStatrt:
                if (SoundASFormLoop.clip != aClips[(int)audioType ])//if the clip is not already set
                {
                    // Asking for the loop clip that is already assigned skips this block, so
                    // repeated requests don't restart the loop.
                    SoundASFormLoop.loop = true;
                    //assign the clip
                    SoundASFormLoop.clip = aClips[(int)audioType];
                    //start playback
                    if (PlayerPrefs.GetString("Sound")!="F")
                    {
                        SoundASFormLoop.Play();
                    }
                }
                break;
            case AudioClipType.PlayerPerson:
            case AudioClipType.BtnDow2Sound:
            case AudioClipType.BtnDow1Sound:
            case AudioClipType.NetErrorSound:
            default:
                // Play restarts SoundAS, so a new effect replaces one still sounding.
                SoundAS.clip = aClips[(int)audioType];
                if (PlayerPrefs.GetString("Sound") != "F")
                {
                    SoundAS.Play();
                }
                break;

        }
    }
    public void MusicSwitch()
    {
        playerPrefsControl.MusicSwitch(MusicAS);
    }
    public void SoundSwitch()
    {
        playerPrefsControl.SoundSwitch(SoundAS);
    }

}
