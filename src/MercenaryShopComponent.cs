/*
 * Drives one slot of the mercenary shop. The constructor adds the panel item and binds the
 * portrait, buy and detail buttons. SetMercenaryInfo fills in the name, the quality colour and the
 * price, and starts a 3D NPC preview rendered into the icon texture; a null argument clears the
 * slot. Loading the preview is split in two steps. CreateNpc starts an NpcLoading, and
 * NpcLoadComplete runs later to add mouse spin, scale the model and place it by slot index. Buying
 * checks gold and a limit of 10 owned mercenaries before calling EmployMercenary, and empties the
 * slot on success. Quality mirrors the shown mercenary, and is 0 when the slot is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MercenaryShopComponent
{
    private CLabel lab_itemName;
    private CLabel lab_price;
    private CUITexture tex_itemIcon;
    private CButton btn_buy;
    private CButton btn_mercenary;
    private MercenaryData m_mercenaryData;
    private CPanel m_panel;
    private BaseMediator m_parentMediator;
    
    private NpcLoading m_avatarLoading;
    private int m_nIndex;
    public byte Quality;

    public MercenaryShopComponent(MercenaryShopMediator parentMediator, CDynamicComponent parrent, int index)
    {
        m_nIndex = index;
        m_parentMediator = parentMediator;
        m_panel = parrent.AddItem("component_mercenary");
        
        lab_itemName = m_panel.GetElementBase("(Label)name") as CLabel;
        lab_price = m_panel.GetElementBase("(Label)price") as CLabel;
        tex_itemIcon = m_panel.GetElementBase("(Texture)icon") as CUITexture;
        tex_itemIcon.SetClickDelegate(OnClickTexture);
        btn_buy = m_panel.GetElementBase("(Button)buy") as CButton;
        btn_buy.SetClickDelegate(OnClickBuy, 0, false);
        btn_mercenary = m_panel.GetElementBase("(Button)mercenary") as CButton;
        btn_mercenary.SetClickDelegate(OnClickMercenary, 0, false, false);
    }

    /// <summary>
    /// When the employ price is above the given gold, the price is wrapped in red colour markup.
    /// For example, price 500 with 300 gold gives "[ff2222]500[-]". An empty slot is left
    /// untouched.
    /// </summary>
    public void CheckPrice(int currGold)
    {
        if (m_mercenaryData == null)
        {
            return;
        }

        int price = SingletonObject<MercenaryManager>.GetInst().GetEmployPrice(m_mercenaryData);

        if (price > currGold)
        {
            lab_price.Text = "[ff2222]" + price.ToString() + "[-]";
        }
        else
        {

            lab_price.Text = price.ToString();
        }
    }
     
    public void SetMercenaryInfo(MercenaryData data)
    {
        m_mercenaryData = data;

        // An empty slot hides the detail button, frees the preview and resets Quality to 0, but
        // the name and price labels keep their old text.
        if (data == null)
        {
            btn_mercenary.SetActive(false);
            Release();
            Quality = 0;
        }
        else
        {
            btn_mercenary.SetActive(true);

            MercenaryContent mercenaryContent = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);

            // If the static lookup fails, the detail button stays active while the labels, the
            // preview and Quality stay unchanged.
            if (mercenaryContent != null)
            {
                lab_itemName.Text = Common.GetText(mercenaryContent.Name);
                lab_itemName.SetColor(Common.GetQualityColor(mercenaryContent.Quality));

                int price = SingletonObject<MercenaryManager>.GetInst().GetEmployPrice(m_mercenaryData);
                lab_price.Text = price.ToString();
                // Writes the plain price first, then CheckPrice rewrites it in red if the player's
                // current gold cannot cover it.
                CheckPrice(SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);
                btn_buy.Text = Common.GetText(3800004);

                CreateNpc();

                Quality = mercenaryContent.Quality;
            }
        }
    }

    private void CreateNpc()
    {
        // Frees the previous loader so that switching mercenaries does not leave the old model
        // alive.
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
            m_avatarLoading = null;
        }

        m_avatarLoading = new NpcLoading(true);
        {
            m_avatarLoading.Init();
            // The callback is set after Init and before CreatNpc, so the later load completion
            // reaches NpcLoadComplete.
            m_avatarLoading.loadComplete = NpcLoadComplete;
            m_avatarLoading.CameraTrans.localPosition = Vector3.zero;
            m_avatarLoading.CreatNpc(((uint)(m_mercenaryData.MercenaryID)), 1);
            m_avatarLoading.SetUITexture = tex_itemIcon;
            m_avatarLoading.Depth = 18;
        }
        
    }

    private void NpcLoadComplete()
    {
        // By the time loading finishes, the slot may have been cleared or the model may be
        // missing, so any missing piece ends the setup.
        if (m_avatarLoading == null || m_avatarLoading.avatarObj == null || m_mercenaryData == null)
        {
            return;
        }

        MercenaryContent mercenaryContent = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryData.MercenaryID);
        if (mercenaryContent == null)
        {
            return;
        }

        // Reuses an existing MuoseSpin and re-enables it; otherwise it adds a new one. Either way,
        // its speed and camera are set next.
        MuoseSpin spin = m_avatarLoading.avatarObj.GetComponent<MuoseSpin>();
        if (null == spin)
        {
            spin = m_avatarLoading.avatarObj.AddComponent<MuoseSpin>();
        }
        else
        {
            spin.enabled = true;
        }

        spin.speed = 10f;
        spin.mCamera = m_avatarLoading.GetCamera;

        // Scales the model uniformly by the table's Size value; 2 doubles it on every axis.
        m_avatarLoading.avatarObj.transform.localScale = Vector3.one * mercenaryContent.Size;
        
        // 根据页面位置调整
        if (m_nIndex == 0)
        {
            // Slots 0, 1 and 2 differ only in x (-2.97, 0 and 3.23), with the same y, depth and
            // 180-degree yaw. Any other index keeps the loader's default placement.
            m_avatarLoading.avatarObj.transform.localPosition = new Vector3(-2.97f, -1.34f, 9.0f);			
            m_avatarLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0));
        }
        else if (m_nIndex == 1)
        {
            m_avatarLoading.avatarObj.transform.localPosition = new Vector3(0, -1.34f, 9.0f);		
            m_avatarLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0));
        }
        else if (m_nIndex == 2)
        {          
            m_avatarLoading.avatarObj.transform.localPosition = new Vector3(3.23f, -1.34f, 9.0f);	
            m_avatarLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0));
        }
    }

    private void OnClickTexture(CUITexture texture = null)
    {
        if (m_mercenaryData == null)
        {
            return;
        }
    }

    private void OnClickBuy(CButton button = null)
    {
        if (m_mercenaryData == null)
        {
            return;
        }

        // The price is read again at click time, so it matches the current data rather than the
        // label.
        int price = SingletonObject<MercenaryManager>.GetInst().GetEmployPrice(m_mercenaryData);

        // 货币不足
        if (false == SingletonObject<AvatarDataManager>.GetInst().CheckGold(-price, m_parentMediator)) return;

        List<MercenaryData> datas = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MyMercenaryData;
        // Buying stops with a red tip once the player owns 10 or more mercenaries.
        if (datas.Count >= 10)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3800002), Color.red);
            return;
        }

        // On a successful hire the slot is emptied and its preview freed, then a green tip is
        // shown.
        if (SingletonObject<MercenaryManager>.GetInst().EmployMercenary(m_mercenaryData))
        {
            SetMercenaryInfo(null);
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3800003), Color.green);
        }
    }

    private void OnClickMercenary(CButton button = null)
    {
        // Closes the shop first. The callback passed to Open fills in this slot's mercenary only
        // after MercenaryMediator has opened, with FromShop already set.
        SingletonObject<MercenaryShopMediator>.GetInst().Close();
        SingletonObject<MercenaryMediator>.GetInst().FromShop = true;
        SingletonObject<MercenaryMediator>.GetInst().Open(delegate()
        {
            SingletonObject<MercenaryMediator>.GetInst().InitMercenaryInfo(m_mercenaryData, false);
        });
    }

    /// <summary>
    /// Frees the preview model. It is called by SetMercenaryInfo(null) and, for every slot, by the
    /// shop mediator's Close.
    /// </summary>
    public void Release()
    {
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
        }
    }
}
