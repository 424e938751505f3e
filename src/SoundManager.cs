/*
 * Plays the grunt and loot-pickup AudioSources unless SoundMuted is set. The instance stays null
 * until Init runs.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public bool SoundMuted;
    public AudioSource Grunt;
    public AudioSource Lootpickup;

    public void Init()
    {
        instance = this;
    }

    public void PlayGrunt()
    {
        if (!SoundMuted)
        {
            Grunt.Play();
        }
    }

    public void PlayLootpickup()
    {
        if (!SoundMuted)
        {
            Lootpickup.Play();
        }
    }
}
