/*
 * Runs the path map. AddEvent wires 49 node buttons inside a draggable area and indexes every link
 * sprite named in the static node table. Clicking an inactive node asks to learn it for an item
 * cost. Clicking an active one asks to forget it for a computed cost. Each success calls
 * CheckStatus, which redraws node states from the avatar's path data, lights links between active
 * nodes and scrolls the held count of the cost item. Opening adds a fast blur, and Close removes
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GodRoadMediator : ResourceMediator
{
    private CButton btn_close;
    private CLabel lab_num;
    private GameObject m_drag;
    private CUITexture tex_material;
    private CLabel lab_material;
    private List<GodRoadComponent> m_roadList = new List<GodRoadComponent>();
    /// <summary>
    /// Keyed by link sprite name and filled once in AddEvent. Because Add rejects a duplicate key,
    /// each name may appear only once in the whole table.
    /// </summary>
    private Dictionary<string, CGodRoadSuolian> m_suolianDict = new Dictionary<string, CGodRoadSuolian>();
    private UIScrollNumber materialUiScroll;
    public GodRoadMediator()
        : base("panel_ui_godroad", false, true, false)
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_close = panel.GetElementBase("(Button)back", true) as CButton;
        btn_close.SetClickDelegate(OnClickClose);
        lab_num = panel.GetElementBase("(Label)materialnum", true) as CLabel;

        tex_material = panel.GetElementBase("(Texture)material", true) as CUITexture;
        lab_material = panel.GetElementBase("(Label)materialnum", true) as CLabel;
        lab_material.Text = "0";
        materialUiScroll = lab_material.ElementObj.AddComponent<UIScrollNumber>();
        m_drag = panel.FindChild("center/drag");

        // The Rect spans x -300 to 300 and y -1200 to 0. The same rect goes to every node's
        // EasyDragCamera, so dragging from a node keeps the same bounds as dragging the
        // background.
        Rect wall = new Rect(-300, -1200, 600, 1200);
        EasyDragCamera drag = m_drag.AddComponent<EasyDragCamera>();
        drag.dragTrans = m_drag.transform;
        drag.rect = wall;
        BoxCollider boxCollider = m_drag.GetComponent<BoxCollider>();
        if (null == boxCollider)
        {
            boxCollider = m_drag.AddComponent<BoxCollider>();
        }
        boxCollider.center = Vector3.zero;
        // A 5000 by 5000 collider with zero depth makes touches anywhere over the map hit the drag
        // root.
        boxCollider.size = new Vector3(5000, 5000, 0);
        // i runs from 0 to 48, giving IDs 1001 through 1049. The ID is stored as text in
        // btn.Index, and OnRoadClick parses it back.
        for (int i = 0; i < 49; i++)
        {
            CButton btn = panel.GetElementBase("(Button)" + (1000 + i + 1).ToString(), true) as CButton;
            btn.SetClickDelegate(OnRoadClick);
            btn.Index = (1000 + i + 1).ToString();
            GodRoadComponent road = new GodRoadComponent(panel, btn, 1000 + i + 1, m_drag, wall);
            m_roadList.Add(road);
        }

        //特效连线
        Dictionary<int, GodRoadContent> godRoadDict = HolderManager.m_GodRoadHolder.GetDict();
        foreach (KeyValuePair<int, GodRoadContent> post in godRoadDict)
        {
            for (int i = 0, imax = post.Value.Suolians.Count; i < imax; i++)
            {
                for (int j = 0, jmax = post.Value.Suolians[i].list.Count; j < jmax; j++)
                {
                    string suolianName = post.Value.Suolians[i].list[j];
                    // A "0" entry marks a slot with no link and is skipped. The slot's position
                    // still counts, because CheckStatus matches Suolians entries to Conditions
                    // entries by index.
                    if (suolianName.Equals("0"))
                    {
                        continue;
                    }
                    CGodRoadSuolian temp = new CGodRoadSuolian();
                    temp.sprite = panel.GetElementBase(suolianName, true) as CSprite;
                    // The effect is chosen by a substring of the name, and "suolian2" is tested
                    // first. A name containing neither keeps effectID 0.
                    if (suolianName.Contains("suolian2"))
                    {
                        temp.effectID = 10003801;
                    }
                    else if (suolianName.Contains("suolian3"))
                    {
                        temp.effectID = 10003802;
                    }

                    m_suolianDict.Add(suolianName, temp);
                }
            }
        }
    
    }

    private void OnClickClose(CButton button)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    /// <summary>
    /// After the player confirms, LearnNewRoad's result picks the outcome. -2, -3 and -4 show
    /// different red tips, 0 redraws the map, and any other value does nothing.
    /// </summary>
    private void LearnRoad(int roadID, string name, string itemName, int costNum)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(4200005,costNum, itemName, name), (clickType2) =>
        {
            if (clickType2 == PopFrameMediator.ClickType.clickOk)
            {
                int result = SingletonObject<GodRoadManager>.GetInst().LearnNewRoad(roadID);
                if (result == -2)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(4200007, itemName, costNum), Color.red);
                }
                else if (result == -3)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(4200008), Color.red);
                }
                else if (result == -4)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(4200013), Color.red);
                
                }
                else if (result == 0)
                {
                    CheckStatus();
                }
            }
        }, true);
    }

    private void OnRoadClick(CButton button)
    {
        // The node ID is parsed back from the button's Index text.
        int roadID = Convert.ToInt32(button.Index);
        GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(roadID);
        if (content == null)
        {
            return;
        }
        // The same item ID supplies the cost item's name here and its icon and count in
        // CheckStatus. If that entry is missing, clicks do nothing.
        ItemContent temp = HolderManager.m_ItemHolder.GetStaticInfo(49000007);
        if (temp == null)
        {
            return;
        }
        string itemName = Common.GetText(temp.Name);
        string name = Common.GetText(content.Name);
        bool isActive = SingletonObject<GodRoadManager>.GetInst().IsRoadActive(roadID);
        if (!isActive)
        {
            // Unmet conditions show a tip before any confirmation appears.
            if (!SingletonObject<GodRoadManager>.GetInst().IsRoadConditionCan(roadID))
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(4200012, name), Color.red);
                return;
            }
            int costNum = content.CostItemNUm;
            LearnRoad(roadID, name, itemName, costNum);
        }
        else
        {
            // Node 1001 can't be forgotten; clicking it while active does nothing.
            if (roadID == 1001)
            {
                return;
            }
            // The forget cost comes from the manager. Sort 3 nodes use a different confirmation
            // text.
            int cost = SingletonObject<GodRoadManager>.GetInst().ForgetCost(content);
            string textDes = string.Empty;
            if (content.Sort == 3)
            {
                textDes = Common.GetTextS(4200009, cost, name, itemName);
            }
            else
            {
                textDes = Common.GetTextS(4200006, cost, name, itemName);
            }

            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, textDes, (clickType) =>
            {
                if (clickType == PopFrameMediator.ClickType.clickOk)
                {
                    int result = SingletonObject<GodRoadManager>.GetInst().ForgetRoad(roadID);
                    if (result == -2)
                    {
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(4200010, name), Color.red);
                    }
                    if (result == -3)
                    {
                        // A -3 result passes the negated cost to CheckDiamond.
                        SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-cost, this);
                    }
                    else if (result == 0)
                    {
                        CheckStatus();
                        if (content.Sort == 3)
                        {
                            // A successful forget of a Sort 3 node also makes the player reload.
                            SingletonObject<CPlayer>.GetInst().ReloadRelice();
                        }
                    }
                }
            }, true);
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        CheckStatus();
        OpenEffect();
        // The drag root is reset to the origin and unit scale, so every open starts unpanned and
        // unzoomed.
        if (m_drag != null)
        {
            m_drag.transform.localPosition = Vector3.zero;
            m_drag.transform.localScale = Vector3.one;
        }
      
    }

    public void CheckStatus()
    {
        // All link particles are removed first, so links whose nodes are no longer both active go
        // dark.
        foreach (KeyValuePair<string, CGodRoadSuolian> suolianPost in m_suolianDict)
        {
            suolianPost.Value.sprite.ReleaceParticle(eObjectDestroyType.Memory);
        }

        List<int> activeRoadList = new List<int>();

        Dictionary<int, bool> activeDict = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetGodRoadData();
        foreach (GodRoadComponent post in m_roadList)
        {
            int roadID = post.GetID();
            // A node absent from the path data counts as inactive, and a false entry for it is
            // added to the returned dictionary.
            if (activeDict.ContainsKey(roadID))
            {
                post.SetActive(activeDict[roadID]);
                if (activeDict[roadID])
                {
                    activeRoadList.Add(roadID);
                }
            }
            else
            {
                activeDict.Add(roadID, false);
                post.SetActive(false);
            }
        }
        CSprite sprite = null;
        //特效
        for (int i = 0, imax = activeRoadList.Count; i < imax; i++)
        {
            GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(activeRoadList[i]);
            if (content != null)
            {
                for (int j = 0, jmax = content.Conditions.Count; j < jmax; j++)
                {
                    for (int k = 0, kmax = content.Conditions[j].list.Count; k < kmax; k++)
                    {
                        if (activeRoadList.Contains(content.Conditions[j].list[k]) && m_suolianDict.ContainsKey(content.Suolians[j].list[k]))
                        {
                            sprite = m_suolianDict[content.Suolians[j].list[k]].sprite;
                            sprite.CreateParticle((uint)m_suolianDict[content.Suolians[j].list[k]].effectID, LoadEffectCompleted, sprite);
                        }
                    }
                }
            }
        }

        ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(49000007);
        if (itemContent != null)
        {
            // The cost item's icon and held count are refreshed on every call, so after a learn or
            // forget the count scrolls to the new amount.
            UITool.LoadIconTexture(tex_material, itemContent.m_icon, eResType.ItemOrEquip);
            if (materialUiScroll != null)
            {
                materialUiScroll.StartScroll(SingletonObject<ItemManager>.GetInst().GetItemNum(49000007));
            }
        }
    }

    /// <summary>
    /// args[0] is the sprite passed to CreateParticle. The particle renderer gets a depth one above
    /// that sprite so the effect draws over it, and any LineMesh on the effect is reset.
    /// </summary>
    private void  LoadEffectCompleted(params object[] args)
    {
        CSprite item = args[0] as CSprite;
        if (item != null 
            && item.EffectObj != null
            && item.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq render = item.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (render == null)
            {
                render = item.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();                
            }
            render.Depth = item.Depth + 1;
            render.enabled = true;
            LineMesh lineMesh = item.EffectObj.EffectObj.GetComponent<LineMesh>();
            if (lineMesh != null)
            {
                lineMesh.Reset();
            }
        }
    }

    public override void OpenEffect()
    {
        // The blur is applied to the orthographic UI camera. It is skipped if that camera isn't
        // found.
        Camera cameraMain = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != cameraMain)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(
                new ImageEffectParamFastBlur(cameraMain, 1, 3f, 0.25f, false), 8);
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        // The blur added in OpenEffect is removed after the base close.
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }
}
