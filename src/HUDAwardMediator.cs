/*
 * Singleton panel that shows floating award entries. AddEvent finds the panel's dynamic award
 * container, makes sure it carries a HUDGameObject animator, and clips the panel to a strip near
 * its top. ShowAward opens the panel and pushes a new HUDAwardComponent into that animator, which
 * moves, fades and finally removes it. Close clears the container's items, and IsEmpty reports
 * when none remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class HUDAwardMediator : BaseMediator
{
    public static HUDAwardMediator GetInst() { return SingletonObject<HUDAwardMediator>.GetInst(); }
    //显示的时间	
    private const float staytime = 0.5f;

	private HUDGameObject m_hudAward;
    //计数
    private int awardCount = 0;
    private int awardCount2 = 0;
    //回调index
    private uint m_callbackindex;

    //仅显示道具
    private int awardIndex = 0;
    //道具和装备
    private int awardIndex2 = 0;


    public CDynamicComponent _cdynamicAwardObj
    {
        get;
        set;
    }

    Dictionary<int, float> m_awardDic = new Dictionary<int, float>();
    List<HUDAwardItem> m_awardItems = new List<HUDAwardItem>();

    public HUDAwardMediator()
        : base(UIPanelName.panel_ui_publicaward, new string[] { UIPanelName.component_publicaward })
    {
    }

    protected override void AddEvent()
    {        
        base.AddEvent();

        _cdynamicAwardObj = panel.GetElementBase("(DynamicComponent)publicaward") as CDynamicComponent;

        if(_cdynamicAwardObj != null)
        {
			m_hudAward = _cdynamicAwardObj.ElementObj.GetComponent<HUDGameObject>();
        }
        // When the container exists but has no animator, one is added. The animator is handed the
        // container so it can remove finished entries from it.
        if(null == m_hudAward)
        {
			m_hudAward = _cdynamicAwardObj.ElementObj.AddComponent<HUDGameObject>();
        }
        m_hudAward.ItemCDynamicComponent = _cdynamicAwardObj;

        UIPanel parentPanel = panel.GetUIPanel;
        if (null != parentPanel)
        {
            GameObject topGameObj = panel.FindChild("top");
            if (_cdynamicAwardObj != null)
            {
                // The visible area is a soft-clipped rectangle 700 wide and 80 high, centred 26
                // units above the local y of the top node.
                float value = topGameObj.transform.localPosition.y + 26;
                parentPanel.clipping = UIDrawCall.Clipping.SoftClip;
                parentPanel.baseClipRegion = new Vector4(0, value, 700f, 80);
            }
        }

    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        _cdynamicAwardObj.ClearItem();
    }

    /// <summary>
    /// 是否清空了
    /// </summary>
    /// <returns></returns>
    public bool IsEmpty()
    {
        // A missing container and a missing item list both report true, the same as zero items.
        if (_cdynamicAwardObj == null)
        {
            //algorithm error
            return true;
        }
        List<CPanel> list = _cdynamicAwardObj.GetList();
        if (list == null)
        {
            //could not find component_publicaward in publicaward
            return true;
        }
        return list.Count == 0;
    }

    public void ShowAward(int itemID, byte quality, long number)
    {
        Open(delegate()
        {
            if (m_hudAward != null)
            {                
                HUDAwardComponent hudAward = new HUDAwardComponent(this, itemID, quality, number);
                // A stay of 0 makes the entry start rising and fading from the moment it is added.
                m_hudAward.Add(hudAward, 0f);
            }    
        });
    }
}
