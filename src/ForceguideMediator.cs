/*
 * Shows a guide panel that blocks touches everywhere except one rectangular window on screen.
 * AddEvent puts four box colliders on the panel's BoxCollider child and finds the tip label.
 * OpenBoxCollider then opens the panel and, in the open callback, sizes those colliders into left,
 * right, top and bottom strips around the window and sets the tip. Each panel refresh also closes
 * the pause panel.
 */
using UnityEngine;

/// <summary>
/// 强制引导
/// </summary>
public class ForceguideMediator : BaseMediator
{
    CLabel lab_tip;
    /// <summary>
    /// Index 0 is the left strip, 1 the right, 2 the top and 3 the bottom; AddEvent fills all four
    /// before OpenBoxCollider can size them.
    /// </summary>
    private BoxCollider[] m_boxColliders = new BoxCollider[4];

    public ForceguideMediator()
        : base(UIPanelName.panel_ui_forceguide)
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        GameObject boxCollider = panel.FindChild("BoxCollider");
        for (int i = 0; i < 4; i++)
        {
            m_boxColliders[i] = boxCollider.AddComponent<BoxCollider>() as BoxCollider;
        }

        lab_tip = panel.GetElementBase("(Label)info") as CLabel;
    }

    /// <summary>
    /// 打开各个方向挡板
    /// </summary>
    /// <param name="screenPos">要挖出的镂空窗口的屏幕坐标位置</param>
    /// <param name="width">镂空窗口像素宽</param>
    /// <param name="height">镂空窗口像素高</param>
    public void OpenBoxCollider(Vector3 screenPos, int width, int height, string tip)
    {
        Open(delegate()
        {
            // Screen pixels are divided by Screen.height/768, and positions are measured from the
            // screen centre. Example: on a 1366x768 screen with a 200x100 window at the centre,
            // offsets are 0, left/right -100/100 and top/bottom 50/-50. The left strip spans x
            // -683 to -100 (size 583, centre -391.5) and the right spans 100 to 683. The top spans
            // y 50 to 384 (size 334, centre 217) and the bottom spans -384 to -50.
            float scaleRate = Screen.height / 768f;
            float scaleWidth = scaleRate;

            float offsetX = (screenPos.x - Screen.width * 0.5f);
            float offsetY = (screenPos.y - Screen.height * 0.5f);

            offsetX /= scaleWidth;
            offsetY /= scaleRate;

            float left = offsetX - width * 0.5f;
            float right = offsetX + width * 0.5f;
            float top = offsetY + height * 0.5f;
            float bottom = offsetY - height * 0.5f;

            float showWidth = Screen.width / scaleWidth;
            float showHeight = Screen.height / scaleRate;

            Vector3 center = new Vector3((left + showWidth * 0.5f) * 0.5f - showWidth * 0.5f, 0.0f, 0.0f);
            Vector3 size = new Vector3(left + showWidth * 0.5f, showHeight, 1f);
            m_boxColliders[0].center = center;
            m_boxColliders[0].size = size;

            center = new Vector3((showWidth * 0.5f + right) * 0.5f, 0.0f, 0.0f);
            size = new Vector3(showWidth * 0.5f - right, showHeight, 1f);
            m_boxColliders[1].center = center;
            m_boxColliders[1].size = size;

            center = new Vector3(0f, showHeight * 0.5f -  (showHeight * 0.5f - top) * 0.5f, 0.0f);
            size = new Vector3(showWidth, showHeight * 0.5f - top, 1f);
            m_boxColliders[2].center = center;
            m_boxColliders[2].size = size;

            center = new Vector3(0f, (showHeight * 0.5f + bottom) * 0.5f - showHeight * 0.5f, 0.0f);
            size = new Vector3(showWidth, showHeight * 0.5f + bottom, 1f);
            m_boxColliders[3].center = center;
            m_boxColliders[3].size = size;
            
            lab_tip.Text = tip;
        });    
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        SingletonObject<PauseGameMediator>.GetInst().Close();
    }

    public void CloseBoxCollider()
    {
        Close();
    }
}
