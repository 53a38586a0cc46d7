/*
 * Wraps the Transform of a CPanel's element object so that subclasses can read and move it.
 * InitComponent must run first. Until then the position and angle accessors return zero or ignore
 * writes, and UiPanel returns null.
 */
using UnityEngine;

public class CBaseComponent
{
    protected CPanel mPanel;

    private Transform mTransform;
    private UIPanel mUIPanel;

    public CBaseComponent()
    {

    }

    public CPanel Panel
    {
        get
        {
            return mPanel;
        }
    }

    public Transform ComTransform
    {
        get
        {
            return mTransform;
        }
    }

    public GameObject ComGameObject
    {
        get
        {
            // Unlike the other accessors, this one has no null guard. Reading it before
            // InitComponent dereferences a null mPanel and throws.
            return mPanel.ElementObj;
        }
    }

    public Vector3 LocalPosition
    {
        get
        {
            if (mTransform != null)
            {
                return mTransform.localPosition;
            }
            return Vector3.zero;
        }
        set
        {
            if (mTransform != null)
            {
                mTransform.localPosition = value;
            }
        }
    }

    public Vector3 EulerAngles
    {
        get
        {
            if (mTransform != null)
            {
                return mTransform.eulerAngles;
            }
            return Vector3.zero;
        }
        set
        {
            if (mTransform != null)
            {
                mTransform.eulerAngles = value;
            }
        }
    }

    public UIPanel UiPanel
    {
        get
        {
            // The UIPanel lookup is lazy and its result is cached. If the lookup finds no
            // component, it is tried again on the next read.
            if (mTransform != null && mUIPanel == null)
            {
                mUIPanel = mTransform.GetComponent<UIPanel>();
            }
            return mUIPanel;
        }
    }

    public void InitComponent(CPanel panel)
    {
        mPanel = panel;
        mTransform = mPanel.ElementObj.transform;
    }

    /// <summary>
    /// Hook for subclasses. The base version ignores index.
    /// </summary>
    public virtual void InitData(int index)
    {
    }
}
