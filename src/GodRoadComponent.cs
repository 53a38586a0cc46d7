/*
 * Wraps one node button of the path map. Holding the button shows the node's tip, and releasing it
 * closes the tip. An EasyDragCamera on the button lets drags that start on a node still move the
 * shared drag root within the given rect. SetActive draws the node's state according to its static
 * Sort.
 */
using UnityEngine;

public class GodRoadComponent
{
    private CButton m_button;
    private CSprite spr_active;
    private float m_effectScale;
    private int m_nID;

    public GodRoadComponent(CPanel panel, CButton button, int id, GameObject drag, Rect rect)
    {
        m_button = button;
        m_button.SetDurationPressDelegate(OnPress);
        m_button.IntervalTime = 10000;
        m_button.PressTime = 0.2f;
        m_nID = id;
        // The highlight sprite name is the node ID plus "_a". For example, ID 1005 looks up
        // (Sprite)1005_a.
        spr_active = panel.GetElementBase("(Sprite)" + id.ToString() + "_a", true) as CSprite;
        EasyDragCamera e = m_button.ElementObj.AddComponent<EasyDragCamera>();
        e.dragTrans = drag.transform;
        e.rect = rect;
    }

    public int GetID()
    {
        return m_nID;
    }

    private void OnPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            SingletonObject<GodRoadTipMediator>.GetInst().SetRoadInfo(m_nID);
        }
        else
        {
            SingletonObject<GodRoadTipMediator>.GetInst().Close();
        }
    }

    /// <summary>
    /// Sort 1 nodes swap between two floor sprites, Sort 2 and 3 nodes are grayed when inactive,
    /// and other sorts change nothing. Every call with a known ID clears the particle on the "_a"
    /// sprite.
    /// </summary>
    public void SetActive(bool active)
    {
        GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(m_nID);
        if (content == null)
        {
            return;
        }
        if (content.Sort == 1)
        {
            if (active)
            {
                spr_active.spriteName = "btn_craftsman_floor1";
            }
            else
            {
                spr_active.spriteName = "btn_craftsman_floor2";
            }
        }
        else if (content.Sort == 2 || content.Sort == 3)
        {
            m_button.SetGrayscale(!active);
        }
        spr_active.ReleaceParticle(eObjectDestroyType.Memory);

    }
}
