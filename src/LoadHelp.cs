/*
 * Loads the game's assets by path (relative to the assets folder, as the callers build it) through
 * the engine's Resources.Load and hands each one to the caller's callback with the caller's
 * interim token, at once. The file's extension picks the asset type: ".tex" a texture, ".x" and
 * ".scene" a prefab, ".shader" a shader, ".ogg" a sound clip; a table (".unity3d") comes back as
 * the FileStreamHolder its file holds. A missing asset is logged and handed over as null. Assets
 * loaded with keep set stay cached by path until RemoveObject or the RemoveAll* calls drop them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LoadHelp
{
    private static Dictionary<string, UnityEngine.Object> m_assetDict = new Dictionary<string, UnityEngine.Object>();

    // preload is set only by the shader preload; it changes nothing here.
    public static void LoadObject(string interim, string path, ThreadPriority priority, LoadDelegate callback = null, bool preload = false, bool keep = false)
    {
        string key = path.ToLower();
        UnityEngine.Object asset;
        if (!m_assetDict.TryGetValue(key, out asset) || asset == null)
        {
            Type type = GetAssetType(key);
            asset = (type == null) ? Resources.Load(key) : Resources.Load(key, type);
            if (asset == null)
            {
                MyLog.LogError("LoadHelp can't load: " + path);
            }
            else if (keep)
            {
                m_assetDict[key] = asset;
            }
        }
        if (callback != null)
        {
            callback(interim, asset);
        }
    }

    public static void RemoveObject(string path, bool unloadAll)
    {
        m_assetDict.Remove(path.ToLower());
    }

    // Callers pass an empty string.
    public static void RemoveAllSkillIcon(string path = "")
    {
        RemoveFolder(DEFINE.AVATAR_SKILL_ICON_PATH);
    }

    public static void RemoveAllHeadAndItemIcon(string path)
    {
        RemoveFolder(DEFINE.DEFUALT_PARTNER_ICON_PATH);
        RemoveFolder(DEFINE.DEFUALT_ITEM_ICON_PATH);
    }

    private static void RemoveFolder(string folder)
    {
        List<string> keys = new List<string>(m_assetDict.Keys);
        foreach (string key in keys)
        {
            if (key.StartsWith(folder))
            {
                m_assetDict.Remove(key);
            }
        }
    }

    private static Type GetAssetType(string path)
    {
        if (path.EndsWith(".tex"))
        {
            return typeof(Texture2D);
        }
        if (path.EndsWith(".x") || path.EndsWith(".scene"))
        {
            return typeof(GameObject);
        }
        if (path.EndsWith(".shader"))
        {
            return typeof(Shader);
        }
        if (path.EndsWith(".ogg"))
        {
            return typeof(AudioClip);
        }
        return null;
    }
}
