/*
 * Wraps ObscuredPrefs and prefixes every key with LoginInit.EncryptionKey, so the same name always
 * maps to the same stored entry across set, get, has and delete. Save and DeleteAll pass straight
 * through, and DeleteAll clears every ObscuredPrefs entry, whether it has the prefix or not.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class MyPlayerPref
{
    #region 暴露函数
    //加密
    public static void SetString(string key, string value, bool encry = true)
    {
        // A null value is stored as an empty string.
        if (string.IsNullOrEmpty(value))
        {
            value = string.Empty;
        }
        ObscuredPrefs.SetString(LoginInit.EncryptionKey + key , value);
    }

    //加密
    public static void SetInt(string key, int value, bool encry = true)
    {
        ObscuredPrefs.SetInt(LoginInit.EncryptionKey + key, value);
    }

    //加密
    public static void SetFloat(string key, float value, bool encry = true)
    {
        ObscuredPrefs.SetFloat(LoginInit.EncryptionKey + key, value);
    }

    //解密
    public static string GetString(string key)
    {
        string v = ObscuredPrefs.GetString(LoginInit.EncryptionKey + key);

        return v;
    }
    
    //解密
    public static int GetInt(string key)
    {
        int v = ObscuredPrefs.GetInt(LoginInit.EncryptionKey + key);

        return v;
    }
    
    //解密
    public static float GetFloat(string key)
    {
        float v = ObscuredPrefs.GetFloat(LoginInit.EncryptionKey + key);

        return v;
    }

    public static bool HasKey(string key)
    {

        return ObscuredPrefs.HasKey(LoginInit.EncryptionKey + key);
    }

    public static void Save()
    {
        ObscuredPrefs.Save();
    }

    public static void DeleteAll()
    {
        ObscuredPrefs.DeleteAll();
    }

    public static void DeleteKey(string key)
    {
        ObscuredPrefs.DeleteKey(LoginInit.EncryptionKey + key);
    }
    #endregion
}
