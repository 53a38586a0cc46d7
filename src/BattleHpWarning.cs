/*
 * Shows a full-screen low-HP warning texture during battle. The texture is preloaded in Loading
 * and fetched again asynchronously whenever the panel updates. OnLoadComplete then stretches it to
 * a screen size worked out from the UI camera's full-screen scale.
 */
using UnityEngine;

public class BattleHpWarning : BaseMediator
{
    public CUITexture hpWarning;
    float _scale;
    string texturePath = "resources/uiresources/texture/public/baoji_1.tex";
    public BattleHpWarning():base("panel_ui_hpwarning", null)
    {
    }

    protected override void Loading()
    {
        base.Loading();
        PreloadResources(texturePath);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        LoadHelp.LoadObject(texturePath, texturePath, ThreadPriority.Normal, OnLoadComplete, false, true);
    }
    protected override void AddEvent()
    {
        base.AddEvent();
        hpWarning = panel.GetElementBase("(Texture)hpwarning", true) as CUITexture;
    }

    public override void Open(LoadUICallback callback = null)
    {
        // Open is ignored outside the battle state, so the warning is not shown anywhere else.
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() != eGameState.Battle)
           return;
        base.Open(callback);
    }

    private void OnLoadComplete(string interim, UnityEngine.Object asset)
    {
        // The load can finish after the panel has closed; in that case the texture is left
        // untouched.
        if (!IsOpen) return;
        if (asset != null)
            hpWarning.texture = (UnityEngine.Texture)asset;
        hpWarning.MyTexture.MakePixelPerfect();
        // Width and height are rounded up so the texture covers the whole screen.
        hpWarning.MyTexture.width = Mathf.CeilToInt(GetScreenSize().x);
        hpWarning.MyTexture.height = Mathf.CeilToInt(GetScreenSize().y);
    }
    private Vector2 GetScreenSize()
    {
        if (panel != null)
        {
            UnityEngine.GameObject root = panel.ElementObj.transform.root.gameObject;
            Vector2 screenScale = Vector2.one;
            AnchorCamera anchorCamera = root.transform.Find("UICamera").GetComponent<AnchorCamera>();
            // Without an AnchorCamera the size falls back to (1, 1), as it does when there is no
            // panel.
            if (anchorCamera != null)
            {
                Vector3 scale = anchorCamera.GetFullScreenScale();
                scale = anchorCamera.WorldScaleToLoaclScale(panel.ElementObj.transform, scale);
                //  注：vector3.x = width,vector3.y = height
                screenScale = new Vector2(scale.x, scale.y);
            }
            return screenScale;
        }
    else
        return Vector3.one;
    }
}
