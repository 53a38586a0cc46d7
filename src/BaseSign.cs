/*
 * Holds the state and widgets shared by one day's sign-in cell and toggles its two state sprites.
 * Subclasses look up their own widgets and then call Init, which fills the day label and then runs
 * UpdateState.
 */
using System.Collections.Generic;

public abstract class BaseSign
{
    protected CSprite spr_signed;
    protected CSprite spr_canSign;
    protected CLabel lab_day;

    protected eSignInState m_state;
    protected byte m_byDay;
    /// <summary>
    /// Every subclass's Init reads index 0 without checking the length, so the list must not be
    /// empty. Subclasses treat index 1 as either a quality or a count.
    /// </summary>
    protected List<int> m_itemList;
    protected CPanel m_panel;
    public BaseSign(CPanel panel, eSignInState state, byte byDay, List<int> itemList)
    {
        this.m_state = state;
        this.m_byDay = byDay;
        this.m_itemList = itemList;
        spr_signed = panel.GetElementBase("(Sprite)hadsignin", true) as CSprite;
        lab_day = panel.GetElementBase("(Label)signdaytext", true) as CLabel;
        spr_canSign = panel.GetElementBase("(Sprite)backframe_td", true) as CSprite;
    }

    protected virtual void Init()
    {
        lab_day.Text = Common.GetTextS(5000002, m_byDay);
    }

    /// <summary>
    /// At most one of the two sprites is visible. NotSign hides both, CanSign shows only the
    /// can-sign frame and Signed shows only the signed mark; any other value leaves both as they
    /// were.
    /// </summary>
    protected virtual void UpdateState()
    {
        switch (m_state)
        {
            case eSignInState.NotSign:
                {
                    spr_signed.SetActive(false);
                    spr_canSign.SetActive(false);
                }
                break;
            case eSignInState.CanSign:
                {
                    spr_signed.SetActive(false);
                    spr_canSign.SetActive(true);
                }
                break;
            case eSignInState.Signed:
                {
                    spr_signed.SetActive(true);
                    spr_canSign.SetActive(false);
                }
                break;
        }
    }

    public virtual void Close()
    {
    }

}
