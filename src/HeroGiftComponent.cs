/*
 * One hero card in the hero gift panel. CreateAvatar releases any earlier avatar, builds an
 * AvatarLoading that renders the partner model into the icon texture, and fills the name, price
 * and description from the player table. When the model finishes loading, AvatarLoadComplete adds
 * or enables MuoseSpin, scales the model by 1.2 and places it by card index. Release frees the
 * avatar.
 */
using UnityEngine;

public class HeroGiftComponent
{
    private CUITexture tex_hero;
    private CLabel lab_price;
    private CLabel lab_name;
    private CLabel lab_describe;

    private AvatarLoading avatarLoad;
    /// <summary>
    /// Card positions 0, 1 and 2 get their own placement; any other index keeps the model's default
    /// position.
    /// </summary>
    private int m_nIndex;
    private int m_uiPlayerID;

    public HeroGiftComponent(CDynamicComponent parent, int index)
    {
        m_nIndex = index;
        CPanel panel = parent.AddItem(BaseMediator.ComponentFirstName + "herogift", true);
        tex_hero = panel.GetElementBase(ElementName.Texture + "icon") as CUITexture;
        lab_price = panel.GetElementBase(ElementName.Label + "price") as CLabel;
        lab_name = panel.GetElementBase(ElementName.Label + "name") as CLabel;
        lab_describe = panel.GetElementBase(ElementName.Label + "describe") as CLabel;
    }

    public void CreateAvatar(int uiPlayerID)
    {
        // An earlier avatar is released so repeated calls do not leave an old model behind.
        if (avatarLoad != null)
        {
            avatarLoad.Release(eObjectDestroyType.Memory);
        }
        m_uiPlayerID = uiPlayerID;
        avatarLoad = new AvatarLoading(true);
        avatarLoad.Init();
        // The callback is assigned before CreatPartner, so it is already in place when the load
        // starts.
        avatarLoad.loadComplete = AvatarLoadComplete;
        avatarLoad.CameraTrans.localPosition = Vector3.zero;
        avatarLoad.CreatPartner(uiPlayerID);
        avatarLoad.SetUITexture = tex_hero;
        avatarLoad.Depth = 85;

        PlayerContent content = HolderManager.m_PlayerHolder.GetStaticInfo(uiPlayerID);
        if (null != content)
        {
            lab_name.Text = Common.GetText(content.NpcName);
            // Shows OrigionPrice formatted into text 9000059.
            lab_price.Text = Common.GetTextS(9000059, content.OrigionPrice);
            lab_describe.Text = Common.GetText(content.HeroPosition);
        }
    }

    private void AvatarLoadComplete()
    {
        // Returns if the avatar was released or its model never loaded.
        if (avatarLoad == null || avatarLoad.avatarObj == null)
        {
            return;
        }
        MuoseSpin spin = avatarLoad.avatarObj.GetComponent<MuoseSpin>();
        if (null == spin)
        {
            // Speed and camera are set only when the component is newly added; an existing one is
            // only re-enabled.
            spin = avatarLoad.avatarObj.AddComponent<MuoseSpin>();
            spin.speed = 10;
            spin.mCamera = avatarLoad.GetCamera;
        }
        else
        {
            spin.enabled = true;
        }
        avatarLoad.avatarObj.transform.localScale = 1.2f * Vector3.one;
        // Card 0 takes its position from the table's ShowPos, cards 1 and 2 use fixed positions,
        // and all three are turned 180 degrees around Y.
        if (m_nIndex == 0)
        {
            PlayerContent content = HolderManager.m_PlayerHolder.GetStaticInfo(m_uiPlayerID);
            if (null != content)
            {
                avatarLoad.avatarObj.transform.localPosition = content.ShowPos;
                avatarLoad.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
        }
        else if (m_nIndex == 1)
        {
            avatarLoad.avatarObj.transform.localPosition = new Vector3(0, -1.57f, 9);
            avatarLoad.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
        else if (m_nIndex == 2)
        {
            avatarLoad.avatarObj.transform.localPosition = new Vector3(3.23f, -1.37f, 9);
            avatarLoad.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
        CharacterController cc = avatarLoad.avatarObj.GetComponent<CharacterController>();
        if (cc != null)
        {
            cc.enabled = true;
        }
        if (spin != null)
        {
            spin.enabled = true;
        }
    }

    public void Release()
    {
        if (avatarLoad != null)
        {
            avatarLoad.Release(eObjectDestroyType.Memory);
            avatarLoad = null;
        }
    }
}
