/*
 * The player's settings: the language, the sound and music ceiling, automatic selling of drops
 * (mode, the qualities it takes, the tattoo rule), continue after a failed battle, battle fly words
 * and forbid summon. Each one set is kept through MyPlayerPref and read back the first time the
 * settings are asked for.
 */
using UnityEngine;

public class CGameConfig : SingletonObject<CGameConfig>
{
    private const string LanguageKey = "GameConfig_Language";
    private const string AutoSellKey = "GameConfig_AutoSell";
    private const string AutoSellQualityKey = "GameConfig_AutoSellQuality";
    private const string AutoSellWenshenKey = "GameConfig_AutoSellWenshen";
    private const string FailContinueKey = "GameConfig_FailContinue";
    private const string ShowFlyWordKey = "GameConfig_ShowFlyWord";
    private const string ForbidSummonKey = "GameConfig_ForbidSummon";

    private const float MaxSoundVolume = 1f;
    private const float MaxMusicVolume = 1f;

    private eLanguageType m_languageType = eLanguageType.SimpleChinese;
    private byte m_autoSell = 0;
    private int m_autoSellQuality = 0;
    private byte m_autoSellWenshen = 0;
    private bool m_failContinue = false;
    private bool m_showFlyWord = true;
    private bool m_forbidSummon = false;

    public CGameConfig()
    {
        if (MyPlayerPref.HasKey(LanguageKey))
            m_languageType = (eLanguageType)MyPlayerPref.GetInt(LanguageKey);
        if (MyPlayerPref.HasKey(AutoSellKey))
            m_autoSell = (byte)MyPlayerPref.GetInt(AutoSellKey);
        if (MyPlayerPref.HasKey(AutoSellQualityKey))
            m_autoSellQuality = MyPlayerPref.GetInt(AutoSellQualityKey);
        if (MyPlayerPref.HasKey(AutoSellWenshenKey))
            m_autoSellWenshen = (byte)MyPlayerPref.GetInt(AutoSellWenshenKey);
        if (MyPlayerPref.HasKey(FailContinueKey))
            m_failContinue = MyPlayerPref.GetInt(FailContinueKey) == 1;
        if (MyPlayerPref.HasKey(ShowFlyWordKey))
            m_showFlyWord = MyPlayerPref.GetInt(ShowFlyWordKey) == 1;
        if (MyPlayerPref.HasKey(ForbidSummonKey))
            m_forbidSummon = MyPlayerPref.GetInt(ForbidSummonKey) == 1;
    }

    public eLanguageType LanguageType
    {
        get { return m_languageType; }
    }

    /// <summary>
    /// Switches the language and its font; the caller then goes back to the main menu so every
    /// panel is shown again in the new language.
    /// </summary>
    public void ChangeLanguage(eLanguageType type)
    {
        SingletonObject<UIManager>.GetInst().ResetFont(m_languageType, type);
        m_languageType = type;
        MyPlayerPref.SetInt(LanguageKey, (int)type);
        MyPlayerPref.Save();
    }

    /// <summary>
    /// 0 none, 1 sell, 2 split.
    /// </summary>
    public byte AutoSell
    {
        get { return m_autoSell; }
        set
        {
            m_autoSell = value;
            MyPlayerPref.SetInt(AutoSellKey, value);
            MyPlayerPref.Save();
        }
    }

    /// <summary>
    /// The qualities to sell, one bit each.
    /// </summary>
    public int AutoSellQuality
    {
        get { return m_autoSellQuality; }
        set
        {
            m_autoSellQuality = value;
            MyPlayerPref.SetInt(AutoSellQualityKey, value);
            MyPlayerPref.Save();
        }
    }

    /// <summary>
    /// 0 off, 1 above, 2 same level, 3 below.
    /// </summary>
    public byte AutoSellWenshen
    {
        get { return m_autoSellWenshen; }
        set
        {
            m_autoSellWenshen = value;
            MyPlayerPref.SetInt(AutoSellWenshenKey, value);
            MyPlayerPref.Save();
        }
    }

    public bool FailContinue
    {
        get { return m_failContinue; }
        set
        {
            m_failContinue = value;
            MyPlayerPref.SetInt(FailContinueKey, value ? 1 : 0);
            MyPlayerPref.Save();
        }
    }

    public bool ShowFlyWord
    {
        get { return m_showFlyWord; }
        set
        {
            m_showFlyWord = value;
            MyPlayerPref.SetInt(ShowFlyWordKey, value ? 1 : 0);
            MyPlayerPref.Save();
        }
    }

    public bool ForbidSummon
    {
        get { return m_forbidSummon; }
        set
        {
            m_forbidSummon = value;
            MyPlayerPref.SetInt(ForbidSummonKey, value ? 1 : 0);
            MyPlayerPref.Save();
        }
    }

    public float GetMaxSoundVolume()
    {
        return MaxSoundVolume;
    }

    public float GetMaxMusicVolume()
    {
        return MaxMusicVolume;
    }

    /// <summary>
    /// Called when a battle is released. The settings keep no timed queue, so nothing is left to
    /// clear.
    /// </summary>
    public void ClearOuttimeQueue()
    {
    }
}
