/*
 * Static helpers that turn UI resource names into load paths, wrap text in NGUI colour markup, and
 * fetch atlases, icon textures and masked head icons through LoadHelp. Each background load stores
 * its request in a static dictionary under a fresh counter key and passes that key as the load's
 * first argument. The completion callback gets that key back as interim, looks up the request,
 * applies the asset to the widget and runs the caller's callback; for sprites and textures it then
 * drops the entry. Masked head icons take two chained loads, icon then mask, that share one key,
 * and they keep their entries and materials until ReleaseShieldMaterial.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UITool
{
    public delegate void LoadSpriteDelegate(CSprite sprite);

    /// <summary>
    /// Pending sprite request kept between LoadSprite and LoadSpriteCompleted; bNeedPerfect is
    /// passed on to CSprite.SetSprite.
    /// </summary>
    private struct stSpriteInfo
    {
        public CSprite sprite;
        public string spriteName;
        public bool bNeedPerfect;
        public LoadSpriteDelegate callback;
    }

    /// <summary>
    /// Pending sprite requests keyed by the decimal string of a GetEmptyIndex value;
    /// LoadSpriteCompleted removes each entry once it has been applied.
    /// </summary>
    private static Dictionary<string, stSpriteInfo> m_loadSpriteDict = new Dictionary<string, stSpriteInfo>();
    /// <summary>
    /// Atlases consulted by LoadSprite; a name found here skips the load and the sprite is set at
    /// once.
    /// </summary>
    private static Dictionary<string, UIAtlas> m_atlasDict = new Dictionary<string, UIAtlas>();
    /// <summary>
    /// Counter behind GetEmptyIndex; the first key handed out is 1 because it is incremented before
    /// use.
    /// </summary>
    private static uint m_nIndex = 0;

    /// <summary>
    /// Gives "resources/uiresources/atlas/Common.x" for "Common"; unlike the panel and component
    /// paths, the caller's case is kept.
    /// </summary>
    public static string GetAtlasUIRelativePath(string name)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("resources/uiresources/atlas/");
        builder.Append(name);
        builder.Append(".x");

        return builder.ToString();
    }

    /// <summary>
    /// The whole path is lowercased, so "MainPanel" becomes
    /// "resources/uiresources/panel/mainpanel.x".
    /// </summary>
    public static string GetPanelRelativePath(string name)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("resources/uiresources/panel/");
        builder.Append(name);
        builder.Append(".x");
        return builder.ToString().ToLower();
    }

    /// <summary>
    /// Lowercased like the panel path, under the component folder.
    /// </summary>
    public static string GetComponentRelativePath(string name)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("resources/uiresources/component/");
        builder.Append(name);
        builder.Append(".x");
        return builder.ToString().ToLower();
    }

    /// <summary>
    /// Produces NGUI colour markup from a 0–1 colour: each channel is scaled to 0–255 and written
    /// as two hex digits, so (1, 0.5, 0) with "Hi" gives "[FF7F00]Hi[-]"; alpha is ignored.
    /// </summary>
    public static string GetColorString(string s, Color color)
    {
        string r = TransDToX((int)(color.r * 255));
        string g = TransDToX((int)(color.g * 255));
        string b = TransDToX((int)(color.b * 255));
        return "[" + r + g + b + "]" + s + "[-]";
    }

    /// <summary>
    /// Same markup, but the channels are cast without scaling, so the Color must already hold 0–255
    /// values; (255, 128, 0) gives "[FF8000]".
    /// </summary>
    public static string GetColorStringToX( string s, Color color)
    {
        string r = TransDToX((int)(color.r));
        string g = TransDToX((int)(color.g));
        string b = TransDToX((int)(color.b ));
        return "[" + r + g + b + "]" + s + "[-]";
    }

    /// <summary>
    /// Uppercase hex with a leading zero for values under 16, so 10 becomes "0A" and 200 becomes
    /// "C8".
    /// </summary>
    public static string TransDToX(int value)
    {
        string str = value.ToString("X");

        if (value < 16)
        {
            str = "0" + str;
        }

        return str;
    }

    /// <summary>
    /// Returns the first UILabel on the object or its children, inactive ones included, or null
    /// when there is none.
    /// </summary>
    public static UILabel GetUILabel(GameObject go)
    {
        UILabel uiLabel = null;

        UILabel[] labelArray = go.GetComponentsInChildren<UILabel>(true);
        if (labelArray.Length > 0)
        {
            uiLabel = labelArray[0];
        }

        return uiLabel;
    }

    /// <summary>
    /// Returns the first UISprite on the object or its children, inactive ones included, or null
    /// when there is none.
    /// </summary>
    public static UISprite GetUISprite(GameObject go)
    {
        UISprite uiSprite = null;

        UISprite[] spriteArray = go.GetComponentsInChildren<UISprite>(true);
        if (spriteArray.Length > 0)
        {
            uiSprite = spriteArray[0];
        }

        return uiSprite;
    }

    /// <summary>
    /// Prefixes the name with the folder for its resource type and appends ".tex"; eResType.None
    /// and any unlisted type share the default texture folder.
    /// </summary>
    public static string GetIconPath(string resName, eResType resType)
    {
        string respath = string.Empty;
        switch (resType)
        {
            case eResType.None:
                respath = DEFINE.DEFUALT_TEXTURE_PATH + resName;
                break;
            case eResType.HeadIcon:
                respath = DEFINE.DEFUALT_PARTNER_ICON_PATH + resName;
                break;
            case eResType.ItemOrEquip:
                respath = DEFINE.DEFUALT_ITEM_ICON_PATH + resName;
                break;
            case eResType.Skill:
                respath = DEFINE.AVATAR_SKILL_ICON_PATH + resName;
                break;
            case eResType.Public:
                respath = DEFINE.DEFUALT_PUBLIC_ICON_PATH + resName;
                break;
            case eResType.Tarot:
                respath = DEFINE.DEFUALT_TAROT_ICON_PATH + resName;
                break;
            case eResType.Title:
                respath = DEFINE.DEFUALT_TITLE_ICON_PATH + resName;
                break;
            default:
                respath = DEFINE.DEFUALT_TEXTURE_PATH + resName;
                break;
        }

        respath += ".tex";
        return respath;
    }

    /// <summary>
    /// Hands out keys for sprite loads; it advances on every LoadSprite call, even when a cached
    /// atlas means no key is stored.
    /// </summary>
    private static uint GetEmptyIndex()
    {
        ++m_nIndex;
        return m_nIndex;
    }

    /// <summary>
    /// Applies spriteName from the named atlas to sprite, then runs the callback with it. A cached
    /// atlas is applied synchronously. Otherwise the request is stored under a new key and the
    /// atlas prefab is loaded, and LoadSpriteCompleted finishes later, so the sprite must still be
    /// valid then.
    /// </summary>
    public static void LoadSprite(CSprite sprite, string atlasName, string spriteName, bool bIcon = false, bool bNeedPerfect = false, LoadSpriteDelegate LoadSpriteDelegate = null)
    {
        uint interimIndex = GetEmptyIndex();
        stSpriteInfo spriteInfo = new stSpriteInfo();
        spriteInfo.sprite = sprite;
        spriteInfo.spriteName = spriteName;
        spriteInfo.bNeedPerfect = bNeedPerfect;
        spriteInfo.callback = LoadSpriteDelegate;
        if (m_atlasDict.ContainsKey(atlasName))
        {
            SetSprite(m_atlasDict[atlasName], spriteInfo);
        }
        else
        {
            m_loadSpriteDict.Add(interimIndex.ToString(), spriteInfo);
            string respath = string.Empty;
            respath = GetAtlasUIRelativePath(atlasName);
            LoadHelp.LoadObject(interimIndex.ToString(), respath, ThreadPriority.Normal, LoadSpriteCompleted, false, true);
        }
    }

    /// <summary>
    /// Starts loading the icon with no key and no callback, only so it is ready for a later
    /// LoadIconTexture; the returned path is the one ReleaseTexture rebuilds. Null, empty and "0"
    /// names log an error and return an empty string.
    /// </summary>
    public static string PreloadIconTexture(string resName, eResType type = eResType.None)
    {
        if (string.IsNullOrEmpty(resName) || resName.Equals("0"))
        {
            MyLog.LogError("Res Name be wrong,can't preload texture with this");
            return string.Empty;
        }
        string respath = GetIconPath(resName, type);
        LoadHelp.LoadObject(string.Empty, respath, ThreadPriority.Normal, null, false, true);
        return respath;
    }

    /// <summary>
    /// Pending icon-texture request kept between LoadIconTexture and OnLoadTextrueComplete.
    /// </summary>
    private struct stTextureInfo
    {
        public CUITexture uitexture;
        public string respath;
        public bool bNeedPerfect;
        public RegisterEvent callBackEvent;
    }
    /// <summary>
    /// Pending icon loads keyed by GetEmptyIndex2 strings, at most one per CUITexture because
    /// LoadIconTexture drops any earlier entry for the same widget.
    /// </summary>
    private static Dictionary<string, stTextureInfo> m_loadTextureDict = new Dictionary<string, stTextureInfo>();
    /// <summary>
    /// Loads an icon into uitexture and returns its path. It returns an empty string when the name
    /// is rejected, or when the texture already shown has the same name, in which case eve runs at
    /// once.
    /// </summary>
    public static string LoadIconTexture(CUITexture uitexture,string resName,eResType type = eResType.None, RegisterEvent eve = null, bool bNeedPerfect = false)
    {
        if (string.IsNullOrEmpty(resName) || resName.Equals("0"))
        {
            MyLog.LogError("Res Name be wrong,can't download with this");
            return string.Empty;
        }
        if ( uitexture.texture != null && uitexture.texture.name.Equals(resName))
        {
            if (eve != null)
            {
                eve();
            }
            return string.Empty;
        }
        // Removing an older pending request for this widget means its completion finds no entry:
        // TryGetValue yields a default struct with a null widget and callback, so the late asset
        // is ignored. The break is needed because the dictionary may not be enumerated further
        // after Remove.
        foreach (var item in m_loadTextureDict)
        {
            if (item.Value.uitexture == uitexture)
            {
                m_loadTextureDict.Remove(item.Key);
                break;
            }
        }
        if (uitexture != null)
        {
            // Clearing the texture keeps the previous icon from showing while the new one loads.
            uitexture.texture = null;
        }

        // A separate counter from GetEmptyIndex; keys only need to be unique within
        // m_loadTextureDict.
        uint interimIndex = GetEmptyIndex2();
        var respath = GetIconPath(resName, type);
        stTextureInfo textureInfo = new stTextureInfo();
        textureInfo.uitexture = uitexture;
        textureInfo.respath = respath;
        textureInfo.bNeedPerfect = bNeedPerfect;
        if (eve != null)
        {
            textureInfo.callBackEvent = eve;
        }
        m_loadTextureDict.Add(interimIndex.ToString(), textureInfo);
        LoadHelp.LoadObject(interimIndex.ToString(), respath, ThreadPriority.Normal, OnLoadTextrueComplete, false, true);
        return respath;
    }

    public static string LoadIconTexture(CUITexture uitexture, string resName, eResType type, bool bNeedPerfect)
    {
        return LoadIconTexture(uitexture, resName, type, null, bNeedPerfect);
    }

    private static uint m_nIndex2 = 0;
    private static uint GetEmptyIndex2()
    {
        ++m_nIndex2;
        return m_nIndex2;
    }

    /// <summary>
    /// Completes a LoadIconTexture request: sets the texture, clears the material and applies the
    /// plain transparent shader, then runs the callback and drops the entry. A null asset logs the
    /// path and returns before the callback.
    /// </summary>
    private static void OnLoadTextrueComplete(string interim, UnityEngine.Object asset)
    {
        stTextureInfo textureInfo;
        m_loadTextureDict.TryGetValue(interim, out textureInfo);
        if (textureInfo.uitexture != null)
        {
            Texture tex = (Texture)asset;
            if (null != tex)
            {
                textureInfo.uitexture.NeedPerfect = textureInfo.bNeedPerfect;
                textureInfo.uitexture.texture = tex;
                textureInfo.uitexture.MyTexture.material = null;
                textureInfo.uitexture.MyTexture.shader = DynamicShader.GetShader("Unlit/Transparent Colored");
            }
            else
            {
                MyLog.LogError("LoadTextureCompleted error: " + textureInfo.respath);
                return;
            }
        }
        // Also reached when no entry matched; the default struct then has no callback, so only the
        // Remove runs.
        if (textureInfo.callBackEvent != null)
        {
            textureInfo.callBackEvent();
        }
        m_loadTextureDict.Remove(interim);
    }

    /// <summary>
    /// Rebuilds the path the same way LoadIconTexture and PreloadIconTexture do, so the name and
    /// type must match those used to load it.
    /// </summary>
    public static void ReleaseTexture(string resName, eResType type = eResType.None)
    {
        if (string.IsNullOrEmpty(resName) || resName.Equals("0"))
        {
            MyLog.LogError("Res Name be wrong,can't release texture with this");
            return;
        }
        var respath = GetIconPath(resName, type);
        LoadHelp.RemoveObject(respath, true);
    }

    /// <summary>
    /// Finishes a LoadSprite request: the loaded asset is taken as a GameObject and activated, and
    /// its UIAtlas is applied to the stored sprite before the entry is removed.
    /// </summary>
    private static void LoadSpriteCompleted(string interim, UnityEngine.Object asset)
    {
        GameObject obj = asset as GameObject;
        obj.SetActive(true);
        UIAtlas atlas = obj.GetComponent<UIAtlas>();
        stSpriteInfo spriteInfo;
        m_loadSpriteDict.TryGetValue(interim, out spriteInfo);
        SetSprite(atlas, spriteInfo);
        m_loadSpriteDict.Remove(interim);
    }

    /// <summary>
    /// Shared by the cached and the loaded paths; a null sprite logs an error and skips the
    /// callback.
    /// </summary>
    private static void SetSprite(UIAtlas atlas, stSpriteInfo spriteInfo)
    {
        if (spriteInfo.sprite == null)
        {
            MyLog.LogError("LoadSpriteCompleted error:spriteInfo.sprite == null" + spriteInfo.spriteName);
            return;
        }
        spriteInfo.sprite.SetSprite(atlas, spriteInfo.spriteName,spriteInfo.bNeedPerfect);
        if (spriteInfo.callback != null)
        {
            spriteInfo.callback(spriteInfo.sprite);
            spriteInfo.callback = null;
        }
    }

    /// <summary>
    /// State carried across the two chained loads of LoadShieldIcon: the material gathers the icon
    /// as _MainTex and the mask as _AlphaTex, and Args is handed to the callback.
    /// </summary>
    public struct stHeadIconShieldInfo
    {
        public CUITexture uiTexture;
        public Material material;
        public eShieldHeadIconType shieldType;
        public bool bNeedPerfect;
        public RegisterEvent callBackEvent;
        public object[] Args;
    }
   
    /// <summary>
    /// Head-icon requests keyed by GetHeadIconIndex; entries are never removed on completion and
    /// are only cleared, with their materials, by ReleaseShieldMaterial.
    /// </summary>
    private static Dictionary<uint, stHeadIconShieldInfo> m_headIconDict = new Dictionary<uint, stHeadIconShieldInfo>();
    private static uint m_uiHeadIconIndex = 0;
    private static uint GetHeadIconIndex()
    {
        ++m_uiHeadIconIndex;
        return m_uiHeadIconIndex;
    }
    /// <summary>
    /// Shows icon on uiTexture cut out by the mask that type selects. A new masked material is made
    /// for each call, and the widget's texture and material are cleared so nothing shows meanwhile.
    /// The icon load then starts, and LoadHeadIconCompleted followed by LoadShieldCompleted finish
    /// it; the icon path is returned.
    /// </summary>
    public static string LoadShieldIcon(eResType resType, CUITexture uiTexture,string icon,eShieldHeadIconType type, RegisterEvent eve = null,bool bNeedPerfect = false,params object[] args)
    {
        Shader shader = DynamicShader.GetShader("Unlit/Transparent Colored with mask");
        Material material = new Material(shader);
        stHeadIconShieldInfo shieldInfo = new stHeadIconShieldInfo();
        shieldInfo.uiTexture = uiTexture;
        shieldInfo.material = material;
        shieldInfo.shieldType = type;
        shieldInfo.callBackEvent = eve;
        shieldInfo.bNeedPerfect = bNeedPerfect;
        shieldInfo.Args = args;
        uint mark = GetHeadIconIndex();
        m_headIconDict.Add(mark, shieldInfo);
        uiTexture.MyTexture.mainTexture = null;
        uiTexture.MyTexture.material = null;
        var respath = GetIconPath(icon, resType);
        LoadHelp.LoadObject(mark.ToString(), respath, ThreadPriority.Normal, LoadHeadIconCompleted, false, true);
        return respath;
    }
    /// <summary>
    /// First stage: puts the icon into _MainTex and loads the mask for the shield type under the
    /// same key. A type other than Round or Soul loads no mask, so the widget never receives the
    /// material.
    /// </summary>
    private static void LoadHeadIconCompleted(string interim, UnityEngine.Object asset)
    {
        uint mark = MyConvert_Convert.ToUInt32(interim);
        stHeadIconShieldInfo shieldInfo;
        m_headIconDict.TryGetValue(mark, out shieldInfo);
        if (shieldInfo.material == null)
        {
            return;
        }
        shieldInfo.material.SetTexture("_MainTex", asset as Texture);
        switch (shieldInfo.shieldType)
        {
            case eShieldHeadIconType.Round:
                LoadHelp.LoadObject(interim, DEFINE.DEFUALT_PARTNER_ICON_PATH + "shieldround.tex", ThreadPriority.Normal, LoadShieldCompleted, false, true);
                break;
            case eShieldHeadIconType.Soul:
                LoadHelp.LoadObject(interim, DEFINE.DEFUALT_PARTNER_ICON_PATH + "shieldsoul.tex", ThreadPriority.Normal, LoadShieldCompleted, false, true);
                break;
        }
    }
    /// <summary>
    /// Second stage: puts the mask into _AlphaTex and assigns the material to the widget,
    /// optionally pixel-perfect, then passes Args to the callback. It returns early if the entry is
    /// gone or the widget has no texture component.
    /// </summary>
    private static void LoadShieldCompleted(string interim, UnityEngine.Object asset)
    {
        uint mark = MyConvert_Convert.ToUInt32(interim);
        stHeadIconShieldInfo shieldInfo;
        m_headIconDict.TryGetValue(mark, out shieldInfo);
        if (shieldInfo.material == null)
        {
            return;
        }
        if (shieldInfo.uiTexture.MyTexture == null)
        {
            return;
        }
        shieldInfo.material.SetTexture("_AlphaTex",asset as Texture);
        shieldInfo.uiTexture.MyTexture.mainTexture = null;
        shieldInfo.uiTexture.MyTexture.material = shieldInfo.material;
        if (shieldInfo.bNeedPerfect)
        {
            shieldInfo.uiTexture.MyTexture.MakePixelPerfect();
        }
        if (shieldInfo.callBackEvent != null)
        {
            shieldInfo.callBackEvent(shieldInfo.Args);
        }
    }

    /// <summary>
    /// Destroys every material made by LoadShieldIcon, including ones widgets still show, and
    /// forgets all requests; a load still in flight then finds no entry and stops.
    /// </summary>
    public static void ReleaseShieldMaterial()
    {
        foreach (var item in m_headIconDict)
        {
            if (item.Value.material != null)
            {
                UnityEngine.Object.DestroyImmediate(item.Value.material,true);
            }
        }
        m_headIconDict.Clear();
    }

}
