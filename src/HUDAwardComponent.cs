/*
 * Builds one award entry, with icon, count text and quality frame, as a new item of the award
 * mediator's dynamic container, and exposes its panel depth and alpha. The constructor looks up
 * the child elements, makes sure the item has its own UIPanel at depth 100, and then fills the
 * visuals through SetItemInfo. After that, HUDGameObject animates the entry through PanelAlpha,
 * ElementObj and SetActive.
 */
using UnityEngine;

public class HUDAwardComponent
{
    private CPanel panel;

    private CUITexture m_cuiTAwardIcon;
    private CLabel m_labItemText;

    private UIPanel _mUiPanel;

    private CUITexture m_tex_qualityBg;           //品质背景;
    private CSprite m_spr_qualityFloor;           //供用品质框/闪光

    private Color[] mBottomColor = new Color[]
    {
        new Color(168f/255f, 145f/255f, 106f/255f, 1f),
        new Color(87f/255f, 87f/255f, 87f/255f, 1f),
        new Color(231f/255f, 135f/255f, 50f/255f),
        new Color(103f/255f, 5f/255f, 156f/255f, 1f), 
        new Color(178f/255f, 32f/255f, 0f/255f, 1f)                                                                                             
    };

    private Color[] mTopColor = new Color[]
    {
	    new Color(229f/255f, 212f/255f, 156f/255f, 1f),
        new Color(255f/255f, 255f/255f, 255f/255f, 1f),
        new Color(255f/255f, 250f/255f, 191f/255f, 1f),
        new Color(226f/255f, 178f/255f, 255f/255f, 1f), 
        new Color(231f/255f, 163f/255f, 155f/255f, 1f)                                                                      
    };

    public HUDAwardComponent(HUDAwardMediator mediator, int itemid, byte quality, long number)
    {
        panel = mediator._cdynamicAwardObj.AddItem(UIPanelName.component_publicaward);
        m_labItemText = panel.GetElementBase("(Label)awardnumber") as CLabel;
        m_cuiTAwardIcon = panel.GetElementBase("(Texture)awardicon") as CUITexture;
        m_tex_qualityBg = panel.GetElementBase("(Texture)qualitybg") as CUITexture;
        m_spr_qualityFloor = panel.GetElementBase("(Sprite)qualityfloor") as CSprite;

        // A UIPanel on the item itself lets each entry fade on its own through PanelAlpha; one is
        // added when the prefab has none.
        _mUiPanel = panel.ElementObj.GetComponent<UIPanel>();
        if (null == _mUiPanel)
        {
            _mUiPanel = panel.ElementObj.AddComponent<UIPanel>();
        }

        _mUiPanel.depth = 100;

        SetItemInfo(itemid, quality,number);
    }

    private void SetItemInfo(int itemid, byte quality, long number)
    {        
        string icon = string.Empty;
        string sNumber = string.Empty;
        // Negative counts show as plain numbers and the others get an x prefix, so -5 shows "-5"
        // and 5 shows "x5".
        if(number < 0)
        {
            sNumber = number.ToString();
        }
        else
        {
            sNumber = "x" + number;
        }

        // The category comes from integer division of the id. Ids 30000000 to 39999999 are looked
        // up as equipment and 40000000 to 49999999 as items; any other id loads no icon and leaves
        // the quality background as it was.
        if (itemid / 10000000 == 3)
        {
            EquipContent tEquip = HolderManager.m_EquipHolder.GetStaticInfo(itemid);
            if (tEquip != null)
            {                
                icon = tEquip.ModelLoader.Icon;
            }
            m_tex_qualityBg.ElementObj.transform.parent.gameObject.SetActive(true);
            // Quality maps to a zero-based table index, with negative results clamped to 0.
            // Quality 0 and 1 both use index 0 and quality 3 uses index 2, and the length check
            // skips any quality above the table size.
            if (m_spr_qualityFloor != null && quality <= DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
            {
                UITool.LoadSprite(m_spr_qualityFloor, "atlas_ui_singlegame", DEFINE.EQUIP_QULITY_ITEM_FROOL[quality - 1 < 0 ? 0 : quality - 1]);
            }
            if (m_tex_qualityBg != null && quality <= DEFINE.EQUIP_QULITY_ITEM_ICON.Length)
            {
                UITool.LoadIconTexture(m_tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[quality - 1 < 0 ? 0 : quality - 1], eResType.Public);
            }
        }
        else if(itemid / 10000000 == 4)
        {
            ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemid);
            if (content != null)
            {
                icon = content.m_icon;
            }
            m_tex_qualityBg.ElementObj.transform.parent.gameObject.SetActive(false);
        }
        if (!string.IsNullOrEmpty(icon))
        {
            UITool.LoadIconTexture(m_cuiTAwardIcon, icon, eResType.ItemOrEquip);
        }
        m_labItemText.Text = sNumber;
    }

    public void SetActive(bool bactive)
    {
        gameObject.SetActive(bactive);
    }

    public CPanel GetPanel()
    {
        return panel;
    }

    /// <summary>
    /// Returns the same object as gameObject; HUDGameObject sets its scale and position through it.
    /// </summary>
    public GameObject ElementObj
    {
        get
        {
            return panel.ElementObj.gameObject;
        }
    }

    public GameObject gameObject
    {
        get
        {
            return panel.ElementObj.gameObject;
        }
    }

    public int Depth
    {
        get { return _mUiPanel.depth; }
        set { _mUiPanel.depth = value; }
    }

    /// <summary>
    /// HUDGameObject writes this every frame from its alpha curve.
    /// </summary>
    public float PanelAlpha
    {
        get { return _mUiPanel.alpha; }
        set { _mUiPanel.alpha = value; }
    }   
}
