/*
 * Drives the challenge screen. On each UpdatePanel it refreshes gold and diamonds, then rebuilds
 * three ChallengeComponent entries in a fixed order: trial 1001, tower 2001 plus the player's
 * tower level, and difficulty 3001. The per-frame Update is forwarded to each entry. Close
 * releases the entries and turns off the blur that OpenEffect starts on the UI camera.
 * GetComponent looks up elements by the position of an entry in that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChallengeMediator : ResourceMediator
{
    public static ChallengeMediator GetInst() { return SingletonObject<ChallengeMediator>.GetInst(); }
    CUITexture tex_titleBg;
    CButton btn_back;
    CDynamicComponent m_dynamicComponent;
    List<ChallengeComponent> m_challengeList = new List<ChallengeComponent>();
    /// <summary>
    /// The extra names passed to the base are the component templates this panel builds from,
    /// including the award button that ChallengeAward adds.
    /// </summary>
    public ChallengeMediator()
        : base("panel_ui_challenge", true, true, false
        , "component_challenge"
        , "(Button)component_award"
        , "component_difficulty_award"
        )
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back") as CButton;
		btn_back.SetClickDelegate(OnClickBack);
        tex_titleBg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        // The content container holds every ChallengeComponent and every award built for this
        // screen.
        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)content") as CDynamicComponent;
    }
    //****获取语言
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)title", 1800001);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        //***初始化贷币
        int nGold = SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold;
        SetGold(nGold);

        int nDiamond = SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond;
        SetDiamond(nDiamond);
        UITool.LoadIconTexture(tex_titleBg, "title_ration", eResType.Public);

        // The container and the list are both emptied before rebuilding, so reopening the panel
        // doesn't leave earlier entries alongside the new ones.
        m_dynamicComponent.ClearItem();
        m_challengeList.Clear();
        //******初始化试炼
        ChallengeComponent challenge = new ChallengeComponent(m_dynamicComponent,this);
        //******主角保护模式控件
        challenge.SetSelection(SingletonObject<AvatarDataManager>.GetInst().CurrProtectMode);
        //******设置试炼信息
        challenge.SetChallengeInfo(1001);
        // The insertion order fixes the indices GetComponent uses: 0 is the trial, 1 is the tower
        // and 2 is the difficulty entry.
        m_challengeList.Add(challenge);

        ChallengeComponent tower = new ChallengeComponent(m_dynamicComponent,this);
        // The tower entry's id follows the player's progress; tower level 3 gives challenge 2004.
        tower.SetChallengeInfo(2001 + SingletonObject<AvatarDataManager>.GetInst().CurrTowerLevel);
        m_challengeList.Add(tower);

        ChallengeComponent challengeDif = new ChallengeComponent(m_dynamicComponent, this);
        challengeDif.SetChallengeInfo(3001);
        m_challengeList.Add(challengeDif);

        // Repositioning runs after all three entries are added, so the layout takes in the full
        // set.
        m_dynamicComponent.RepositionNow(true);
        OpenEffect();

    }

    public override void Update()
    {
        for (int i = 0, count = m_challengeList.Count; i < count; i++)
        {
            m_challengeList[i].Update();
        }
    }
    //******关闭
    public override void Close(CButton source = null)
    {
        base.Close(source);
        // Each entry is closed before the list is cleared; after that, Update and GetComponent see
        // an empty list.
        for (int i = 0, count = m_challengeList.Count; i < count; i++)
        {
            m_challengeList[i].Close();
        }
        m_challengeList.Clear();
        if (m_dynamicComponent != null)
        {
            m_dynamicComponent.ClearItem();
        }

        // Turns off the FastBlur effect that OpenEffect creates, so the blur doesn't outlive the
        // panel.
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);

    }
    //******打开特效
    public override void OpenEffect()
    {
        Camera cam = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        // With no orthographic UI camera, no blur is created.
        if (null != cam)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(
                new ImageEffectParamFastBlur(
                cam, 
                1,
                3.0f, 0.25f, false, 0f), 8);
        }

    }

    //******返回主页
    private void OnClickBack(CButton button)
    {
		// Closes this panel first, then opens the home screen.
		Close();
        //******返回主页
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    public override CElementBase GetComponent(string component, string index, string elementName)
    {
        if (m_challengeList.Count <= 0)
        {
            return null;
        }
        // The index arrives as text and is converted; "1" gives the tower entry, and an index at
        // or beyond the count returns null.
        int nIndex = MyConvert_Convert.ToInt32(index);
        if (nIndex < m_challengeList.Count)
        {
            return m_challengeList[nIndex].GetElementBase(elementName);
        }

        return null;
    }
}
