/*
 * Runs the skill shop screen: three SkillShopComponent cards, a paid refresh with a short
 * cooldown, a countdown to the next shop reset and an auto-learn mode. AddEvent builds the widgets
 * and cards once. UpdatePanel then loads the background, blurs the camera, fills the cards from
 * the avatar's skill shop data and turns auto-learn off. Update runs every frame to redraw the
 * countdown and release the refresh cooldown. While auto-learn is on, Update also refreshes the
 * shop and lets each card learn its skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillShopMediator : ResourceMediator
{
    public static SkillShopMediator GetInst() { return SingletonObject<SkillShopMediator>.GetInst(); }
    public SkillShopMediator()
        : base("panel_ui_skill", true, false, false, new string[] { "component_skill" })
    {

    }

    private CButton btn_refresh;
    private CLabel lab_refresh;

    private CLabel lab_time;
    private Timer m_refreshTimer;
    private CButton btn_back;

    private CUITexture tex_bg;

    private CDynamicComponent m_dynamicComponent;
    /// <summary>
    /// Holds exactly three cards, indexed by shop position 0 to 2. InitData, CheckPrice and Update
    /// all rely on this fixed count.
    /// </summary>
    private List<SkillShopComponent> m_shopSkillList = new List<SkillShopComponent>();

    /// <summary>
    /// Auto-learn flag. m_autoTimer is armed with 0.1 s when the mode is switched on, and Update
    /// acts once that timer has expired.
    /// </summary>
    private bool m_autoLearnSkill = false;
    private CButton btn_autoLearn;
    private Timer m_autoTimer;

    protected override void AddEvent()
    {
        base.AddEvent();

        btn_refresh = panel.GetElementBase("(Button)refresh") as CButton;
        btn_refresh.SetClickDelegate(OnClickRefresh);
        lab_refresh = panel.GetElementBase("(Label)tip") as CLabel;

        lab_time = panel.GetElementBase("(Label)time") as CLabel;
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;

        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)skill") as CDynamicComponent;
        for (int i = 0; i < 3; ++i)
        {
            SkillShopComponent item = new SkillShopComponent(this, m_dynamicComponent);
            m_shopSkillList.Add(item);
        }

        m_refreshTimer = new Timer();

        btn_autoLearn = panel.GetElementBase("(Button)autolearn") as CButton;
        btn_autoLearn.SetClickDelegate(OnClickAutoLearn);

        m_autoTimer = new Timer();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)choiceequip", 2000208);
        Common.SetStaticLabel(panel, "(Label)refresh", 2000203);
        Common.SetStaticLabel(panel, "(Label)autolearntip", 2000220);
    }
    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);

        OpenEffect();

        InitData();

        // Resets auto-learn to off, so reopening the screen never resumes it.
        SetAutoLearn(false);
    }

    public void InitData()
    {
        List<SkillData> skillDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillShopData;
        for (int i = 0; i < 3; ++i)
        {
            bool isSet = false;

            // The first entry whose position matches fills the card. A position with no entry gets
            // an empty card, and entries outside 0 to 2 are never shown.
            foreach (SkillData data in skillDataList)
            {
                if (data.Pos == i)
                {
                    m_shopSkillList[i].SetSkillInfo(data);
                    isSet = true;
                    break;
                }
            }

            if (!isSet)
            {
                m_shopSkillList[i].SetSkillInfo(null);
            }
        }

        // The cost text uses the same GetRefreshGold value that OnClickRefresh charges.
        int gold = SingletonObject<ItemManager>.GetInst().GetRefreshGold();
        lab_refresh.Text = Common.GetTextS(2000200, gold);
    }

    public override void OpenEffect()
    {
        Camera mainCamera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != mainCamera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(mainCamera), 8);
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    void OnClickRefresh(CButton button)
    {
        // While the 0.5 s cooldown from the previous refresh is running, clicks are ignored.
        if (m_refreshTimer != null && m_refreshTimer.IsStart() && m_refreshTimer.GetLeftTime() > 0)
            return;

        int gold = SingletonObject<ItemManager>.GetInst().GetRefreshGold();
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-gold, this))
            return;
        // Gold is deducted before the shop refresh, and InitData then redraws all cards from the
        // new data.
        SingletonObject<AvatarDataManager>.GetInst().AddGold(-gold);
        SingletonObject<SkillManager>.GetInst().RefreshShop(false);
        InitData();

        m_refreshTimer.SetTimer(0.5f);
        // The button stays grey and disabled until UpdateRefreshTime sees the timer expire.
        btn_refresh.SetGrayscale(true);
        btn_refresh.EnabledEvent(false);
    }

    void OnClickAutoLearn(CButton button)
    {
        SetAutoLearn(!m_autoLearnSkill);
    }

    void SetAutoLearn(bool auto)
    {
        m_autoLearnSkill = auto;
        if (auto)
        {
            btn_autoLearn.Text = Common.GetText(5800014);
            btn_autoLearn.MySprite.spriteName = "btn_red";

            m_autoTimer.SetTimer(0.1f);
        }
        else
        {
            btn_autoLearn.Text = Common.GetText(2000219);
            btn_autoLearn.MySprite.spriteName = "btn_blue2";
        }
    }

    public void CheckPrice(int currGold)
    {
        for (int i = 0, count = 3; i < count; ++i)
        {
            m_shopSkillList[i].CheckPrice(currGold);
        }
    }

    void OnClickBack(CButton button = null)
    {
        Close(null);
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    public override void  Update()
    {
        base.Update();

        UpdateRefreshTime();

        //auto
        if (m_autoLearnSkill && m_autoTimer != null && m_autoTimer.IsExpired())
        {
            // Auto-learn stops as soon as a refresh cannot be afforded. Otherwise a refresh is
            // attempted, which is skipped while the cooldown runs. Every card then tries
            // AutoLearn, which buys only skills above level 1.
            int gold = SingletonObject<ItemManager>.GetInst().GetRefreshGold();
            if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-gold, this))
            {
                SetAutoLearn(false);
            }
            else
            {
                OnClickRefresh(null);
                for (int i = 0, count = 3; i < count; ++i)
                {
                    m_shopSkillList[i].AutoLearn();
                }
            }
        }
    }

    void UpdateRefreshTime()
    {
        if (lab_time != null)
        {
            int leftTime = SingletonObject<SkillManager>.GetInst().GetSkillShopLeftTime();
            lab_time.Text = Common.GetText(2000210) + Common.TimeToString(leftTime);
        }

        if (m_refreshTimer != null && m_refreshTimer.IsStart())
        {
            // Once the cooldown expires, the plain text, colour and input return and the timer is
            // released. Until then the label shows the remaining seconds to one decimal, for
            // example "(0.3)".
            if (m_refreshTimer.IsExpired(false))
            {
                btn_refresh.Text = Common.GetText(2000203);
                btn_refresh.SetGrayscale(false);
                btn_refresh.EnabledEvent(true);
                m_refreshTimer.Release();
            }
            else
            {
                btn_refresh.Text = Common.GetText(2000203) + "(" + m_refreshTimer.GetLeftTime().ToString("f1") + ")";
            }
        }
    }
}
