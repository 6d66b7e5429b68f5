using UnityEngine;

/// <summary>
/// Flips the stored music and sound flags between "T" and "F"; no flag counts as on.
/// </summary>
public class PlayerPrefsControl : MonoBehaviour {

    public void MusicSwitch(AudioSource music)
    {
        Switch("Music", music);
    }

    public void SoundSwitch(AudioSource sound)
    {
        Switch("Sound", sound);
    }

    void Switch(string key, AudioSource source)
    {
        if (PlayerPrefs.GetString(key) != "F")
        {
            PlayerPrefs.SetString(key, "F");
            source.Stop();
        }
        else
        {
            PlayerPrefs.SetString(key, "T");
            source.Play();
        }
    }
}
