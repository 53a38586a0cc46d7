/*
 * Shows one collectible as a card: a 3D monster preview drawn into a texture, its name, boss mark,
 * quality frame, attribute and a progress bar toward the next quality. SetInfo stores the collect
 * id that the view and upgrade buttons then use, so it must run before those clicks do anything
 * useful. A successful upgrade redraws the card without reloading the model, plays a particle on
 * the frame and asks CollectMediator to refresh red points and totals. Release frees the preview
 * model when the card goes away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectComponent
{
    private CButton btn_click;
    private CSprite spr_quality;
    private CUITexture tex_icon;
    private CLabel lab_name;
    private CLabel lab_attr;
    private CProgressBar bar_process;
    private CLabel lab_process;
    private CButton btn_add;
    private CUITexture tex_quality;
    private CSprite spr_isBoss;
    private CSprite spr_background;
    private CSprite spr_forground;

    //********怪物的加载类
    private NpcLoading npcLoading;

    //******相机位置
    private Vector3 cameraPos;

    //*****收集物ID
    private int m_nCollectID;
    //***构造
    public CollectComponent(CDynamicComponent parent)
    {
        CPanel panel = parent.AddItem("component_collect");
        btn_click = panel.GetElementBase("(Button)click") as CButton;
        btn_click.SetClickDelegate(OnClickView);
        spr_quality = panel.GetElementBase("(Sprite)qualitybg") as CSprite;
        tex_icon = panel.GetElementBase("(Texture)icon") as CUITexture;
        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        lab_attr = panel.GetElementBase("(Label)attr") as CLabel;
        bar_process = panel.GetElementBase("(ProgressBar)process") as CProgressBar;
        lab_process = panel.GetElementBase("(Label)process") as CLabel;
        btn_add = panel.GetElementBase("(Button)add") as CButton;
        btn_add.SetClickDelegate(OnClickAdd);
        tex_quality = panel.GetElementBase("(Texture)quality") as CUITexture;
        spr_isBoss = panel.GetElementBase("(Sprite)boss") as CSprite;
        spr_background = panel.GetElementBase("(Sprite)Background") as CSprite;
        spr_forground = panel.GetElementBase("(Sprite)forground") as CSprite;
    }

    //*****点击查看详细信息
    private void OnClickView(CButton button)
    {
        //*******关闭粒子
        SingletonObject<CollectMediator>.GetInst().CloseEffect();

        CollectContent collectContent = HolderManager.m_CollectHolder.GetStaticInfo(m_nCollectID);
        if (collectContent != null)
        {
            SingletonObject<CollectInfoMediator>.GetInst().SetInfo(collectContent.Race, m_nCollectID);
        }
    }

    //*****点击提升
    private void OnClickAdd(CButton button)
    {
        // Return codes other than -2, -3 and 0 show no message and change nothing.
        int nRes = SingletonObject<CollectManager>.GetInst().QualityUp(m_nCollectID);
        if (nRes == -2)     //数量不足
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(5200001), Color.red);
        }
        else if (nRes == -3)    //满级
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(5200002), Color.green);
        }
        else if (nRes == 0)     //提升品质成功.
        {
            // Passes resetModel false, so only the text, bar and frame are refreshed while the
            // loaded model stays.
            SetInfo(m_nCollectID, false);
            CollectContent collectContent = HolderManager.m_CollectHolder.GetStaticInfo(m_nCollectID);
            //******检测红点
            if (collectContent != null)
            {
                SingletonObject<CollectMediator>.GetInst().CheckRedPoint(collectContent.Race);
            }
            // Any particle left from an earlier upgrade is released before a new one is created on
            // the frame.
            spr_quality.ReleaceParticle(eObjectDestroyType.Memory);
            // The frame sprite is passed as the callback argument and read back as args[0] in
            // onCallBack.
            spr_quality.CreateParticle(10004201u, onCallBack, spr_quality);
            //******刷新收集标签
            SingletonObject<CollectMediator>.GetInst().CheckTotal();
        }
    }

    private void onCallBack(params object[] args)
    {
        // Does nothing unless both the sprite and the spawned effect object exist.
        CSprite _spr_quality = args[0] as CSprite;
        if (_spr_quality != null && _spr_quality.EffectObj != null)
        {
            if (null != _spr_quality.EffectObj.EffectObj)
            {

                //*****设置渲染队列以及旋转角度
                UIParticleRenderQuquq compLineRender = _spr_quality.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
                if (compLineRender == null)
                {
                    compLineRender = _spr_quality.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
                }
                // The particle's render depth is one above the frame sprite's depth, and its
                // transform is reset to a fixed offset and scale.
                compLineRender.Depth = _spr_quality.Depth + 1;
                compLineRender.enabled = true;

                _spr_quality.EffectObj.EffectObj.transform.localPosition = new Vector3(0, -18.98f, 0);
                _spr_quality.EffectObj.EffectObj.transform.localRotation = Quaternion.identity;
                _spr_quality.EffectObj.EffectObj.transform.localScale = new Vector3(1.24f, 1.27f, 1);


            }
        }
    }

    //***设置信息
    public void SetInfo(int collectID, bool resetModel = true)
    {
        // The id is stored before any lookup, so the buttons act on it even if the tables don't
        // have it.
        m_nCollectID = collectID;

        CollectContent collectContent = HolderManager.m_CollectHolder.GetStaticInfo(collectID);
        if (collectContent != null)
        {
            MonsterContent monsterContent = HolderManager.m_MonsterHolder.GetStaticInfo(collectContent.MonsterID);

            if (monsterContent != null)
            {
                lab_name.Text = Common.GetText(monsterContent.NpcName);

                cameraPos = collectContent.CameraPos;

                if (resetModel)
                {
                    //******读取资源
                    if (npcLoading == null)
                    {
                        npcLoading = new NpcLoading(false,true);
                    }
                    else
                    {
                        // The previous model is released before Init and a new creation, so the
                        // old one is not left loaded.
                        npcLoading.Release(eObjectDestroyType.Memory);
                    }

                   npcLoading.Init();
                   // The completion callback is set before CreatNpc, so NpcLoadComplete can place
                   // the model once it is ready.
                   npcLoading.loadComplete = NpcLoadComplete;
                   // The preview camera's aspect matches the target texture; a 256x512 texture
                   // gives 0.5.
                   npcLoading.SetAspect((float)tex_icon.MyTexture.width / tex_icon.MyTexture.height);
                   npcLoading.SetUITexture = tex_icon;
                   npcLoading.GetCamera.transform.localPosition = Vector3.zero;
                   npcLoading.CreatNpc((uint)collectContent.MonsterID,2);
                }


                // Uses the first entry with a matching Race, in dictionary enumeration order; if
                // none matches, the race texture is left as it was.
                Dictionary<int, CollectLockContent> collectLockDict = HolderManager.m_CollectLockHolder.GetDict();

                foreach (var value in collectLockDict)
                {
                    if (value.Value.Race == collectContent.Race)
                    {
                        UITool.LoadIconTexture(tex_quality, value.Value.Racebg, eResType.Public);
                        break;
                    }
                }

                spr_isBoss.SetActive(monsterContent.IsBoss);
                int nNum = SingletonObject<ItemManager>.GetInst().GetItemNum(collectContent.ItemID);

                //*****设置品质和进度
                int nCurQuaity = 0;
                // Without saved collect data the quality stays 0, meaning not collected.
                CollectData collectData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetCollectData(collectID);
                if (collectData != null)
                {
                    nCurQuaity = collectData.Quality;
                }

                // Quality 7 is treated as the top: the bar is full, the label reads Max and the
                // upgrade button is grayed.
                if (nCurQuaity == 7)
                {
                    lab_process.Text = "Max";
                    bar_process.SetValue(1.0f);
                    btn_add.SetGrayscale(true);
                }
                else
                {
                    // The progress shows owned pieces against the count needed for the next
                    // quality; 3 owned and 10 needed shows "3 / 10" and fills 0.3 of the bar.
                    int nQuaity = SingletonObject<CollectManager>.GetInst().GetNextQuality(nCurQuaity);

                    int nNeed = SingletonObject<CollectManager>.GetInst().GetNeedNum((eItemQuality)nQuaity, collectContent.IsBoss);


                    lab_process.Text = nNum.ToString() + " / " + nNeed;
                    bar_process.SetValue((float)nNum / nNeed);
                    btn_add.SetGrayscale(false);
                }

                //********设置属性
                List<string> str_techList = null;
                //********设置属性
                switch ((eItemQuality)nCurQuaity)
                {
				case eItemQuality.Null:
					break;
                case eItemQuality.Normal:
                    str_techList = Common.GetTechStr(collectContent.WhiteAttr);
                    break;
                case eItemQuality.Green:
                    str_techList = Common.GetTechStr(collectContent.GreenAttr);
                    break;
                case eItemQuality.Blue:
                    str_techList = Common.GetTechStr(collectContent.BlueAttr);
                    break;
                case eItemQuality.Purple:
                    str_techList = Common.GetTechStr(collectContent.PurpleAttr);
                    break;
                case eItemQuality.Gold:
                    str_techList = Common.GetTechStr(collectContent.GoldAttr);
                    break;
                case eItemQuality.DarkGold:
                    str_techList = Common.GetTechStr(collectContent.OrangeAttr);
                    break;
                case eItemQuality.Red:
                    str_techList = Common.GetTechStr(collectContent.RedAttr);
                    break;

                }

                if (str_techList != null && str_techList.Count > 0)
                {
                    lab_attr.Text = str_techList[0];
                }
                else
                {
                    lab_attr.Text = string.Empty;
                }

                // A collectible not yet collected, at quality 0 or below, has its icon, race
                // texture, frame and boss mark grayed.
                if (nCurQuaity <= 0)
                {
                    tex_icon.SetGrayscale(true);
                    tex_quality.SetGrayscale(true);
                    spr_quality.SetGrayscale(true);
                    spr_isBoss.SetGrayscale(true);
                }
                else
                {
                    tex_icon.SetGrayscale(false);
                    tex_quality.SetGrayscale(false);
                    spr_quality.SetGrayscale(false);
                    spr_isBoss.SetGrayscale(false);
                }

                // Quality is clamped up to 1 before indexing, so 0 and 1 both use frame 0 and
                // quality 3 uses frame 2.
                spr_quality.spriteName = DEFINE.ITEM_FRAME_NAME[(nCurQuaity < 1 ? 1 : nCurQuaity) - 1];
            }//****end of if( monsterContent != null )
        } //****end of if ( collectContent != null )
    }

    void NpcLoadComplete()
    {
        // Places the model at the table's camera position and turns it 180 degrees about Y.
        npcLoading.avatarObj.transform.localPosition = cameraPos;
        npcLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
    }

    //********单个收集物释放控件
    public void Release()
    {
        // Frees the loaded model but keeps the loader, so a later SetInfo can reuse it.
        if (npcLoading != null)
        {
            npcLoading.Release(eObjectDestroyType.Memory);
        }
    }
}	//end of class CollectComponent
