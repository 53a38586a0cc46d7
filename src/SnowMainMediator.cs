/*
 * Shows the snow event's main menu. Each open blurs the UI camera, writes the greeting and
 * friendship texts, renders an NPC model into the avatar texture and rebuilds the menu list. The
 * list holds one entry per row of the snow main table, with a salary entry first when the player
 * has a title and hasn't collected today. OpenUI can add a highlighted hint text to the greeting.
 * Close frees the avatar texture, the model loader and the blur.
 */
using System;
using UnityEngine;

public class SnowMainMediator : BaseMediator
{
    CLabel lab_tips;
    CLabel lab_friendShip;
    CButton btn_back;
    CDynamicComponent m_menuComponent;
    CUITexture tex_avatar;
    CButton btn_snowRoom;
    CUITexture tex_heart;

    private int m_guitextID;
    NpcLoading m_npcLoading;

    public SnowMainMediator()
        : base("panel_ui_snowmain", new string[]{"component_snowmenu"})
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        lab_tips = panel.GetElementBase("(Label)tips") as CLabel;
        lab_friendShip = panel.GetElementBase("(Label)friendship") as CLabel;
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        m_menuComponent = panel.GetElementBase("(DynamicComponent)menucomponent") as CDynamicComponent;
        tex_avatar = panel.GetElementBase("(Texture)avatar") as CUITexture;

        btn_snowRoom = panel.GetElementBase("(Button)home") as CButton;
        btn_snowRoom.SetClickDelegate(OnClickRoom);

        tex_heart = panel.GetElementBase("(Texture)heart") as CUITexture;
    }

    private void OnClickBack(CButton button)
    {
        Close();
    }

    private void OnClickRoom(CButton button)
    {
        Close();
        SingletonObject<SnowRoomMediator>.GetInst().Open();
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        OpenEffect();
        InitData();
    }

    public void InitData()
    {
        string playerName = string.Empty;
        int playerId = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
        PlayerContent content = HolderManager.m_PlayerHolder.GetStaticInfo(playerId);
        if (content != null)
        {
            playerName = Common.GetText(content.NpcName);
        }

        // A nonzero m_guitextID adds a hint in orange after the greeting. The value stays until
        // the next OpenUI call, so plain Open calls show it too.
        if (m_guitextID != 0)
        {
            lab_tips.Text = Common.GetTextS(6800001, playerName) + Common.GetText(6800002)
                + "[ffa000]" + Common.GetText(m_guitextID) + "[-]";
        }
        else
        {
            lab_tips.Text = Common.GetTextS(6800001, playerName);
        }

        int friendship = SingletonObject<AvatarDataManager>.GetInst().ForverData.Friendship;
        lab_friendShip.Text = Common.GetText(6800003) + "[22ff22]" + friendship + "[-]";        //"友情点数: "
        btn_snowRoom.Text = Common.GetText(6800006);
        UITool.LoadIconTexture(tex_heart, "item_energy", eResType.Public);

        CreatNpc(1019);

        InitMenu();
    }

    public void InitMenu()
    {
        m_menuComponent.ClearItem();

        // The salary entry appears only with a title and a known network time. It also needs the
        // calendar day of LastSalaryTime, stored as a tick count, to differ from today's; for
        // example, a last time of yesterday 23:59 and a net time of today 00:01 count as different
        // days.
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.TitleID != 0)
        {
            DateTime netTime = SingletonBehaviour<ClientMain>.GetInst().NetTime;
            if (netTime.Ticks > 0)
            {
                long lastSalaryTime = Convert.ToInt64(SingletonObject<AvatarDataManager>.GetInst().ForverData.LastSalaryTime);
                DateTime lastTime = new DateTime(lastSalaryTime);
                if (netTime.Year != lastTime.Year || netTime.Month != lastTime.Month || netTime.Day != lastTime.Day)
                {
                    // The entry is attached to m_menuComponent by its constructor, so the
                    // reference itself isn't kept. ID 0 marks the salary entry.
                    SnowMenuComponent component = new SnowMenuComponent(this, m_menuComponent, "component_snowmenu", 0);
                }
            }
        }

        var dict = HolderManager.m_SnowMainHolder.GetDict();
        foreach (var kvp in dict)
        {
            // One menu entry per table key, each sending its click to a panel named in the table.
            SnowMenuComponent component = new SnowMenuComponent(this, m_menuComponent, "component_snowmenu", kvp.Key);
        }

        m_menuComponent.RepositionNow(true);
    }

    public override void OpenEffect()
    {
        UnityEngine.Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3f, 0.25f));
        }
    }

    /// <summary>
    /// Sets the hint before Open, because Open leads to UpdatePanel and InitData, which read it.
    /// </summary>
    public void OpenUI(int guitextID)
    {
        m_guitextID = guitextID;
        Open();
    }

    private void CreatNpc(uint npcid)
    {
        // Any previous model is released before a new loader is made, so reopening the panel
        // doesn't leave an old model behind.
        if (m_npcLoading != null)
        {
            m_npcLoading.Release(eObjectDestroyType.Memory);
            m_npcLoading = null;
        }

        if (m_npcLoading == null)
        {
            m_npcLoading = new NpcLoading(true, false);
        }

        m_npcLoading.Init();
        m_npcLoading.SetUITexture = tex_avatar;
        m_npcLoading.loadComplete = OnLoadFinish;
        m_npcLoading.CameraTrans.localPosition = UnityEngine.Vector3.zero;
        m_npcLoading.CreatNpc(npcid);
        // The model is placed far along x, away from the main scene. The loader's camera, at its
        // set depth, draws it into tex_avatar.
        m_npcLoading.SetPosition(new UnityEngine.Vector3(1000, 0, 0));
        m_npcLoading.GetCamera.depth = 19;
    }

    private void OnLoadFinish()
    {
        m_npcLoading.avatarObj.transform.localScale = UnityEngine.Vector3.one;
        m_npcLoading.avatarObj.transform.localPosition = new Vector3(-1.51f, -1.67f, 9f);
        m_npcLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(20.28f, 163.95f, -2.73f));
    }

    /// <summary>
    /// Releases the loaded texture and the model, then removes the blur added by OpenEffect.
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);

        tex_avatar.ResetTexture();
        if (m_npcLoading != null)
        {
            m_npcLoading.Release(eObjectDestroyType.Memory);
            m_npcLoading = null;
        }
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }
}
