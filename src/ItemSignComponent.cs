/*
 * Shows an item reward in a sign-in cell and adds it to the inventory when clicked in the CanSign
 * state. Init fills the award list with one ChallengeAward whose click also routes to OnClickSign,
 * so both the button and the award entry can sign in. The click grants the rune-boosted count,
 * shows the award popup, marks today as signed and refreshes the sprites. The refresh also grays
 * the frame once the cell is Signed.
 */
using System.Collections.Generic;

public class ItemSignComponent : BaseSign
{
    private CButton btn_sign;
    private CSprite spr_frame;
    private CDynamicComponent m_awardComponent;

    public ItemSignComponent(CPanel panel, eSignInState state, byte byDay, List<int> itemList)
        : base(panel, state, byDay, itemList)
    {
        btn_sign = panel.GetElementBase("(Button)component_sign", true) as CButton;
        btn_sign.SetClickDelegate(OnClickSign);
        spr_frame = panel.GetElementBase("(Sprite)backframe", true) as CSprite;
        m_awardComponent = panel.GetElementBase("(DynamicComponent2)awardlist", true) as CDynamicComponent;

        Init();
    }

    protected override void Init()
    {
        base.Init();
        this.m_awardComponent.ClearItem();
        ChallengeAward award = new ChallengeAward(this.m_awardComponent,OnClickSign, null);
        // Index 0 is the item ID and index 1 is the base count, which OnClickSign later scales.
        award.SetItemInfo(m_itemList[0], m_itemList[1]);
        this.m_awardComponent.RepositionNow(true);
        UpdateState();
    }

    /// <summary>
    /// Does not call the base Close; clearing the award list is the only cleanup here.
    /// </summary>
    public override void Close()
    {
        this.m_awardComponent.ClearItem();
    }

    private void OnClickSign(CButton button)
    {
        switch (m_state)
        {
            case eSignInState.NotSign:
                {

                }
                break;
            case eSignInState.CanSign:
                {
                    if (m_itemList.Count >= 2)
                    {
                        // Only IDs whose leading group is 4, e.g. 40000007 / 10000000, are
                        // granted. Any other ID still marks the day signed below.
                        if (m_itemList[0] / 10000000 == 4)
                        {
                            // The count is scaled by the rune bonus over 10000 and truncated: 5
                            // items with a bonus of 2000 give (int)(5 × 1.2) = 6.
                            int Num = (int)(m_itemList[1] * (1 + SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.SignAwardAdd) / 10000f));

                            SingletonObject<ItemManager>.GetInst().AddItem(m_itemList[0], Num);
                            ItemContent info = HolderManager.m_ItemHolder.GetStaticInfo(m_itemList[0]);
                            if (info != null)
                            {
                                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(m_itemList[0],info.Quality,Num);
                            }
                        }

                        SingletonObject<AvatarDataManager>.GetInst().ForverData.HasSignIn = 1;
                        m_state = eSignInState.Signed;
                    }
                }
                break;
            case eSignInState.Signed:
                {
                }
                break;
        }
        UpdateState();
    }

    protected override void UpdateState()
    {
        base.UpdateState();
        switch (m_state)
        {
            case eSignInState.NotSign:
                {
                    spr_frame.SetGrayscale(false);
                }
                break;
            case eSignInState.CanSign:
                {
                    spr_frame.SetGrayscale(false);
                }
                break;
            case eSignInState.Signed:
                {
                    spr_frame.SetGrayscale(true);
                }
                break;
        }
    }
}
