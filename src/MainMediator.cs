/*
 * Drives the loading and main menu panel: it binds the panel's buttons, fills their localized
 * captions, and shows or hides the menu widgets on request. Each panel update loads a background
 * and a logo from Resources and scales the background to the screen width. After the first update,
 * it also picks a random loading tip. Closing the panel unloads both textures, so the next update
 * loads them again. The begin button hands control to role selection unless login is currently
 * disallowed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMediator : BaseMediator
{
    public MainMediator()
        : base("panel_ui_loading", null)
    {
    }
    CUITexture _loadingMap = null;
    CUITexture _logo = null;
    CLabel _mapIntro = null;
    CButton btn_beginGame = null;   //开始游戏
    CButton btn_continue = null;    //继续游戏
    CButton btn_setting = null;     //更多设置
    CButton btn_ktplayer = null;
    CButton btn_clound = null;
    CLabel lab_version = null;
    private BackgroundAnchor _backgroundAnchor = null;

    private Texture _bgTexture = null;
    private Texture _logoTexture = null;

    Vector3 _levtPos = new Vector3(-316, -206.2687f, 0);
    /// <summary>
    /// Set false by the first UpdatePanel, so a random tip is only picked from the second update
    /// on.
    /// </summary>
    bool m_firstLoading = true;/*第一次不进行tips随机*/

    protected override void AddEvent()
    {
        _loadingMap = panel.GetElementBase("(Texture)load_map", true) as CUITexture;
        _logo = panel.GetElementBase("(Texture)logo", true) as CUITexture;
        _mapIntro = panel.GetElementBase("(Label)info", true) as CLabel;
        btn_beginGame = panel.GetElementBase("(Button)begin", true) as CButton;
        btn_beginGame.SetClickDelegate(OnBeginClick, 0);
        btn_continue = panel.GetElementBase("(Button)continue", true) as CButton;
        btn_continue.SetClickDelegate(OnContinueClick, 0);
        btn_setting = panel.GetElementBase("(Button)set", true) as CButton;
        btn_setting.SetClickDelegate(OnSettingClick, 0);
        btn_ktplayer = panel.GetElementBase("(Button)ktplay", true) as CButton;
        btn_ktplayer.SetClickDelegate(OnKTPlayerClick, 0);
        btn_clound = panel.GetElementBase("(Button)clound", true) as CButton;
        btn_clound.SetClickDelegate(OnCloundClick, 0);
        // The cloud button starts hidden; ShowMainMenu shows it later only when the CDN data
        // enables cloud saves.
        btn_clound.SetActive(false);
        lab_version = panel.GetElementBase("(Label)version", true) as CLabel;
    }

    protected override void ResetLabelLanguage()
    {
        // Each button is null-checked, so calling this before the elements are bound leaves them
        // untouched; captions come from the localized text table by numeric id.
        base.ResetLabelLanguage();

        if (btn_beginGame != null)
        {
            btn_beginGame.Text = Common.GetText(2000001); //"开始游戏"
        }
        if (btn_continue != null)
        {
            btn_continue.Text = Common.GetText(2000002); //"继续游戏"
        }
        if (btn_setting != null)
        {
            btn_setting.Text = Common.GetText(2000003); //"更多设置"
        }
        if (btn_ktplayer != null)
        {
            btn_ktplayer.Text = Common.GetText(2000004);   //"kt玩家"
        }
        if (btn_clound != null)
        {
            btn_clound.Text = Common.GetText(6600024);  //"云存档"
        }
    }

    private void OnBeginClick(CButton btn)
    {
        // When login is disallowed, a popup with a single OK button explains it and the panel
        // stays open.
        if (!CDNData.AllowLogin)
        {
            PopFrameMediator popFrameMed = SingletonObject<PopFrameMediator>.GetInst();
            popFrameMed.SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(9000080), null);        //"非常抱歉，服务器正在维护中，请稍后登录"
            return;
        }
        // Closing first releases this panel's textures; then the role selection UI is preloaded
        // and the client state switches to role choice.
        Close();
        SelectRoleMediator roleMed = SingletonObject<SelectRoleMediator>.GetInst();
        roleMed.PreloadUI();
        SingletonBehaviour<ClientMain>.GetInst().SetGameState(ClientMain.eGameState.ChooseRole);
    }
    private void OnContinueClick(CButton btn)
    {
    }
    private void OnSettingClick(CButton btn)
    {
        PauseGameMediator pauseMed = SingletonObject<PauseGameMediator>.GetInst();
        pauseMed.Open(false);
    }
    private void OnCloundClick(CButton btn)
    {
        CloundMediator cloundMed = SingletonObject<CloundMediator>.GetInst();
        cloundMed.Open();

    }
    private void OnKTPlayerClick(CButton btn)
    {
    }

    /// <summary>
    /// Shows or hides the menu widgets together. The intro label is only set and shown when
    /// showing; hiding leaves it as it is. The ktplayer button stays hidden either way.
    /// </summary>
    public void ShowMainMenu(bool bShow)
    {
        if (bShow)
        {
            ResetLabelLanguage();
            _mapIntro.Text = Common.GetText(9000011);       //"天马非马合伙人，实乃血滴子是也。"
            _mapIntro.SetActive(true);
        }
        btn_beginGame.SetActive(bShow);
        btn_setting.SetActive(bShow);
        btn_ktplayer.SetActive(false);

        // The logo follows bShow only for the SDK types listed below; any other SDK type keeps it
        // hidden.
        switch (SingletonObject<SDKManager>.GetInst().SDKType)
        {
            case eSDKType.Oppo:
            case eSDKType.Jinli:
            case eSDKType.vivo:
            case eSDKType.qihu360:
            case eSDKType.Meizu:
            case eSDKType.Huawei:
            case eSDKType.Xiaomi:
            case eSDKType.QQ:
            case eSDKType.M4399:
            case eSDKType.Sougou:
            case eSDKType.Ali:
            case eSDKType.Samsung:
            case eSDKType.Lianxiang:
            case eSDKType.Xiaomi_zhiqu:
            case eSDKType.ChongChong:
            case eSDKType.LeHaihai:
            case eSDKType.Jifeng:
            case eSDKType.LeHaihaiHaiwai:
            case eSDKType.X7sy:
            case eSDKType.Anzhi:
            case eSDKType.WeiXin:
                _logo.SetActive(bShow);
                break;
            default:
                _logo.SetActive(false);
                break;
        }

        lab_version.SetActive(bShow);
        if (CDNData.OpenClound)
        {
            btn_clound.SetActive(bShow);
        }
        else
        {
            btn_clound.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the UICamera's full-screen size converted into the panel's local units, or (1,1)
    /// when the UICamera has no AnchorCamera component.
    /// </summary>
    private Vector2 GetScreenSize()
    {
        GameObject root = panel.ElementObj.transform.root.gameObject;
        Vector2 scale = Vector2.one;
        AnchorCamera uiCamera = root.transform.Find("UICamera").GetComponent<AnchorCamera>();

        if (uiCamera != null)
        {
            Vector3 size = uiCamera.GetFullScreenScale();
            //把镜头尺寸转化成面版局部尺寸
            size = uiCamera.WorldScaleToLoaclScale(panel.ElementObj.transform, size);
            scale = new Vector2(size.x, size.y);
        }

        return scale;
    }

    /// <summary>
    /// 根据屏幕宽度来调整背景尺寸
    /// </summary>
    void AdjuestBgSize()
    {
        float ratio = 0.0f;
        if (_loadingMap != null)
        {
            //初始时候，先按照贴图尺寸设置
            _loadingMap.MyTexture.MakePixelPerfect();
            //计算出纵横比，根据贴图尺寸进行调整（墙纸尺寸：1024*768）
            ratio = GetScreenSize().x / 1024.0f;
            // Scales the 1024x768 wallpaper uniformly so its width matches the screen width: for a
            // screen 1280 units wide the ratio is 1.25 and the texture becomes 1280x960, keeping
            // the 4:3 aspect.
            int xWidth = Mathf.RoundToInt(1024 * ratio);
            int yWidth = Mathf.RoundToInt(768 * ratio);
            _loadingMap.MyTexture.width = xWidth;
            _loadingMap.MyTexture.height = yWidth;
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        if (!m_firstLoading)
            RandomTips();
        m_firstLoading = false;

        // The background and logo are loaded on every update because Close unloads them.
        SetBGPath();

        lab_version.Text = "Ver:" + SingletonBehaviour<ClientMain>.GetInst().Version;

        _logoTexture = (Texture)Resources.Load("logo", typeof(Texture));

        _logo.texture = _logoTexture;

        _mapIntro.SetActive(false);
    }
    void RandomTips()
    {
        // Copies the tip table's values into an array and picks one uniformly; Random.Range with
        // int bounds excludes the max, so five tips give an index from 0 to 4. A missing or empty
        // table leaves the label unchanged.
        var dicts = HolderManager.m_TipsHolder.GetDict();
        if (null == dicts || 0 >= dicts.Count)
            return;

        TipsContent[] dict = new TipsContent[dicts.Count];
        dicts.Values.CopyTo(dict, 0);
        if (null != dict && 0 < dict.Length)
        {
            int max = dict.Length;
            int randno = UnityEngine.Random.Range(0, max);
            if (null != _mapIntro)
            {
                _mapIntro.Text = Common.GetText(dict[randno].Loadtips);
                _mapIntro.SetActive(true);
            }
        }
    }

    public void SetBGPath()
    {
        // The texture is kept in _bgTexture so ReleaseTexture can unload it later.
        _bgTexture = (Texture)Resources.Load("loading_01", typeof(Texture));


        SetBGTexture(_bgTexture);
    }

    /// <summary>
    /// 设置背景图
    /// </summary>
    /// <param name="t">2D背景图</param>
    public void SetBGTexture(Texture t)
    {
        if (_loadingMap != null)
        {
            _loadingMap.texture = t;
        }

        AdjuestBgSize();
    }

    /// <summary>
    /// 释放没用的背景图
    /// </summary>
    public void ReleaseTexture()
    {
        // Each widget's reference is cleared before its asset is unloaded, so no widget still
        // points at an unloaded texture.
        _loadingMap.texture = null;
        Resources.UnloadAsset(_bgTexture);
        _bgTexture = null;
        _logo.texture = null;
        Resources.UnloadAsset(_logoTexture);
        _logoTexture = null;
    }

    /// <summary>
    /// 界面关闭
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);
        // Textures are released after the base close; UpdatePanel loads them again on the next
        // show.
        ReleaseTexture();
    }
}
