using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Keeps one music source playing at volumeSet and cross-fades to another track when a switch flag
/// is set; the flags drive the fade over many frames.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public GameObject levelMusic;
    private AudioSource levelPlayer;

    public GameObject battleMusic;
    private AudioSource battlePlayer;

    public GameObject battleMusic2;
    private AudioSource battleMusic2Player;

    public GameObject badgerPosseTheme;
    private AudioSource badgerPlayer;


    public AudioSource activeAudioSource;

    public float volumeSet;
    public float volumeIncrease;
    public static MusicManager instance;
    public bool switchToBattleMusic;
    public bool switchToMainMusic;
    public bool switchToBattle2;
    public bool switchToBadgerTheme;


    public float effectsVolume;

    private bool runOnce;
    private bool matchedVolume;

    // Start is called before the first frame update
    void Start()
    {
        // levelPlayer is not set yet here; the assignment further down is the one that holds.
        activeAudioSource = levelPlayer;
        effectsVolume = PlayerPrefs.GetInt("soundEffects") * .01f;
        levelPlayer = levelMusic.GetComponent<AudioSource>();
        battlePlayer = battleMusic.GetComponent<AudioSource>();
        battleMusic2Player = battleMusic2.GetComponent<AudioSource>();
        badgerPlayer = badgerPosseTheme.GetComponent<AudioSource>();
        battlePlayer.volume = 0;
        levelPlayer.volume = 0;
        battleMusic2Player.volume = 0;
        volumeSet = PlayerPrefs.GetInt("musicVolume") * .01f;
        activeAudioSource = levelPlayer;
        // A second MusicManager is destroyed, though its Start has already changed the volumes of
        // the sources it points at.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // On the first frame the active source is forced to 0 so it fades in from silence.
        if (activeAudioSource.volume != 0 && !runOnce)
        {
            activeAudioSource.volume = 0;
            runOnce = true;
        }
        if (activeAudioSource.volume < volumeSet && !matchedVolume)
        {
            activeAudioSource.volume += volumeIncrease;
        }
        if (activeAudioSource.volume >= volumeSet)
        {
            matchedVolume = true;
        }
        // Once matched, the active source is held at volumeSet, which also picks up changes to the
        // music setting.
        if (activeAudioSource.volume < volumeSet && matchedVolume)
        {
            activeAudioSource.volume = volumeSet;
        }
        if (activeAudioSource.volume > volumeSet && matchedVolume)
        {
            activeAudioSource.volume = volumeSet;
        }

        if(switchToBattleMusic)
        {
            BattleMusic();
        }

        if(switchToMainMusic)
        {
            LevelMusic();
        }

        if (switchToBattle2)
        {
            BattleMusic2();
        }

        if (switchToBadgerTheme)
        {
            BadgerPosseTheme();
        }
    }

    /// <summary>
    /// Picks one of the two battle tracks at random; Random.Range with ints never returns 2.
    /// </summary>
    public void BattleStart()
    {
        print("Music Change");
        int battleRandom = Random.Range(0, 2);
        if (battleRandom == 0)
        {
            switchToBattleMusic = true;
        }
        else
        {
            switchToBattle2 = true;
        }
    }

    public void BattleEnd()
    {
        switchToMainMusic = true;
    }

    private void BattleMusic()
    {
        volumeSet = PlayerPrefs.GetInt("musicVolume") * .01f;
        activeAudioSource = battlePlayer;
        matchedVolume = false;
        switchToMainMusic = false;
        // Uses != 0, so a step of volumeIncrease lands at 0 only because Unity clamps AudioSource
        // volume to 0 and 1.
        if (levelPlayer.volume!=0) // Ensure each of the other tracks go to 0
        {
            levelPlayer.volume -= volumeIncrease;
            // While any other track is still above 0, the new track is held at 0, so fade-in
            // begins only after the fade-out ends.
            activeAudioSource.volume = 0; // Make sure it behaves properly
        }
        if (battleMusic2Player.volume != 0) 
        {
            battleMusic2Player.volume -= volumeIncrease;
            activeAudioSource.volume = 0; // Make sure it behaves properly
        }
        if (badgerPlayer.volume != 0)
        {
            badgerPlayer.volume -= volumeIncrease;
            activeAudioSource.volume = 0; // Make sure it behaves properly
        }
        if (activeAudioSource.volume <= volumeSet) // Increase current audio source's volume
        {
            activeAudioSource.volume += volumeIncrease;
        }
        if (activeAudioSource.volume >= volumeSet) // If done fading in this music
        {
            switchToBattleMusic = false;
        }
    }

    private void LevelMusic()
    {
        volumeSet = PlayerPrefs.GetInt("musicVolume") * .01f;
        activeAudioSource = levelPlayer;
        matchedVolume = false;
        // Setting the flag here is harmless, since the flag is cleared below once the fade is
        // done.
        switchToMainMusic = true;
        if (battlePlayer.volume != 0) // Ensure each of the other tracks go to 0
        {
            battlePlayer.volume -= volumeIncrease;
            activeAudioSource.volume = 0; // Make sure it behaves properly
        }
        if (battleMusic2Player.volume != 0)
        {
            battleMusic2Player.volume -= volumeIncrease;
            activeAudioSource.volume = 0; // Make sure it behaves properly
        }
        if (badgerPlayer.volume != 0)
        {
            badgerPlayer.volume -= volumeIncrease;
            activeAudioSource.volume = 0; // Make sure it behaves properly
        }
        if (activeAudioSource.volume <= volumeSet) // Increase current audio source's volume
        {
            activeAudioSource.volume += volumeIncrease;
        }
        if (activeAudioSource.volume >= volumeSet) // If done fading in this music
        {
            switchToMainMusic = false;
        }
    }
    private void BattleMusic2()
    {
        volumeSet = PlayerPrefs.GetInt("musicVolume") * .01f;
        activeAudioSource = battleMusic2Player;
        matchedVolume = false;
        switchToBattle2 = true;
        if (levelPlayer.volume != 0) // Ensure each of the other tracks go to 0
        {
            levelPlayer.volume -= volumeIncrease;
            activeAudioSource.volume = 0; // Make sure it behaves properly
        }
        if (battlePlayer.volume != 0) 
        {
            battlePlayer.volume -= volumeIncrease;
            activeAudioSource.volume = 0; // Make sure it behaves properly
        }
        if (badgerPlayer.volume != 0)
        {
            badgerPlayer.volume -= volumeIncrease;
            activeAudioSource.volume = 0; // Make sure it behaves properly
        }
        if (activeAudioSource.volume <= volumeSet) // Increase current audio source's volume
        {
            activeAudioSource.volume += volumeIncrease;
        }
        if (activeAudioSource.volume >= volumeSet) // If done fading in this music
        {
            switchToBattle2 = false;
        }
    }

    private void BadgerPosseTheme()
    {
        volumeSet = PlayerPrefs.GetInt("musicVolume") * .01f;
        activeAudioSource = badgerPlayer;
        matchedVolume = false;
        switchToBadgerTheme = true;
        if (levelPlayer.volume != 0) // Ensure each of the other tracks go to 0
        {
            levelPlayer.volume -= volumeIncrease;
            activeAudioSource.volume = 0; // Make sure it behaves properly
        }
        if (battlePlayer.volume != 0)
        {
            battlePlayer.volume -= volumeIncrease;
            activeAudioSource.volume = 0; // Make sure it behaves properly
        }
        if (battleMusic2Player.volume != 0)
        {
            battleMusic2Player.volume -= volumeIncrease;
            activeAudioSource.volume = 0; // Make sure it behaves properly
        }
        if (activeAudioSource.volume <= volumeSet) // Increase current audio source's volume
        {
            activeAudioSource.volume += volumeIncrease;
        }
        if (activeAudioSource.volume >= volumeSet) // If done fading in this music
        {
            switchToBadgerTheme = false;
        }
    }
}
