/*
 * Implements timed playback on pooled Unity audio sources. CBaseAudio looks up an audio's config
 * and rolls whether it plays at all. It then loads the clip asynchronously and runs a per-frame
 * state machine (Loading, Wait, Play, Stop or Loop, Finish) driven by a Timer. CMusic adds native
 * looping and volume fades on top. CMusicManager owns the listener and source GameObjects, stores
 * each created audio under a rising index, updates every entry each frame, and releases entries
 * once they reach Finish. Mute flags persist in PlayerPrefs, with 0 meaning enabled.
 */
using System.Collections.Generic;
using UnityEngine;

//BGM音效特效等的基础类
public class CBaseAudio
{
    protected AudioSource m_AudioSource;    //声音的播放源
    protected AudioContent m_pAudioInfo;    //音效信息
    protected eAudioState m_state;          //当前的状态
    protected Timer m_pTimer;               //声音的状态定时器
    protected eAudioType m_audioType;       //声音的类型

    protected bool m_bSaveInMemory = false;//上层逻辑物体销毁接口，是否释放该音效资源
    protected bool m_bCanPlay = true;       //是否可以播放
    protected float m_volume = 0f;          //音量的大小

    /// <summary>
    /// Incremented by each Play call. IsLoop compares it with LoopCount.
    /// </summary>
    protected int m_nPlayCount = 0;         //记录播放次数

    public CBaseAudio(AudioSource source, uint dwSoundID, bool bSaveInMemory,bool canPlay)
    {
        m_AudioSource   = source;           //音效播放源
        m_bSaveInMemory = bSaveInMemory;   //是否常驻内存
        m_bCanPlay      = canPlay;          //是否可以播放
        m_pAudioInfo    = HolderManager.m_AudioHolder.GetStaticInfo(dwSoundID);//音效信息
        // With no config, the constructor stops before creating the timer or starting a load, and
        // Update returns at once for such an instance.
        if (null == m_pAudioInfo)
        {
            MyLog.LogError("can't find audio:" + dwSoundID);
            return;
        }

        m_state = eAudioState.Loading;  //刚开始，以正在加载为状态
        m_pTimer = new Timer();         //定时
        m_nPlayCount = 0;               //初始化播放次数
        
        //开始根据概率条件 判定是否加载等操作
        byte  key = (byte)(m_pAudioInfo.Random / 100);
        // Random is read in hundredths: 5000 gives key 50, and since Range(0,101) yields 0..100,
        // the clip loads only on rolls 0..50. A config value of 10000 gives key 100, which every
        // roll satisfies.
        int rand = UnityEngine.Random.Range(0, 101);

        if (key < rand)//如果随机到的值大于配置值，不播放
        {
            m_state = eAudioState.Finish;
        }
        else
        {
            // The load finishes through LoadSoundCompleted. Until then the state stays Loading and
            // Update does nothing.
            LoadHelp.LoadObject(string.Empty, m_pAudioInfo.Path, ThreadPriority.Normal, LoadSoundCompleted, false,m_bSaveInMemory);
        }
    }

    public AudioContent AudioLoader
    {
        get { return m_pAudioInfo; }
    }

    //音效加载成功时调用
    protected virtual void LoadSoundCompleted(string interim, UnityEngine.Object asset)
    {
        // A missing config, a destroyed source or an asset that is not an AudioClip leaves the
        // state unchanged. Otherwise the state moves to Wait, and Update starts playback after
        // DelayTime.
        if (m_pAudioInfo == null)
            return;
        if (null == m_AudioSource) //以防提前被销毁
            return;

        AudioClip clip = asset as AudioClip;//定义声音片段
        if (null == clip)
            return;

        // The clip is assigned even when a fade-out was requested during loading, so the fading
        // music still has a clip to stop.
        m_AudioSource.clip = clip;          //表示从该音频剪辑中进行播放
        if (m_state == eAudioState.FadeOut) //加载中已被新音乐替换，继续渐出
            return;
        m_state = eAudioState.Wait;
        m_pTimer.SetTimer(m_pAudioInfo.DelayTime);//定时   音频 延迟播放
    }

