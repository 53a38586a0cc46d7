/*
 * Keeps an in-memory copy of stored values by key, reading a key from MyPlayerPref the first time
 * it is asked for. Save methods update the cached GameDataSave and pass it to AddSaveList, which
 * either writes it at once or queues it. Update handles up to two queued saves and then up to two
 * queued deletes per call. DeleteKey only queues a delete, so the key leaves the cache when Update
 * handles it. All state is static and shared, so Init and ClearAll reset it for every caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Each entry's byValueType picks which field holds its value (0 byValue, 1 nValue, 2 fValue, 3
/// sValue), and the same number picks the MyPlayerPref setter when the entry is written.
/// </summary>
public class GameDataManager
{
    //数据缓存队列
    private static Dictionary<string, GameDataSave> m_gamedataDict = new Dictionary<string, GameDataSave>();

    //存档延时队列
    private static List<GameDataSave> m_saveList = new List<GameDataSave>();

    //删除键队列
    private static List<string> m_deleteList = new List<string>();

    private static Timer m_saveTimer;

    /// <summary>
    /// Empties the cache and both queues without writing anything, so any saves still queued at
    /// this point are never stored.
    /// </summary>
    public static void Init()
    {
        m_gamedataDict.Clear();
        m_saveList.Clear();
        m_deleteList.Clear();
    }

    public static void Update()
    {
        // Queued work runs only while CCloundManager.State is RequestState_None; in any other
        // state both queues wait untouched for a later call.
        if (CCloundManager.State == ECloundRequestState.RequestState_None)
        {
            //每次处理两次存储或删除,防止掉线导致存储数据丢失或登出报错
            for (int i = 0; i < 2; i++ )
            {
                // Each pass takes the oldest queued save, so five queued entries finish after
                // three idle calls (2, 2, 1).
                if (m_saveList.Count > 0)
                {
                    GameDataSave save = m_saveList[0];
                    // A byValueType outside 0 to 3 writes nothing, yet the entry is still removed
                    // below.
                    switch (save.byValueType)
                    {
                        case 0:
                            MyPlayerPref.SetInt(save.dataType, save.byValue, true);
                            break;
                        case 1:
                            MyPlayerPref.SetInt(save.dataType, save.nValue, true);
                            break;
                        case 2:
                            MyPlayerPref.SetFloat(save.dataType, save.fValue, true);
                            break;
                        case 3:
                            MyPlayerPref.SetString(save.dataType, save.sValue, true);
                            break;
                    }
                    m_saveList.RemoveAt(0);
                }
            }

            // Deletes run after saves in the same call; a key saved again after DeleteKey is no
            // longer queued here, since AddSaveList drops its pending delete.
            for (int i = 0; i < 2; i++)
            {
                if (m_deleteList.Count > 0)
                {
                    MyPlayerPref.DeleteKey(m_deleteList[0]);
                    // The cache entry is removed only here, so reads between DeleteKey and this
                    // point still return the old cached value.
                    if (m_gamedataDict.ContainsKey(m_deleteList[0]))
                        m_gamedataDict.Remove(m_deleteList[0]);
                    m_deleteList.RemoveAt(0);
                }
            }
        }
    }

    /// <summary>
    /// A null save means AddGameData found the value unchanged, so nothing is written or queued.
    /// </summary>
    private static void AddSaveList(GameDataSave save, bool delay)
    {
        if (save == null)
            return;

        //新的存储取消该键排队中的删除
        m_deleteList.RemoveAll(key => key.Equals(save.dataType));

        //替换队列中即将存储的数据
        for (int i = 0, imax = m_saveList.Count; i < imax; i++)
        {
            // At most one queued entry exists per key: a newer save replaces it in place and keeps
            // its queue position. This also happens when delay is false, so that save waits for
            // Update instead of being written at once.
            if (m_saveList[i].dataType.Equals(save.dataType))
            {
                m_saveList[i] = save;
                return;
            }
        }

        if (delay)
        {
            m_saveList.Add(save);
        }
        else
        {
            switch (save.byValueType)
            {
                case 0:
                    MyPlayerPref.SetInt(save.dataType, save.byValue, true);
                    break;
                case 1:
                    MyPlayerPref.SetInt(save.dataType, save.nValue, true);
                    break;
                case 2:
                    MyPlayerPref.SetFloat(save.dataType, save.fValue, true);
                    break;
                case 3:
                    MyPlayerPref.SetString(save.dataType, save.sValue, true);
                    break;
            }
        }
    }

    public static void SaveByteData(string dataType, byte value, bool encrypt = true, bool delay = false)
    {
        GameDataSave save =  AddGameData(dataType, value, encrypt);
        AddSaveList(save, delay);
    }

    public static void SaveIntData(string dataType, int value, bool encrypt = true, bool delay = false)
    {
        GameDataSave save = AddGameData(dataType, value, encrypt);
        AddSaveList(save, delay);
    }

    public static void SaveDoubleData(string dataType, double value, bool encrypt, bool delay)
    {
        // The double is narrowed to float before it is cached and stored, so 0.1 reads back from
        // GetDoubleData as the nearest float, about 0.1000000015.
        GameDataSave save = AddGameData(dataType, (float)value, encrypt);
        AddSaveList(save, delay);
    }

    /// <summary>
    /// Text values never get a check value, so this overload takes no encrypt flag.
    /// </summary>
    public static void SaveData(string dataType, string value, bool delay = false)
    {
        GameDataSave save = AddGameData(dataType, value);
        AddSaveList(save, delay);
    }

    /// <summary>
    /// Once the cache holds 10000 or more entries, removes one entry before a new one is added,
    /// whichever the dictionary enumerates first.
    /// </summary>
    private static void PopUp()
    {
        int maxDataGameData = 10000;
        if (m_gamedataDict.Count >= maxDataGameData)
        {
            foreach (var gamedata in m_gamedataDict)
            {
                // The loop stops right after Remove because enumerating a dictionary after
                // changing it throws InvalidOperationException.
                m_gamedataDict.Remove(gamedata.Key);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the entry to save, or null when the cached byValue already equals value. Only
    /// byValue is compared, whatever type the entry held before.
    /// </summary>
    private static GameDataSave AddGameData(string dataType, byte value, bool encrypt)
    {
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            if (data.byValue.Equals(value))
                return null;

            data.byValueType = 0;
            data.byValue = value;
            data.encrypt = encrypt;
            // Whenever encrypt is set, the check value is recomputed from the new value and both
            // LoginInit keys; with encrypt false, the previous encryptVaue is left as it was.
            if (encrypt)
                data.encryptVaue = Common.EncryptNumber(value, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);   
   
            return data;
        }
        else
        {
            // PopUp runs before Add, so the new entry is never the one evicted.
            PopUp();
            GameDataSave data = new GameDataSave();
            data.dataType = dataType;
            data.byValueType = 0;
            data.byValue = value;
            data.encrypt = encrypt;
            if (encrypt)
                data.encryptVaue = Common.EncryptNumber(value, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);
           
            m_gamedataDict.Add(dataType, data);
            return data;
        }
    }

    private static GameDataSave AddGameData(string dataType, int value, bool encrypt)
    {
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            if (data.nValue.Equals(value))
                return null;

            data.byValueType = 1;
            data.nValue = value;
            data.encrypt = encrypt;
            if (encrypt)
                data.encryptVaue = Common.EncryptNumber(value, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2); 

            return data;
        }
        else
        {
            PopUp();
            GameDataSave data = new GameDataSave();
            data.dataType = dataType;
            data.byValueType = 1;
            data.nValue = value;
            data.encrypt = encrypt;
            if (encrypt)
                data.encryptVaue = Common.EncryptNumber(value, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);
            
            m_gamedataDict.Add(dataType, data);
            return data;
        }
    }

    private static GameDataSave AddGameData(string dataType, float value, bool encrypt)
    {
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            // Floats count as unchanged only when they differ by at most float.Epsilon, the
            // smallest positive float, so almost any change is saved.
            if (Mathf.Abs(data.fValue - value) <= float.Epsilon)
                return null;

            data.byValueType = 2;
            data.fValue = value;
            data.encrypt = encrypt;
            if (encrypt)
                data.encryptVaue = Common.EncryptNumber(value, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);

            return data;
        }
        else
        {
            PopUp();
            GameDataSave data = new GameDataSave();
            data.dataType = dataType;
            data.byValueType = 2;
            data.fValue = value;
            data.encrypt = encrypt;
            if (encrypt)
                data.encryptVaue = Common.EncryptNumber(value, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);

            m_gamedataDict.Add(dataType, data);
            return data;
        }
    }

    private static GameDataSave AddGameData(string dataType, string value)
    {
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            // An empty or null cached text never counts as unchanged, so saving "" over a cached
            // "" still returns the entry and queues a write.
            if (!System.String.IsNullOrEmpty(data.sValue) && data.sValue.Equals(value))
                return null;

            data.byValueType = 3;
            data.sValue = value;

            return data;
        }
        else
        {
            PopUp();
            GameDataSave data = new GameDataSave();
            data.dataType = dataType;
            data.byValueType = 3;
            data.sValue = value;
            m_gamedataDict.Add(dataType, data);
            return data;
        }
    }

    /// <summary>
    /// Here encrypt only decides whether the check runs. On a cache miss it becomes the entry's
    /// flag, and the check value is computed from the value just read.
    /// </summary>
    public static byte GetByteData(string dataType, bool encrypt = true)
    {
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            if (encrypt)
            {
                // If the cached byValue does not match encryptVaue under the two LoginInit keys, 0
                // is returned, and the cached value stays as it is.
                if (Common.IsNumberAccordFormula(data.byValue, data.encryptVaue, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2))
                    return data.byValue;
                else
                    return 0;
            }
            else
                return data.byValue;
        }
        else
        {
            // GetInt's result is cast to byte without a range check, so a stored 300 reads as 44
            // (300 minus 256).
            byte byValue = (byte)MyPlayerPref.GetInt(dataType);
            // The key was not cached, so this always creates a new entry. Its return value is
            // ignored, so a read never queues a save.
            AddGameData(dataType, byValue, encrypt);
            return byValue;
        }
    }

    public static int GetIntData(string dataType, bool encrypt = true)
    {
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            if (encrypt)
            {
                if (Common.IsNumberAccordFormula(data.nValue, data.encryptVaue, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2))
                    return data.nValue;
                else
                    return 0;
            }
            else
                return data.nValue;
        }
        else
        {
            int nValue = MyPlayerPref.GetInt(dataType);
            AddGameData(dataType, nValue, encrypt);
            return nValue;
        }
    }

    public static double GetDoubleData(string dataType, bool encrypt)
    {
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            if (encrypt)
            {
                if (Common.IsNumberAccordFormula(data.fValue, data.encryptVaue, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2))
                    return data.fValue;
                else
                    return 0.0f;
            }
            else
                return data.fValue;
        }
        else
        {
            // Follows the same miss path as GetByteData, with the stored float widened to double
            // on return.
            float fValue = MyPlayerPref.GetFloat(dataType);
            AddGameData(dataType, fValue, encrypt);
            return fValue;
        }
    }

    public static string GetStringData(string dataType)
    {
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            // Returns the cached text as is, with no check.
            return data.sValue;
        }
        else
        {
            string sValue = MyPlayerPref.GetString(dataType);
            AddGameData(dataType, sValue);
            return sValue;
        }
    }

    /// <summary>
    /// Removes the key's pending save, of which AddSaveList keeps at most one, so it is not written
    /// before the delete; the delete itself is queued for Update.
    /// </summary>
    public static void DeleteKey(string dataType)
    {
        for (int i = 0, imax = m_saveList.Count; i < imax; i++)
        {
            if (m_saveList[i].dataType.Equals(dataType))
            {
                m_saveList.RemoveAt(i);
                break;
            }
        }
        // Duplicates are not filtered, so calling this twice queues two deletes of the same key.
        m_deleteList.Add(dataType);
    }

    /// <summary>
    /// Drops queued saves and the whole cache, so later reads reload from MyPlayerPref. Queued
    /// deletes are kept and still run in Update.
    /// </summary>
    public static void ClearAll()
    {
        m_saveList.Clear();
        SingletonObject<AvatarDataManager>.GetInst().ForverData.Key1 = 0;
        SingletonObject<AvatarDataManager>.GetInst().ForverData.Key2 = 0;
        m_gamedataDict.Clear();
    }

}
