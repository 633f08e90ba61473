using UnityEngine;

/// <summary>
/// Plays music and sounds. audioSource[0] is the music (BGM), [1] the voice (slogans), the rest
/// sound effects. The player's on/off choices are saved.
/// </summary>
public class MusicMgr : MonoBehaviour
{
    public static MusicMgr instance;

    // Indexed by MusicClipFight and MusicClipUI.
    public AudioClip[] audioClipsFight;
    public AudioClip[] audioClipsUI;
    public AudioSource[] audioSource;

    public bool isBGMOpen = true;
    public bool isSoundOpen = true;

    private int m_nextSound = 2;

    void Awake()
    {
        instance = this;
        isBGMOpen = LPlayerUtils.GetInt("isBGMOpen", 1) == 1;
        isSoundOpen = LPlayerUtils.GetInt("isSoundOpen", 1) == 1;
        SetApplySwitch(MusicType.BGM, isBGMOpen);
        SetApplySwitch(MusicType.Sound, isSoundOpen);
    }

    public void SetPlayMusic(AudioClip clip, MusicType type, bool isLoop = false)
    {
        if (type == MusicType.BGM)
        {
            // Music always loops; the clip is kept while music is off, so switching on plays it.
            audioSource[0].clip = clip;
            audioSource[0].loop = true;
            if (isBGMOpen)
            {
                audioSource[0].Play();
            }
            return;
        }
        if (!isSoundOpen)
        {
            return;
        }
        AudioSource source = IsVoice(clip) ? audioSource[1] : GetFreeSoundSource();
        source.clip = clip;
        source.loop = isLoop;
        source.Play();
    }

    public void SetSwitch(MusicType type, bool on)
    {
        if (type == MusicType.BGM)
        {
            isBGMOpen = on;
            LPlayerUtils.Save("isBGMOpen", on ? 1 : 0);
        }
        else
        {
            isSoundOpen = on;
            LPlayerUtils.Save("isSoundOpen", on ? 1 : 0);
        }
        SetApplySwitch(type, on);
    }

    public void SetBgmVolume(float v)
    {
        audioSource[0].volume = v;
    }

    private void SetApplySwitch(MusicType type, bool on)
    {
        if (type == MusicType.BGM)
        {
            audioSource[0].mute = !on;
            if (on && audioSource[0].clip != null && !audioSource[0].isPlaying)
            {
                audioSource[0].Play();
            }
            return;
        }
        for (int i = 1; i < audioSource.Length; i++)
        {
            audioSource[i].mute = !on;
            if (!on)
            {
                audioSource[i].Stop();
            }
        }
    }

    // Slogans go to the voice source, so a new one can stop the old (UImgr.SetPlayRoleSolgan).
    private bool IsVoice(AudioClip clip)
    {
        int ui = System.Array.IndexOf(audioClipsUI, clip);
        int fight = System.Array.IndexOf(audioClipsFight, clip);
        return (ui >= (int)MusicClipUI.SoundPet0Solgan && ui <= (int)MusicClipUI.SoundZsSolgan)
            || (fight >= (int)MusicClipFight.SoundAlySkillSlogan && fight <= (int)MusicClipFight.SoundZsSkillSlogan);
    }

    // The first sound source that is not playing, else the next one in turn.
    private AudioSource GetFreeSoundSource()
    {
        for (int i = 2; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                return audioSource[i];
            }
        }
        AudioSource source = audioSource[m_nextSound];
        m_nextSound = m_nextSound + 1 < audioSource.Length ? m_nextSound + 1 : 2;
        return source;
    }
}
