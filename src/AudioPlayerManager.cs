/*
 * Keeps one music player alive across scene loads: the first instance survives, later duplicates
 * destroy themselves, and the survivor plays its AudioSource on Start.
 */
using UnityEngine;

public class AudioPlayerManager : MonoBehaviour
{
    private static AudioPlayerManager instance;
    private AudioSource audio;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        audio = GetComponent<AudioSource>();
        audio.Play();
    }
}
