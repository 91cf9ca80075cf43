/*
 * Drives an animal's sound effects through one AudioSource: speaking and moving swap in as its
 * main clip, while attack, special and berry-crunch sounds play over it as one-shots.
 */
using UnityEngine;

public class AnimalAudio : MonoBehaviour
{
    public AudioSource audioSource;
    public bool talking;
    public AudioClip speaking;
    public AudioClip attacking;
    public AudioClip special;
    public AudioClip berryCrunch;
    public AudioClip moving;

    public float volumeSet;
    // Start is called before the first frame update
    void Start()
    {
        volumeSet = PlayerPrefs.GetInt("soundEffects") * 0.01f;
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Reset each frame from the shared effects level, so settings changes apply at once.
        audioSource.volume = MusicManager.instance.effectsVolume;
    }

    public void Speaking(bool isSpeaking)
    {
        if (isSpeaking)
        {
            audioSource.clip = speaking;
            audioSource.Play();
        }
        else
        {
            audioSource.Stop();
        }
    }

    public void Attack()
    {
        // PlayOneShot leaves the main clip untouched, so speaking or movement keeps playing
        // underneath.
        audioSource.PlayOneShot(attacking);
    }

    public void Special()
    {
        audioSource.PlayOneShot(special);
    }

    public void Cronch()
    {
        audioSource.PlayOneShot(berryCrunch);
    }

    public void Moving(bool isMoving)
    {
        if (audioSource.clip==moving) // if moving audio source
        {
            if (!isMoving)
            {
                audioSource.Stop();
                // Swapping back to speaking lets the next Moving(true) see a different clip and
                // restart the movement sound.
                audioSource.clip = speaking;
            }
        }
        else if (isMoving)
        {
            audioSource.clip = moving;
            audioSource.Play();
        }
    }

    public void Stop()
    {
        audioSource.Stop();
        audioSource.clip = speaking;
    }
}
