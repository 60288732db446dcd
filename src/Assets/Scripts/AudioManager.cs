/*
 * Keeps a static reference to itself, set in Start, and plays clips loaded from Resources by name
 * as one-shots on its AudioSource.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public static AudioManager Instance;

    AudioSource player;
    void Start()
    {
        Instance = this;
        player = GetComponent<AudioSource>();
    }

    public void Play(string name){
        AudioClip clip = Resources.Load<AudioClip>(name);
        player.PlayOneShot(clip);
    }
}
