/*
 * Places panels on screen so they follow points in the 3D world, using a scene camera given
 * through SetCamera. UpdatePosition does nothing until that camera is set and the mediator and
 * target panel are active.
 */
using UnityEngine;

public class BillboardMediator : BaseMediator
{
    protected CDynamicComponent m_pDymComponent;
    protected Camera m_sceneCamera;
    string m_dynamicComponent;

    public BillboardMediator(string name, string dynamicComponent, params string[] components) : base(name, components)
    {
        m_dynamicComponent = dynamicComponent;
    }


    protected override void AddEvent()
    {
        // The dynamic component is found by the name given to the constructor. RemoveItem and
        // ClearItem act on it, and do nothing if it was not found.
        m_pDymComponent = panel.GetElementBase(m_dynamicComponent, true) as CDynamicComponent;
    }

    public void SetCamera(Camera camera)
    {
        m_sceneCamera = camera;
    }

    public Camera GetCamera()
    {
        if (m_sceneCamera != null)
        {
            return m_sceneCamera;
        }
        MyLog.LogError("the scene camera is null ,");
        return null;
    }

    public void UpdatePosition(CPanel panel, Vector3 worldPos)
    {
        if (null == m_sceneCamera)
        {
            return;
        }

        if (!IsOpen)
        {
            return;
        }

        if (panel == null)
        {
            return;
        }
        if (null == panel.ElementObj)
        {
            return;
        }
        if (!panel.IsActive())
        {
            return;
        }
        //坐标转换为屏幕像素坐标
        Vector3 tempPos = new Vector3(worldPos.x, worldPos.y, worldPos.z);
        Vector3 tempScreenPos = m_sceneCamera.WorldToScreenPoint(tempPos);

        // Screen y is flipped so that 0 is the top edge, then both axes are turned into fractions
        // of the screen.
        Vector3 setWorldPos = new Vector3(tempScreenPos.x, Screen.height - tempScreenPos.y, tempScreenPos.z);

        float screenPosX = setWorldPos.x / Screen.width;
        float screenPosY = setWorldPos.y / Screen.height;


        // Maps those fractions onto a 1024 by 768 layout. For example, a point at (640, 180) on a
        // 1280 by 720 screen becomes (0.5, 0.75), so (512, 576).
        panel.Position = new Vector2(screenPosX * 1024f, screenPosY * 768f);
    }

    public void SetPanelScale(CPanel panel, Vector3 scale)
    {
        if (panel != null)
        {
            panel.LocalScale = scale;
        }
    }

    public void RemoveItem(CPanel panel)
    {
        if (null != m_pDymComponent)
        {
            m_pDymComponent.RemoveItem(panel);
        }
    }

    public void ClearItem()
    {
        if (null != m_pDymComponent)
        {
            m_pDymComponent.ClearItem();
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
    }
}
