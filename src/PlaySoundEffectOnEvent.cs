/*
 * Plays one of five assigned clips on demand through the object's AudioSource; each PlayX method
 * fires its clip as a one-shot, so sounds can overlap.
 */
using UnityEngine;

public class PlaySoundEffectOnEvent : MonoBehaviour
{
    private AudioSource audioSource;
    public AudioClip soundOne;
    public AudioClip soundTwo;
    public AudioClip soundThree;
    public AudioClip soundFour;
    public AudioClip soundFive;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
        // This volume lasts only until the first Update, which replaces it with the shared effects
        // volume from MusicManager.
        audioSource.volume = PlayerPrefs.GetInt("soundEffects") * 0.01f;
    }

    // Update is called once per frame
    void Update()
    {
        audioSource.volume = MusicManager.instance.effectsVolume;
    }

    public void PlayOne()
    {
        audioSource.PlayOneShot(soundOne);
    }

    public void PlayTwo()
    {
        audioSource.PlayOneShot(soundTwo);
    }

    public void PlayThree()
    {
        audioSource.PlayOneShot(soundThree);
    }

    public void PlayFour()
    {
        audioSource.PlayOneShot(soundFour);
    }

    public void PlayFive()
    {
        audioSource.PlayOneShot(soundFive);
    }
}