    public AudioContent GetAudioLoader()
    {
        return m_pAudioInfo;
    }

    public eAudioType AudioType
    {
        get { return m_audioType; }
    }

    public eAudioState AudioState
    {
        get { return m_state; }
    }

    public AudioSource AudioSource
    {
        get { return m_AudioSource; }
    }

    public bool IsLoop
    {
        get
        {
            // Requires m_pAudioInfo to be set. -1 means endless; otherwise it returns true while
            // fewer plays than LoopCount have happened.
            int iLoopCount = m_pAudioInfo.LoopCount;
            if (-1 == iLoopCount)
            {
                return true;
            }

            if (m_nPlayCount >= iLoopCount)
            {
                return false;
            }

            return true;
        }
    }

    public float AudioVolume
    {
        get
        {
            return m_AudioSource.volume;
        }
        set
        {
            // The requested value is always kept in m_volume. While playback is disabled the
            // source stays at 0, so AudioEnabled can restore the kept value later.
            if (m_bCanPlay)
            {
                m_volume = value;
                m_AudioSource.volume = value;
            }
            else
            {
                m_volume = value;
                m_AudioSource.volume = 0f;
            }
        }
    }

    public bool AudioEnabled
    {
        set
        {
            // Turning on restores the last value stored through AudioVolume. Turning off mutes the
            // source without touching m_volume.
            if (value)
            {
                m_AudioSource.volume = m_volume;
            }
            else
            {
                m_AudioSource.volume = 0f;
            }
            m_bCanPlay = value;
        }
    }

    public bool IsPlay()
    {
        return m_state == eAudioState.Play;
    }

    //释放
    public virtual void Release()
    {
    }

    //播放
    public virtual void Play()
    {
        // Subclasses call this first, so the count already includes the current play when Stop
        // checks IsLoop.
        ++m_nPlayCount;
    }
    //停止音效
    public virtual void Stop(bool force = false)
    {

    }
    //播放
    public void WaitToPlay()
    {
        // With no source or clip the audio goes straight to Finish, and the manager removes it on
        // the same frame.
        if (null == m_AudioSource || null == m_AudioSource.clip)
        {
            MyLog.LogError(" WaitToPlay :: AudioSouce or Clip is null ! SoundID :  " + m_pAudioInfo.Key);
            m_state = eAudioState.Finish;
            return;
        }

        float fLength = m_AudioSource.clip.length;//音频片段的长度
        // The timer is armed for one clip length, so Update's Play branch calls Stop when the clip
        // ends.
        m_pTimer.SetTimer(fLength);
        Play();
    }

    public virtual void Update()
    {
        if(null == m_pAudioInfo)
            return;
        if (null == m_AudioSource)
            return;

        // Each call makes at most one step. Wait goes to playback after the delay. Play calls the
        // subclass Stop once the clip length has passed, which leads to Stop or Loop. Stop becomes
        // Finish on the next frame. Loop returns to Wait. Finish stays put until the manager
        // removes the entry.
        switch (m_state)
        {
            //加载中，等待
            case eAudioState.Loading:
                break;

            //等待中，延迟
            case eAudioState.Wait:
                if (m_pTimer.IsExpired(false))
                {
                    WaitToPlay();
                }
                break;

            //播放音效
            case eAudioState.Play:
                if (m_pTimer.IsExpired(false))
                {
                    Stop();
                }
                break;

            //播放结束
            case eAudioState.Stop:
                m_state = eAudioState.Finish;
                break;

            //等待下一次循环
            case eAudioState.Loop:
                // Interval is the pause between the end of one play and the next WaitToPlay.
                m_pTimer.SetTimer(m_pAudioInfo.Interval);
                m_state = eAudioState.Wait;
                break;
            case eAudioState.Finish:
                break;
        }
    }
}
//音乐
public class CMusic : CBaseAudio
{
    /// <summary>
    /// Lerp step added on each Update while in FadeIn, so going from 0 to full volume takes 500
    /// updates.
    /// </summary>
    private float FadeIn_Volocity = 0.002f;

