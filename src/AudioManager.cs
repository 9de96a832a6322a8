using UnityEngine;

/// <summary>
/// Singleton that plays the game's sounds by name.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance = null;
    public AudioSource[] sounds;

    void Awake()
    {
        instance = this;
    }

    public void PlaySound(string name)
    {
        foreach (var sound in sounds)
        {
            if (sound.name == name)
            {
                sound.Play();
            }
        }
    }
}
