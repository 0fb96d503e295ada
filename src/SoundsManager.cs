using UnityEngine;

/// <summary> plays the game's sounds and sets the music volume. </summary>
public class SoundsManager : MonoBehaviour
{
    // indexed by AudioClipType
    public AudioClip[] clips;
    public AudioSource sfxSource;
    public AudioSource musicSource;
    // the music is quieter in play
    public float menuVolume = 1f;
    public float gameVolume = 0.4f;

    static SoundsManager _instance;

    public static SoundsManager Instance
    {
        get
        {
            // FindObjectOfType runs only until an instance is found, then the result is cached.
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundsManager>();
            }
            return _instance;
        }
    }

    public void PlayClip(AudioClipType type)
    {
        sfxSource.PlayOneShot(clips[(int)type]);
    }

    public void SetMusicVolume(bool inGame)
    {
        musicSource.volume = inGame ? gameVolume : menuVolume;
    }
}