    /// <summary>
    /// Lerp step removed on each Update while in FadeOut, so going from full volume to 0 takes 100
    /// updates.
    /// </summary>
    private float FadeOut_Volocity = 0.01f;

    private float m_fLerpValue = 0f;
    private float m_fMaxVolume = 0f;

    /// <summary>
    /// Once set, Stop fades out instead of looping or stopping directly. The track then ends
    /// through Stop and Finish and is removed.
    /// </summary>
    protected bool m_bHasInsertAnother = false;
    public CMusic(AudioSource source, uint dwSoundID, bool canPlay)
        : base(source, dwSoundID,false,canPlay)
    {
        m_bHasInsertAnother = false;
        m_audioType = eAudioType.Music;
    }


    protected override void LoadSoundCompleted(string interim, UnityEngine.Object asset)
    {
        base.LoadSoundCompleted(interim, asset);
        if (null != m_AudioSource)
        {
            // The source loops on its own. Play starts it only when it is not playing, so a Loop,
            // Wait and Play cycle does not restart the clip.
            m_AudioSource.loop = true;
        }
    }

    public bool InsertAnotherMusic
    {
        get { return m_bHasInsertAnother; }
        set
        {
            m_bHasInsertAnother = value;
            // Assigning either value calls Stop at once. With true, this starts a fade from the
            // current volume.
            Stop(); // 如果插入新音乐则渐出当前音乐
        }
    }

    public override void Play()
    {
        base.Play();
        m_fLerpValue = 0f;
        if (!m_AudioSource.isPlaying)
        {
            m_AudioSource.Play();
        }
        // The maximum is read from config on every play. The AudioVolume setter still applies the
        // mute rule, so muted music stays silent while m_volume keeps the maximum.
        m_fMaxVolume = SingletonObject<CGameConfig>.GetInst().GetMaxMusicVolume();
        m_state = eAudioState.Play;
        AudioVolume = m_fMaxVolume;
    }

    public override void Stop(bool force = false)
    {
        // The fade starts from the actual source volume. At 0.8, each Update lowers the lerp by
        // 0.01 (0.792, 0.784 …) until 0 after 100 updates. Muted music at 0 stops on its first
        // FadeOut update.
        m_fMaxVolume = AudioVolume;
        m_fLerpValue = 1f;

        if (m_bHasInsertAnother)
        {
            m_state = eAudioState.FadeOut;
        }
        else
        {
            // A forced stop skips Loop so the track finishes. A track marked by InsertAnotherMusic
            // still fades out even when forced.
            m_state = IsLoop && !force ? eAudioState.Loop : eAudioState.Stop;
        }
    }
 
    public override void Release()
    {
        base.Release();
        if (null != m_AudioSource)
        {
            m_AudioSource.enabled = false;//关闭音频源的播放
            if (null != m_AudioSource.clip)
            {
                // Unlike CSound, music destroys its clip and its AudioSource component, so
                // CreateAudioSouce cannot hand that source out again.
                UnityEngine.Object.DestroyImmediate(m_AudioSource.clip, true);
            }
            UnityEngine.Object.DestroyImmediate(m_AudioSource, true);
        }
    }

    public override void Update()
    {
        base.Update();
        // FadeIn and FadeOut have no case in the base switch, so only this switch advances them
        // after base.Update.
        switch (m_state)
        {
            case eAudioState.FadeIn:
                m_fLerpValue += FadeIn_Volocity;
                AudioVolume  = Mathf.Lerp(0f, m_fMaxVolume, m_fLerpValue);
                if (AudioVolume >= m_fMaxVolume)
                {
                    AudioVolume = m_fMaxVolume;
                    m_state = eAudioState.Play;
                }
                break;
            case eAudioState.FadeOut:
                m_fLerpValue -= FadeOut_Volocity;
                AudioVolume  = Mathf.Lerp(0f, m_fMaxVolume, m_fLerpValue);
                // Reaching zero stops the source and sets Stop, which the base turns into Finish
                // on the next update. The manager then releases the music.
                if (AudioVolume <= 0f)
                {
                    AudioVolume = 0f;
                    m_AudioSource.Stop();//停止播放。
                    m_state = eAudioState.Stop;
                }
                break;
        }
    }
}



