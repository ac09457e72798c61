using UnityEngine;

public class PersistentSoundTrack : MonoBehaviour
{

    public AudioClip soundTrackDefault;
    public AudioClip soundTrackSecondary;
    public AudioSource audioSource;

    void Start()
    {
        // Keeps the soundtrack alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void OnLevelWasLoaded(int lvl)
    {
        // Level 0 is the menu; every other level plays the secondary soundtrack.
        AudioClip clip = lvl == 0 ? soundTrackDefault : soundTrackSecondary;
        if (audioSource.clip != clip)
        {
            audioSource.clip = clip;
            audioSource.Play();
        }
    }
}
