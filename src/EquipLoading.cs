/*
 * Shows a weapon model (one or two hands) in a UI texture: the hands hang under EquipBind at
 * m_bindPosOffset, each at its own position and rotation offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipLoading : BaseRenderAvatar
{
    public Vector3 m_bindPosOffset;
    public Vector3 m_leftPosOffset;
    public Vector3 m_rightPosOffset;
    public Vector3 m_leftRotationOffset;
    public Vector3 m_rightRotationOffset;

    private GameObject m_equipBind;
    private List<CObject> m_weaponList = new List<CObject>();
    /// <summary>
    /// Counts the weapons still loading; it is set before any load starts and lowered once per
    /// completion, so loadComplete fires when the last one finishes.
    /// </summary>
    private int m_nWaiting;

    public EquipLoading(bool bRenderTexture)
        : base(bRenderTexture, false)
    {
    }

    public GameObject EquipBind
    {
        get { return m_equipBind; }
    }

    /// <summary>
    /// Looks up the model row, hangs EquipBind under the camera and loads up to two hand models,
    /// skipping paths "0"; if both are skipped, nothing completes, so loadComplete is not raised.
    /// </summary>
    public void InitEquip(int modelID)
    {
        EquipModelContent model = HolderManager.m_EquipModelHolder.GetStaticInfo(modelID);
        if (model == null || model.ModelPath == null)
        {
            MyLog.LogError("EquipLoading::InitEquip no model " + modelID);
            return;
        }
        Init();
        m_equipBind = new GameObject("EquipBind");
        m_equipBind.transform.parent = CameraTrans;
        m_equipBind.transform.localPosition = m_bindPosOffset;
        avatarObj = m_equipBind;
        m_nWaiting = 0;
        for (int i = 0; i < model.ModelPath.Count && i < 2; i++)
        {
            if (model.ModelPath[i].Equals("0"))
            {
                continue;
            }
            m_nWaiting++;
            CObject weapon = new CObject(model.ModelPath[i]);
            weapon.ObjectType = eObjectType.Weapon;
            weapon.IsMemoryFactory = true;
            weapon.Layer = DEFINE.NGUI3D_LAYER;
            // The hand index goes along to the callback: 0 places the model at the left offsets, 1
            // at the right.
            weapon.Args = new object[] { i };
            weapon.CallBack = LoadWeaponCompleted;
            m_weaponList.Add(weapon);
        }
        // Loads run from a copy, so a callback that clears m_weaponList, as Release does, cannot
        // break this loop.
        List<CObject> list = new List<CObject>(m_weaponList);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].LoadObject();
        }
    }

    private void LoadWeaponCompleted(GameObject o, params object[] args)
    {
        // After Release the bind is null, so a model that arrives late is left unplaced, but it
        // still counts down.
        if (o != null && m_equipBind != null)
        {
            bool left = (int)args[0] == 0;
            o.transform.parent = m_equipBind.transform;
            o.transform.localPosition = left ? m_leftPosOffset : m_rightPosOffset;
            o.transform.localEulerAngles = left ? m_leftRotationOffset : m_rightRotationOffset;
        }
        m_nWaiting--;
        if (m_nWaiting == 0 && loadComplete != null)
        {
            loadComplete();
        }
    }

    /// <summary>
    /// Destroys every weapon with the given type and drops the bind before the base release, so
    /// callbacks arriving later skip placement.
    /// </summary>
    public override void Release(eObjectDestroyType type = eObjectDestroyType.Memory)
    {
        for (int i = 0; i < m_weaponList.Count; i++)
        {
            m_weaponList[i].DestroyGameObject(type);
        }
        m_weaponList.Clear();
        m_equipBind = null;
        base.Release(type);
    }
}