/// <summary>
/// Singleton that creates, updates and removes every music and sound. Init must run before any
/// Create call.
/// </summary>
public class CMusicManager : SingletonObject<CMusicManager>
{
    /// <summary>
    /// Key counter. GetEmptyIndex pre-increments it, so the first key is 1 and keys are not reused.
    /// </summary>
    private uint m_nIndex = 0;  // 音效加载的顺序表  音效索引

    //游戏对象  当前监听的游戏物体
    private GameObject m_followObj = null;

    //音频监听器与之相联系所在的游戏物体对象取名为AudioListener
    private GameObject m_AudioListenerObj = null;

    //音乐播放源
    private GameObject m_musicSourceObj = null;

    //ui
    private GameObject m_uiSourceObj = null;

    private bool m_musicEnabled;    //音乐
    private bool m_soundEnabled;    //音效

    /// <summary>
    /// Every CMusic and CSound created here stays in this dictionary until Update sees it at
    /// Finish, or until RemoveSound or Release removes it.
    /// </summary>
    private Dictionary<uint, CBaseAudio> m_AudioDict = new Dictionary<uint, CBaseAudio>();//记录当前所有的音效列表  //索引和音效匹配

    private Dictionary<uint, CUISound> m_UIAudioDict = new Dictionary<uint, CUISound>();//记录当前所有的音效列表  //索引和音效匹配

    /// <summary>
    /// Keys are collected while the dictionary is being enumerated and removed afterwards, because
    /// a Dictionary cannot be changed during a foreach.
    /// </summary>
    private List<uint> m_DestorySoundList = new List<uint>();//记录将要删除的索引

    private System.String soundKey = "Sound";
    private System.String musicKey = "Music";
    public GameObject FollowObj
    {
        set { m_followObj = value; }
    }

    /// <summary>
    /// Reads the persisted mute flags and creates three GameObjects that survive scene loads: the
    /// host for music sources, the AudioListener, and the host for UI sounds.
    /// </summary>
    public void Init()
    {
        m_musicEnabled = GetMusicState();
        m_soundEnabled = GetSoundState();
        m_musicSourceObj = new GameObject("MusicSource"); //创建游戏对象
        GameObject.DontDestroyOnLoad(m_musicSourceObj);

        //设置或获取音频监听器
        m_AudioListenerObj = new GameObject("AudioListener");//创建游戏对象
        // A newly created GameObject carries only a Transform, so this check always ends by adding
        // the listener.
        AudioListener l = m_AudioListenerObj.GetComponent<AudioListener>();//设置或获取音频监听器
        if (null == l)
        {
            m_AudioListenerObj.AddComponent<AudioListener>();//增加音频监听器
        }
        m_followObj = null;
        GameObject.DontDestroyOnLoad(m_AudioListenerObj);


        //ui音效_音乐播放源
        m_uiSourceObj = new GameObject("UISoundSource");
        GameObject.DontDestroyOnLoad(m_uiSourceObj);

    }
    //创建音频源
    public AudioSource CreateAudioSouce(GameObject audioParent)
    {
        // A child source is reused only when it is disabled and has no clip, which is the state
        // CSound.Release leaves behind. Otherwise a new component is added to audioParent.
        AudioSource[] allSources = audioParent.GetComponentsInChildren<AudioSource>();
        for (int i = 0, imax = allSources.Length; i < imax; ++i)
        {
            AudioSource source = allSources[i];
            if (!source.enabled && source.clip == null)
            {
                source.enabled = true;
                return source;
            }
        }

        return audioParent.AddComponent<AudioSource>();
    }

