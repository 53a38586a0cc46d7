/*
 * Shows the detail view for one collection entry. SetInfo opens the panel and, inside the open
 * callback, fills the name, the race and race icon, seven quality-tier attribute rows and the drop
 * text, then starts loading the monster model into tex_hero. CreateNpc starts the model load and
 * NpcLoadComplete finishes it, attaching a mouse-driven spin and placing the model at the entry's
 * camera position. The panel applies its own blur when opened. Close removes the blur and releases
 * the model, and the back button returns to CollectMediator, which reapplies its own blur.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 图鉴详情
/// </summary>
public class CollectInfoMediator : BaseMediator
{
    // 种族标志
    private CUITexture tex_phyple;
    // 名字
    private CLabel lab_name;
    // 种族
    private CLabel lab_phyple;
    // 模型
    private CUITexture tex_hero;
    // 属性
    private CDynamicComponent m_attrComponent;
    // 掉落区域
    private CLabel lab_drop;
    // Npc
    private NpcLoading m_avatarLoading;
    // 返回按钮
    private CButton btn_back;
    // 图鉴内容
    private CollectContent m_collectContent;

    /// <summary>
    /// 构造方法
    /// </summary>
    public CollectInfoMediator()
        : base("panel_ui_collectinfo", new string[] { "component_collectinfo_attr" })
    {
    }

    // 添加事件
    protected override void AddEvent()
    {
        base.AddEvent();
        // Widgets are bound by their element names with an as cast, so a missing or differently
        // typed element leaves the field null.
        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        lab_phyple = panel.GetElementBase("(Label)race") as CLabel;
        tex_phyple = panel.GetElementBase("(Texture)race") as CUITexture;
        tex_hero = panel.GetElementBase("(Texture)collect") as CUITexture;
        m_attrComponent = panel.GetElementBase("(DynamicComponent)attrcomponent") as CDynamicComponent;
        lab_drop = panel.GetElementBase("(Label)droparea") as CLabel;
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        // Only the fixed captions are set from text IDs here; the data-driven labels are filled
        // later in SetInfo.
        Common.SetStaticLabel(panel, "(Label)attr", 5200004);
        Common.SetStaticLabel(panel, "(Label)drop", 5200005);
    }

    // 返回按钮
    void OnClickBack(CButton button)
    {
        // Close runs first because it turns off the FastBlur effect; calling the list view's
        // OpenEffect afterwards brings its blur back, and the reverse order would let Close remove
        // the new blur.
        Close();
        SingletonObject<CollectMediator>.GetInst().OpenEffect();
    }

    // 打开界面效果
    public override void OpenEffect()
    {
        Camera cam = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicThree);
        if (null != cam)
        {
            // Blurs what the OrthographicThree UI camera renders while this panel is shown; Close
            // removes the same effect type.
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(cam, 1, 3.0f, 0.25f, false, 0.0f, null, null), 29);
        }
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="byPhyple">种族类型</param>
    /// <param name="collectID">图鉴ID</param>
    public void SetInfo(byte byPhyple, int collectID)
    {
        Open(delegate()
        {
            // The filling work runs in the callback given to Open. cData may be null, and the code
            // below treats that as quality 0.
            CollectData cData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetCollectData(collectID);
            m_collectContent = HolderManager.m_CollectHolder.GetStaticInfo(collectID);
            // When the collection ID has no static entry, nothing is filled and OpenEffect is not
            // called.
            if (m_collectContent != null)
            {
                // Model loading starts before the labels are filled and completes through
                // NpcLoadComplete.
                CreateNpc(m_collectContent);
                MonsterContent mContent = HolderManager.m_MonsterHolder.GetStaticInfo(m_collectContent.MonsterID);
                if (mContent != null)
                {
                    lab_name.Text = Common.GetText(mContent.NpcName);
                    lab_phyple.Text = Common.GetPhyleString((ePhyleType)byPhyple);
                    // The race icon comes from the first CollectLockContent whose Race equals
                    // byPhyple; if none matches, tex_phyple is left as it was.
                    Dictionary<int, CollectLockContent> dict = HolderManager.m_CollectLockHolder.GetDict();
                    foreach (KeyValuePair<int, CollectLockContent> data in dict)
                    {
                        if (data.Value.Race == byPhyple)
                        {
                            UITool.LoadIconTexture(tex_phyple, data.Value.PhypleSign, eResType.ItemOrEquip);
                            break;
                        }
                    }
                }

                m_attrComponent.ClearItem();
                // Tier n is shown locked when quality is below n. With quality 3, tiers 1 to 3
                // (white, green, blue) unlock and tiers 4 to 7 stay locked. Quality 0 locks all
                // seven.
                int quality = cData == null ? 0 : cData.Quality;
                SetAttr(1, m_collectContent.WhiteAttr, quality < 1);
                SetAttr(2, m_collectContent.GreenAttr, quality < 2);
                SetAttr(3, m_collectContent.BlueAttr, quality < 3);
                SetAttr(4, m_collectContent.PurpleAttr, quality < 4);
                SetAttr(5, m_collectContent.GoldAttr, quality < 5);
                SetAttr(6, m_collectContent.OrangeAttr, quality < 6);
                SetAttr(7, m_collectContent.RedAttr, quality < 7);
                // Rows are added one at a time above and laid out in one pass here.
                m_attrComponent.RepositionNow();
                
                string strPhyple = Common.GetPhyleString((ePhyleType)byPhyple);
                // The drop text is text 5200014 formatted with the race name, the same string
                // placed in lab_phyple.
                lab_drop.Text = Common.GetTextS(5200014, strPhyple);
                OpenEffect();
            }
        });
    }

    /// <summary>
    /// Adds one attribute row for a quality tier. Only the first string from GetTechStr is shown,
    /// and when the list is empty the row's SetInfo is not called.
    /// </summary>
    private void SetAttr(int quality,int techID,bool locked)
    {
        CollectInfoAttrComponent compenont = new CollectInfoAttrComponent(m_attrComponent);
        List<string> list = Common.GetTechStr(techID);
        if(list.Count >= 1)
        {
            compenont.SetInfo(quality, list[0], locked);
        }
    }

    // 创建Npc模型
    private void CreateNpc(CollectContent collectContent)
    {
        // Any previous loader is released before a new one is made, so showing another entry does
        // not keep the old model loaded.
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
            m_avatarLoading = null;
        }

        m_avatarLoading = new NpcLoading(true, false);
        m_avatarLoading.Init();
        // The completion callback is assigned before CreatNpc starts the load, so it is in place
        // whenever loading ends; the model renders into tex_hero at depth 85.
        m_avatarLoading.loadComplete = NpcLoadComplete;
        m_avatarLoading.CameraTrans.localPosition = Vector3.zero;
        m_avatarLoading.CreatNpc((uint)collectContent.MonsterID, 2);
        m_avatarLoading.SetUITexture = tex_hero;
        m_avatarLoading.Depth = 85;
    }

    // Npc模型加载完毕
    private void NpcLoadComplete()
    {
        // Returns when there is no loader or it has no loaded avatar object.
        if (m_avatarLoading == null || m_avatarLoading.avatarObj == null)
        {
            return;
        }

        // A MuoseSpin already on the model is re-enabled and reused instead of a second one being
        // added.
        MuoseSpin comp = m_avatarLoading.avatarObj.GetComponent<MuoseSpin>();
        if (comp == null)
        {
            comp = m_avatarLoading.avatarObj.AddComponent<MuoseSpin>();
        }
        else
        {
            comp.enabled = true;
        }

        comp.speed = 10f;
        comp.mCamera = m_avatarLoading.GetCamera;
        m_avatarLoading.avatarObj.transform.localScale = Vector3.one;
        // Position comes from the entry's InfoCameraPos, the model is turned 180 degrees about Y,
        // and scale is reset to one.
        m_avatarLoading.avatarObj.transform.localPosition = m_collectContent.InfoCameraPos;
        m_avatarLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
    }

    // 释放资源
    protected override void Release()
    {
        base.Release();
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        // Removes the blur this panel created and releases the loaded model's memory.
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
        }
    }
}
