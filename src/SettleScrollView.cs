using UnityEngine;

/// <summary>
/// 动态列表
/// 1：可以无线滑动
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
public class SettleScrollView : UIScrollView
{
    public delegate void MovePanelCallBack();
    public MovePanelCallBack mMovePanelCallBack;

    /// <summary>
    /// 根据相对位置偏移重置Panel坐标（可以把这个当作DragScrollView用）
    /// </summary>
    /// <param name="relative"></param>
    public override void MoveRelative(Vector3 relative)
    {
        base.MoveRelative(relative);
        if (null != mMovePanelCallBack)
        {
            mMovePanelCallBack();//(0)add the callback event 
        }
    }

    /// <summary>
    /// 根据相对位置偏移重置Clip窗口
    /// </summary>
    /// <param name="relative"></param>
    public override void AdjustSpring(Vector3 relative)
    {
        if (null != mMovePanelCallBack)
        {
            mMovePanelCallBack();//(0)add the callback event 
        }
    }

    /// <summary>
    /// 定位到第一个位置
    /// </summary>
    public void CenterOnFirst(Vector3 relative)
    {
        if (null == mTrans)
        {
            return;
        }
        base.MoveRelative(relative - mTrans.localPosition);
    }
}