    //创建BGM  背景音乐
    public void CreateMusic(uint dwAudioID)
    {
        // Unknown IDs create nothing.
        AudioContent audioLoader = HolderManager.m_AudioHolder.GetStaticInfo(dwAudioID);
        if (null == audioLoader)
        {
            return;
        }

        foreach (CBaseAudio bm in m_AudioDict.Values)
        {
            CMusic m = bm as CMusic;
            if(null != m)
            {
                // A music entry with the same path that is not fading makes the request a no-op.
                // Every other music visited before it has already been told to fade out, so
                // dictionary order decides which tracks fade.
                if (bm.GetAudioLoader().Path ==  audioLoader.Path && bm.AudioState != eAudioState.FadeOut) // 已经有了该背景音乐
                {
                    return;
                }
                m.InsertAnotherMusic = true; // 再插入另一个背景音乐前，结束当前的相同类型音乐
            }  
        }

        uint dwIndex = GetEmptyIndex();
        AudioSource source = CreateAudioSouce(m_musicSourceObj);
        // The new track starts in Loading and respects the current music mute flag.
        CMusic music = new CMusic(source, dwAudioID, m_musicEnabled);
        m_AudioDict.Add(dwIndex, music);
    }

    //创建音效
    public CSound CreateSound(GameObject gameobj, uint uiSoundID, CBaseNpc npc = null, bool bSaveInMemory = true)
    {
        // Nothing is created while sound is muted or when the host is null, so callers must handle
        // a null return.
        if (!m_soundEnabled||gameobj == null)
        {
            return null;
        }

        // The index is taken and a source is enabled or added before the ID is checked, so an
        // unknown ID still uses both and returns null.
        uint dwIndex = GetEmptyIndex();

        AudioSource source = CreateAudioSouce(gameobj);
        AudioContent content = HolderManager.m_AudioHolder.GetStaticInfo(uiSoundID);
        if (content != null)
        {
            // canPlay is true here, because the muted case returned above.
            CSound music = new CSound(source, uiSoundID, m_soundEnabled, npc, bSaveInMemory);
            m_AudioDict.Add(dwIndex, music);
            return music;
        }
        return null;
    }

    //创建ui音效
    public CSound CreateUISound(uint dwAudioID, bool bSaveInMemory = true)
    {
        // UI sounds are ordinary CSound entries in m_AudioDict, hosted on the shared UISoundSource
        // object.
        return CreateSound(m_uiSourceObj, dwAudioID, null, bSaveInMemory);
    }

    //停止播放背景音乐
    public void StopAllMusic()
    {
        foreach (var pair in m_AudioDict)
        {
            if (pair.Value.AudioType == eAudioType.Music)
            {
                // force keeps looping music from going back to Loop.
                pair.Value.Stop(true);
            }
        }
    }

    //停止所有ui音效
    public void StopUISound()
    {
        // Only entries in m_UIAudioDict are stopped. UI sounds made by CreateUISound live in
        // m_AudioDict.
        foreach (var pair in m_UIAudioDict)
        {
            pair.Value.Stop();
        }
    }

    //设置音量，全部的
    public void SetVolume(eAudioType type, float volume)
    {
        foreach(var pair in m_AudioDict)
        {
            if(pair.Value.AudioType == type)
            {
                // Entries that are muted store the value but stay silent.
                pair.Value.AudioVolume = volume;
            }
        }
    }

    #region 队外属性
    //音乐静音
    public bool MusicEnabled
    {
        get { return m_musicEnabled; }
        set
        {
            // Music that already exists is muted or restored here. Music created later reads
            // m_musicEnabled.
            foreach (CBaseAudio audio in m_AudioDict.Values)
            {
                if (audio.AudioType == eAudioType.Music)
                {
                    audio.AudioEnabled = value;
                }
            }
            m_musicEnabled = value;
        }
    }

