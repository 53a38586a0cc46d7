/*
 * Switches a guangmu effect object between an intact look with a solid box collider and a
 * hidden-collider look that shows a separate broken effect. Awake finds both effect children,
 * hides the broken one and flattens the collider along local Z; Active then flips the effects and
 * the collider together.
 */
using UnityEngine;

/// <summary>
/// 广目动态激活范围
/// </summary>
public class CGuangmuBehaviour : MonoBehaviour
{
    /// <summary>
    /// 广目容器
    /// </summary>
    private Transform m_guangmu = null;

    /// <summary>
    /// 碎后的广目 默认为隐藏
    /// </summary>
    private Transform m_guangmu_po = null;

    /// <summary>
    /// 广目中的专属盒子碰撞器
    /// </summary>
    private BoxCollider m_boxCollider = null;

    private void Awake()
    {
        // Either child may be missing; Active skips any that are null.
        m_guangmu = this.transform.Find("effect_pinzhang");
        m_guangmu_po = this.transform.Find("effect_pingzhangposui");
        if (m_guangmu_po != null)
        {
            m_guangmu_po.gameObject.SetActive(false);
        }
        // The BoxCollider must be on this object; its Z center and Z size are set to 0, leaving a
        // flat box.
        m_boxCollider = GetComponent<BoxCollider>();
        m_boxCollider.center = new Vector3(m_boxCollider.center.x, m_boxCollider.center.y, 0);
        m_boxCollider.size = new Vector3(m_boxCollider.size.x, m_boxCollider.size.y, 0);
    }

    public BoxCollider MyBoxCollider
    {
        get { return m_boxCollider; }
    }

    /// <summary>
    /// 动态设置广目状态
    /// </summary>
    public void Active(bool bActive)
    {
        if (m_guangmu != null)
        {
            // true shows the intact effect, hides the broken one and enables the collider; false
            // does the reverse.
            m_guangmu.gameObject.SetActive(bActive);
        }
        if (m_guangmu_po != null)
        {
            m_guangmu_po.gameObject.SetActive(!bActive);
        }
        if (m_boxCollider != null)
        {
            m_boxCollider.enabled = bActive;
        }
    }
}
