/*
 * Wraps an AudioSource as a sound effect on top of CBaseAudio. The base constructor loads the clip
 * and the shared Update state machine decides when to play. Play takes its volume from the
 * configured maximum sound volume and starts the source only when its GameObject is active. Stop
 * either parks the sound in Loop or stops the source. Release disables the source, detaches its
 * clip and unregisters the sound from its npc if one was given.
 */
using UnityEngine;

//音效类   如在CMusicManager的CreateSound创建了播放源时的new CSound
public class CSound : CBaseAudio
{

    private CBaseNpc m_pNpc = null;//音效控制类
    //加载声音创建CSound
    //作用：声音管理器加载声音
    //声音不一定是ui声音，也有3d音效

    public CSound(AudioSource source, uint dwSoundID, bool canPlay, CBaseNpc npc = null, bool bSaveInMemory = true)
        : base(source, dwSoundID, bSaveInMemory,canPlay)
    {

        m_audioType = eAudioType.Sound;
        m_pNpc = npc;
    }

    public override void Play()
    {
        base.Play();
        AudioVolume = SingletonObject<CGameConfig>.GetInst().GetMaxSoundVolume();
        // The state still becomes Play when the object is inactive, so the timer armed in
        // WaitToPlay runs out and Stop follows with nothing heard.
        if (m_AudioSource.gameObject.activeSelf)
        {
            m_AudioSource.Play();//从时间0开始播放音频剪辑
        }
        m_state = eAudioState.Play;
    }

    public AudioSource ReturnAudioSource()
    {
        return m_AudioSource;
    }

    public override void Stop(bool force = false)//强制停止
    {
        base.Stop(force);
        // Play has already raised the play count, so LoopCount 2 plays the clip twice before Stop
        // is reached, and -1 keeps returning to Loop.
        if (IsLoop && !force)
        {
            m_state = eAudioState.Loop;
        }
        else
        {
            if (m_AudioSource != null)
            {
                m_AudioSource.Stop();
            }
            m_state = eAudioState.Stop;
        }
    }


    public override void Release()//声音释放
    {
        base.Release();
        if (null != m_AudioSource)
        {
            m_AudioSource.enabled = false;//关闭音频源的播放
            if (null != m_AudioSource.clip)
            {
                m_AudioSource.clip = null;
            }
        }

        if (m_pNpc != null)
        {
            m_pNpc.RemoveSound(this);
        }
    }
}
