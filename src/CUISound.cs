/*
 * Sound-typed CBaseAudio that always passes true for bSaveInMemory.
 */
using UnityEngine;

public class CUISound : CBaseAudio
{

    public CUISound(AudioSource source, uint dwSoundID, bool canPlay)
        : base(source, dwSoundID, true, canPlay)
    {
        m_audioType = eAudioType.Sound;
    }
}
