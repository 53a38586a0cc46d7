/*
 * Shows a hero reward as a live model preview in a sign-in cell and unlocks that hero when the
 * preview is clicked in the CanSign state. Init builds the preview through CreateAvatar, which
 * also fills the name and description labels. AvatarLoadComplete then places and scales the loaded
 * model and attaches a mouse spin. A click in CanSign unlocks the hero if it is still locked,
 * shows a text tip with its name, marks today as signed and refreshes the sprites. Close releases
 * the preview.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroSignComponent : BaseSign
{
    private CUITexture tex_icon;
    private CLabel lab_name;
    private CLabel lab_describe;
    private AvatarLoading avatarLoad;
    public HeroSignComponent(CPanel panel, eSignInState state, byte byDay, List<int> itemList)
        : base(panel, state, byDay, itemList)
    {
        tex_icon = panel.GetElementBase("(Texture)icon", true) as CUITexture;
        tex_icon.SetClickDelegate(OnClickSign);
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        lab_describe = panel.GetElementBase("(Label)describe", true) as CLabel;
        Init();
    }

    protected override void Init()
    {
        base.Init();
        CreateAvatar(m_itemList[0]);
        UpdateState();
    }

    private void OnClickSign(CUITexture texture)
    {
        switch (m_state)
        {
            case eSignInState.NotSign:
                {

                }
                break;
            case eSignInState.CanSign:
                {
                    // Two entries are required although only index 0, the hero ID, is read here.
                    // With a shorter list the cell stays in CanSign and nothing is granted.
                    if (m_itemList.Count >= 2)
                    {
                        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.IsHeroLocked(m_itemList[0]))
                        {
                            // The unlock record is built from the hero-unlock section of the saved
                            // game data string. It is then given level 1 and the new-player flag
                            // before being added.
                            UnLockheroData data = new UnLockheroData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
                            data.HeroLevel = 1;
                            data.PlayerID = m_itemList[0];
                            data.IsNewPlayer = 1;
                            SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(data, true);
                        }

                        PlayerContent info = HolderManager.m_PlayerHolder.GetStaticInfo(m_itemList[0]);
                        if (info != null)
                        {
                            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(9000060, Common.GetText(info.NpcName)), Color.green);
                        }

                        SingletonObject<AvatarDataManager>.GetInst().ForverData.HasSignIn = 1;
                        m_state = eSignInState.Signed;
                    }
                }
                break;
            case eSignInState.Signed:
                {
                }
                break;
        }
        UpdateState();
    }

    public void CreateAvatar(int uiPlayerID)
    {
        // Releases any previous preview first, so that calling this again for another ID does not
        // keep the old model loaded.
        if (avatarLoad != null)
        {
            avatarLoad.Release(eObjectDestroyType.Memory);
        }
        avatarLoad = new AvatarLoading(true);
        avatarLoad.Init();
        // The completion callback is assigned before CreatPartner starts loading the model for the
        // given ID.
        avatarLoad.loadComplete = AvatarLoadComplete;
        avatarLoad.CameraTrans.localPosition = Vector3.zero;
        avatarLoad.CreatPartner(uiPlayerID, 0);
        avatarLoad.SetUITexture = tex_icon;
        avatarLoad.Depth = 25;

        PlayerContent info = HolderManager.m_PlayerHolder.GetStaticInfo(uiPlayerID);
        if (info != null)
        {
            lab_name.Text = Common.GetText(info.NpcName);
            lab_describe.Text = Common.GetText(info.HeroPosition);
        }
    }

    private void AvatarLoadComplete()
    {
        // Returns early if Close has already cleared the loader or if no model object was
        // produced.
        if (avatarLoad == null || avatarLoad.avatarObj == null)
            return;
        MuoseSpin spin = avatarLoad.avatarObj.GetComponent<MuoseSpin>();
        if (spin == null)
        {
            spin = avatarLoad.avatarObj.AddComponent<MuoseSpin>();
            spin.speed = 10f;
            spin.mCamera = avatarLoad.GetCamera;
        }
        else
        {
            spin.enabled = true;
        }
        avatarLoad.avatarObj.transform.localScale = 2 * Vector3.one;
        avatarLoad.avatarObj.transform.localPosition = new Vector3(0.93f, -3.53f, 9f);
        avatarLoad.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));

        CharacterController cc = avatarLoad.avatarObj.GetComponent<CharacterController>();
        if (cc != null)
            cc.enabled = true;
        if (spin != null)
        {
            spin.enabled = true;
        }
    }

    /// <summary>
    /// Clearing the loader after releasing it makes a second Close do nothing, and it makes a late
    /// AvatarLoadComplete return early.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (avatarLoad != null)
        {
            avatarLoad.Release(eObjectDestroyType.Memory);
            avatarLoad = null;
        }
    }
}
