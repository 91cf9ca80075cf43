/*
 * Fades an AudioSource in from silence to the volume it started with, raising it by volumeIncrease
 * each frame until that level is reached.
 */
using UnityEngine;

public class AudioFade : MonoBehaviour
{
    public float volumeIncrease;
    private AudioSource source;
    private float volumeSet;
    private float volume;
    private bool runOnce;
    private bool volumeMatched;

    // Start is called before the first frame update
    void Start()
    {
        source = gameObject.GetComponent<AudioSource>();
        
        volumeSet = source.volume;
    }

    // Update is called once per frame
    void Update()
    {
        // On the first frame with nonzero volume, it drops to zero once; volumeSet keeps the
        // original target.
        if (source.volume!=0 && !runOnce)
        {
            source.volume = 0;
            runOnce = true;
        }
        if (source.volume < volumeSet && !volumeMatched)
        {
            source.volume += volumeIncrease;
        }
        if (source.volume >=volumeSet)
        {
            volumeMatched = true;
        }
    }
}
