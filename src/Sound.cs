/*
 * A persistent audio singleton. Awake stores the instance in a static field and keeps its
 * GameObject across scene loads; callers reach it through Sound.instance. Short effects play by
 * enum, and the enum's int value indexes the matching clip array. Music plays on the music-player
 * source, which is recorded as the current source that Pause, Continue, RePlay, Stop and Mute act
 * on.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
    private static Sound  _instance;

    [SerializeField]
    private GameObject m_musicPlayer;
    public AudioSource myMusicPlayerAudioSource;
    public AudioSource myKeyIconAudioSource;
    public AudioSource myBtnAudioSource;
    public AudioSource myStaticAudioSource;
	public AudioSource myClimaxAudioSource;
    
    public AudioClip[] myAllKeyIconClip;
    public AudioClip[] myAllBtnClip;
    public AudioClip[] myAllStaticClip;
	public AudioClip[] myAllClimaxClip;
    public AudioClip myTryDebugMusic;
	//当前播放的音乐类型.
	private AudioSource _currentMusicAudioSource;
    private void Awake()
    {
		_instance = this ;

		// Setting this here means the pause and stop methods have a source before any play call,
		// provided the music-player field is assigned in the Inspector.
		_currentMusicAudioSource = myMusicPlayerAudioSource;

		DontDestroyOnLoad(gameObject);
		m_musicPlayer.SetActive(true);
		m_musicPlayer.SetActive(false);
    }

    public void PlayTryDebugMusic()
    {
        // Does nothing unless GameVO.isDebug is set.
        if(GameVO.isDebug)
        {
			_currentMusicAudioSource = myMusicPlayerAudioSource;
            myMusicPlayerAudioSource.clip = myTryDebugMusic;
            myMusicPlayerAudioSource.Play();
        }
    }

    public void PlayMusic(string musicID)
    {
        _currentMusicAudioSource = myMusicPlayerAudioSource;
        // Passes the music source to LoadManager.LoadStream; this method does not call Play
        // itself.
        LoadManager.instance.LoadStream(musicID, myMusicPlayerAudioSource);
    }

    public void PlaySound(KeyIconType type)
    {
        // The enum value is used as the array index, so keyIcon1 picks element 0. Each clip array
        // needs at least as many entries as its enum has members, or the lookup throws
        // IndexOutOfRangeException.
        myKeyIconAudioSource.clip = myAllKeyIconClip[(int)type];
        myKeyIconAudioSource.Play();
    }

    public void PlaySound(BtnType type)
    {
        myBtnAudioSource.clip = myAllBtnClip[(int)type];
        myBtnAudioSource.Play();
    }
    public void PlaySound(StaticType type)
    {
        myStaticAudioSource.clip = myAllStaticClip[(int)type];
        myStaticAudioSource.Play();
    }
	public void PlaySound(ClimaxType type)
	{
		myClimaxAudioSource.clip = myAllClimaxClip[(int)type];
		myClimaxAudioSource.Play();
	}

    public void Pause()
    {
		_currentMusicAudioSource.Pause();
    }

    public void Continue()
    {
		_currentMusicAudioSource.Play();
    }

    public void RePlay()
    {
		_currentMusicAudioSource.Stop();
		// Stop resets the playback position, so the following Play starts the clip from the
		// beginning.
		_currentMusicAudioSource.Play();
    }

    public void Stop()
    {
		_currentMusicAudioSource.Stop();
    }

    public void Mute(bool isOn)
    {
		_currentMusicAudioSource.mute = isOn;
    }

	public AudioSource currentMusicAudioSource
	{
		get{return _currentMusicAudioSource;}
	}
    public static Sound  instance
    {
        get { return _instance; }
    }

    public enum KeyIconType
    {
        keyIcon1
    }

    public enum BtnType
    {
        move,
        enter
    }
    public enum StaticType
    {
        playerIn,
        preGameBeginIn,
        preGameBeginOut
    }
	public enum ClimaxType
	{
		preCheer
	}
}
