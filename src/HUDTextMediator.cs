/*
 * Singleton panel for floating text tips. AddEvent finds the HUDText under top/SystemTextTips,
 * gives it the UI font and clips the panel to a full-width strip. The ShowTextTip overloads open
 * the panel, add the text with no stay time and reapply the panel's configured depth. One overload
 * drops tips that arrive too soon after the last one shown.
 */
using UnityEngine;

public class HUDTextMediator : BaseMediator
{
    public static HUDTextMediator GetInst() { return SingletonObject<HUDTextMediator>.GetInst(); }
    //显示的时间	
    private const float staytime = 0f;

    private HUDText m_hudText;    

    public HUDTextMediator()
        : base(UIPanelName.panel_ui_systip)
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        GameObject systemTextTip = panel.FindChild("top/SystemTextTips");
        if (null != systemTextTip)
        {
			m_hudText = systemTextTip.GetComponent<HUDText>();
			m_hudText.trueTypeFont = SingletonObject<UIManager>.GetInst().GetFont();
        }
        else
        {
            MyLog.LogError("Error : can not fine gameobject SystemTextTips");
        }

        UIPanel parentPanel = panel.GetUIPanel;        
        if (null != parentPanel)
        {
            GameObject topGameObj = panel.FindChild("top");
            float value = systemTextTip.transform.localPosition.y + topGameObj.transform.localPosition.y + 26;
            parentPanel.clipping = UIDrawCall.Clipping.SoftClip;
            // The clip rectangle is Screen.width wide and 120 high, centred 26 units above the
            // combined local y of the tip node and its top parent.
            parentPanel.baseClipRegion = new Vector4(0, value, Screen.width, 120);
        }
    }

    protected override void UpdatePanel()
    {
        // Refresh only logs an error; tips appear only through ShowTextTip.
        MyLog.LogError("Error : can function ShowTextTip please");
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
    }
	
	/// <summary>
	/// 显示一个飘字
	/// </summary>
	/// <param name="tiptext">显示的内容</param>
	/// <param name="color">颜色</param>
	public void ShowTextTip(string tiptext, Color color)
	{
		Open (delegate() {	
			if (m_hudText != null)
            {
				m_hudText.Add(tiptext, color, staytime);
			}
            FixedDepth();
		});
	}
    
    float mTime;
    /// <summary>
    /// 固定时间间隔锁显示一个飘字
    /// </summary>
    /// <param name="tiptext">显示的内容</param>
    /// <param name="color">颜色</param>
    /// <param name="intervalTime">间隔时间</param>
    public void ShowTextTip(string tiptext, Color color, float intervalTime)
    {
        Open(delegate() { 
            // mTime holds the Time.time of the last tip shown and starts at 0. Example with an
            // interval of 2: a tip shows at 10.0, a call at 11.5 is dropped and a call at 12.1
            // shows. During the first 2 s of play, every call is dropped.
            if (Time.time - mTime < intervalTime)
            {
                return;
            }
            mTime = Time.time;
            if (m_hudText != null)
            {
                m_hudText.Add(tiptext, color, staytime);
            }

            FixedDepth();
        });
    }

    /// <summary>
    /// 显示一个飘字
    /// </summary>
    /// <param name="tiptext"></param>
    public void ShowTextTip(string tiptext)
    {
        ShowTextTip(tiptext, Color.white);
        FixedDepth();
    }

    private void FixedDepth()
    {
        // Reapplies the depth registered for this panel in UIManager after each tip.
        PanelContent panelInfo = UIManager.GetPanelInfo(panelName);
        if (null != panelInfo)
        {
            Depth = panelInfo.Depth;
        }        
    }
}
