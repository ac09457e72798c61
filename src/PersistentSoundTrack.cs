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
    }
}