    //音效静音
    public bool SoundEnabled
    {
        get { return m_soundEnabled; }
        set
        {
            // Only the flag changes. Sounds already playing are not affected, and the flag gates
            // later CreateSound calls.
            m_soundEnabled = value;
        }
    }

    public void SetSoundState(bool benable)
    {

        // Stored inverted: 0 means enabled and 1 disabled. A missing key counts as enabled in
        // GetSoundState.
        if (benable)
        {
            PlayerPrefs.SetInt(soundKey, 0);
        }
        else
        {
            PlayerPrefs.SetInt(soundKey, 1);
        }
        SoundEnabled = benable;
        
        SingletonObject<RainOrSnow>.GetInst().OpenOrCloseAll(benable);
    }

    public bool GetSoundState()
    {
        if (PlayerPrefs.HasKey(soundKey))
        {
            return PlayerPrefs.GetInt(soundKey) == 0;
        }
        else
        {
            return true;
        }
    }

    public void SetMusicState(bool benable)
    {
        // Same inverted encoding as the sound flag. The MusicEnabled setter then also mutes or
        // restores music that already exists.
        if (benable)
        {
            PlayerPrefs.SetInt(musicKey, 0);
        }
        else
        {
            PlayerPrefs.SetInt(musicKey, 1);
        }

        MusicEnabled = benable;
    }

    public bool GetMusicState()
    {
        if (PlayerPrefs.HasKey(musicKey))
        {
            return PlayerPrefs.GetInt(musicKey) == 0;
        }
        else
        {
            return true;
        }
    }
    #endregion

    public uint GetEmptyIndex()
    {
        ++m_nIndex;
        return m_nIndex;
    }

    public void RemoveSound(uint dwIndex)
    {
        // Unknown indexes are ignored.
        if (m_AudioDict.ContainsKey(dwIndex))
        {
            // Release runs before removal, so a CSound can detach from its npc and a CMusic can
            // destroy its source.
            m_AudioDict[dwIndex].Release();//实际是关闭音频源的播放，为清除做准备
            m_AudioDict.Remove(dwIndex);
        }
    }

    //关闭游戏释放内存
    public void Release()
    {
        // Releases every entry whatever its state. The persistent GameObjects stay in place.
        foreach (KeyValuePair<uint, CBaseAudio> pair in m_AudioDict)
        {
            pair.Value.Release();
        }
        m_AudioDict.Clear();
        m_DestorySoundList.Clear();
    }

    public void Update()  // 音效更新 MusicManager 更新
    {
        
        if (m_AudioDict.Count > 0)  // 遍历更新播放器，找到需要播放 和需要销毁的播放器
        {
            foreach (KeyValuePair<uint, CBaseAudio> pair in m_AudioDict)
            {
                pair.Value.Update();
                // Finish is checked right after the entry's Update, so an audio that just reached
                // Finish is collected on the same frame.
                if (pair.Value.AudioState == eAudioState.Finish)
                {
                    m_DestorySoundList.Add(pair.Key);
                }
            }
        }
        // The listener follows the target only while the target is active in the hierarchy.
        // Otherwise the listener keeps its last position.
        if (null != m_followObj && m_followObj.activeInHierarchy)  //激活才听得到声音
        {
            
                m_AudioListenerObj.transform.position = m_followObj.transform.position;
            
        }

        int imax = m_DestorySoundList.Count;
        for (int i = 0; i < imax; ++i)
        {
            RemoveSound(m_DestorySoundList[i]);//删除资源
        }

        if (imax > 0)
        {
            // Clearing after the removals keeps a key from being processed again on the next
            // frame.
            m_DestorySoundList.Clear();//清除要删除的音效  为下一次被真正删除时的添加
        }

       

    }

    /// <summary>
    /// 音频播放器
    /// </summary>
    public CUISound GetUISound(uint uindex)
    {
        CUISound sound = null;
        // Unknown indexes leave sound null.
        m_UIAudioDict.TryGetValue(uindex, out sound);
        return sound;
    }
}
