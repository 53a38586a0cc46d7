/*
 * Drives the daily sign-in panel, which has seven slots each filled with a reward card whose kind
 * comes from the sign-in table. Each open runs UpdatePanel, which loads the title texture, blurs
 * the UI camera and rebuilds the slots. The player's current sign-in day and signed-today flag
 * decide whether each day shows as signed, signable or locked. A separate fill-up button grants
 * item 43000017 a single time, once the sign-in day reaches 6. Release closes the built cards and
 * empties the slots, and Close removes the blur.
 */
using UnityEngine;

public class SignInMediator : BaseMediator
{
    System.Collections.Generic.List<BaseSign> m_signList = new System.Collections.Generic.List<BaseSign>();
    CButton btn_back;
    CUITexture tex_bg;
    CLabel lab_day;
    private CDynamicComponent[] m_dynamicComponents;
    private byte m_bySignInDay;
    private byte m_byHasSignIn;
    CButton btn_fillup;

    /// <summary>
    /// The names passed to the base are the prefabs the slots instantiate. InitData adds three of
    /// them by name: "(Button)component_sign", "component_secondday" and "component_signhero".
    /// </summary>
    public SignInMediator()
        : base("panel_ui_signin", new string[] { "(Button)component_sign", "(Button)component_award", "component_secondday","component_signhero"})
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        lab_day = panel.GetElementBase("(Label)choiceequip") as CLabel;
        btn_fillup = panel.GetElementBase("(Button)fillup") as CButton;
        btn_fillup.SetClickDelegate(OnClickFillUp);
        // The seven slots are found by name as signin1 to signin7. Release clears the same fixed
        // count, so both places must agree.
        int num = 7;
        m_dynamicComponents = new CDynamicComponent[num];

        for (int i = 0; i < num; i++)
        {
            m_dynamicComponents[i] = panel.GetElementBase(("(DynamicComponent)signin" + (i + 1)).ToString()) as CDynamicComponent;
        }
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        btn_fillup.Text = Common.GetText(5000003);
    }

    private void OnClickBack(CButton button = null)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    /// <summary>
    /// The item is granted only if the player has no value for the extra attribute and holds none
    /// of the item. After it is added, an award popup appears when the table has the item, and the
    /// button hides so it can't be used twice in this view.
    /// </summary>
    private void OnClickFillUp(CButton button)
    {
        int num = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAX_BOOK_NUM);
        if (num > 0)
        {
            return;
        }

        int haveNum = SingletonObject<ItemManager>.GetInst().GetItemNum(43000017);
        if (haveNum > 0)
        {
            return;
        }

        SingletonObject<ItemManager>.GetInst().AddItem(43000017, 1, string.Empty, false);
        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(43000017);
        if (content != null)
        {
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(43000017, content.Quality, 1);
        }

        button.SetActive(false);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public, null, false);
        OpenEffect();
        InitData();
    }

    void InitData()
    {
        m_signList.Clear();

        // SignInDay is the current day of the cycle. HasSignIn equal to 1 means today's reward has
        // already been claimed.
        m_bySignInDay = SingletonObject<AvatarDataManager>.GetInst().ForverData.SignInDay;
        m_byHasSignIn = SingletonObject<AvatarDataManager>.GetInst().ForverData.HasSignIn;
        lab_day.Text = Common.GetTextS(5000002, "  " + m_bySignInDay + "  ");
        int j = 0;
        var dict = HolderManager.m_SignInHolder.GetDict();
        foreach (var t in dict)
        {
            // Days before the current one count as signed, and days after it stay NotSign. For
            // example, with day 3 and HasSignIn 0, days 1 and 2 are Signed, day 3 is CanSign and
            // days 4 to 7 are NotSign.
            eSignInState signState = eSignInState.NotSign;
            if (t.Key == m_bySignInDay)
            {
                if (m_byHasSignIn == 1)
                {
                    signState = eSignInState.Signed;
                }
                else
                {
                    signState = eSignInState.CanSign;
                }
            }
            else if (t.Key < m_bySignInDay)
            {
                signState = eSignInState.Signed;
            }

            System.Collections.Generic.List<int> awardList = t.Value.FirstAward;
            BaseSign signComponent = null;
            if (t.Value.SignType == (int)eDailySignType.Card)
            {
                // The j-th table entry fills the j-th slot, whatever its type. Once seven slots
                // are used, further entries get no card.
                if (j < m_dynamicComponents.Length)
                {
                    signComponent = new ItemSignComponent(m_dynamicComponents[j].AddItem("(Button)component_sign"), signState, (byte)t.Key, awardList);
                    m_dynamicComponents[j].RepositionNow(true);
                }
            }
            else if (t.Value.SignType == (int)eDailySignType.equip)
            {
                if (j < m_dynamicComponents.Length)
                {
                    signComponent = new EquipSignComponent(m_dynamicComponents[j].AddItem("component_secondday"), signState, (byte)t.Key, awardList);
                    m_dynamicComponents[j].RepositionNow(true);
                }
            }
            else if (t.Value.SignType == (int)eDailySignType.Hero)
            {
                if (j < m_dynamicComponents.Length)
                {
                    signComponent = new HeroSignComponent(m_dynamicComponents[j].AddItem("component_signhero"), signState, (byte)t.Key, awardList);
                    m_dynamicComponents[j].RepositionNow(true);
                }
            }

            m_signList.Add(signComponent);
            j++;
        }

        // The fill-up button shows only from day 6 on, and only while the same two conditions
        // checked in OnClickFillUp still allow the grant.
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.SignInDay >= 6)
        {
            int num = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAX_BOOK_NUM);
            if (num > 0 || SingletonObject<ItemManager>.GetInst().GetItemNum(43000017) > 0)
            {
                btn_fillup.SetActive(false);
            }
            else
            {
                btn_fillup.SetActive(true);
            }
        }
        else
        {
            btn_fillup.SetActive(false);
        }
    }

    public override void OpenEffect()
    {
        UnityEngine.Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3f, 0.25f));
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    protected override void Release()
    {
        base.Release();
        int num = m_signList.Count;
        for (int i = 0; i < num; i++)
        {
            m_signList[i].Close();
        }
        m_signList.Clear();
        // Clears the seven slots so the next UpdatePanel adds fresh cards, rather than stacking
        // them on the old ones.
        for (int i = 0; i < 7; i++)
        {
            m_dynamicComponents[i].ClearItem();
        }
    }
}
