using UnityEngine;

public class TutorialBeep : MonoBehaviour
{
    public MusicManager musicManager;
    private AudioSource audioSource;

    public AudioClip tutorialJingle;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
        // Reads the assigned manager at Start, then MusicManager.instance each frame after.
        audioSource.volume = musicManager.effectsVolume;
    }

    // Update is called once per frame
    void Update()
    {
        audioSource.volume = MusicManager.instance.effectsVolume;
    }

    public void TutorialJingle()
    {
        audioSource.PlayOneShot(tutorialJingle);
    }
}
