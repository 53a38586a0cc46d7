/*
 * Builds an item tooltip panel from an ItemData and lays its blocks out vertically. AddEvent looks
 * up every panel element once and stores it in the fields, so it must run before any display call.
 * SetItemInfo opens the panel and fills it in the open callback through SetItemDetail. For
 * equipment it also opens comparison tips for equipped items of the same type through the left and
 * right tip mediators. SetItemDetail branches on the category taken from the item ID and fills
 * labels and attribute rows. A running extraHeight places each block below the previous one, then
 * sizes the background and positions the panel on screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Subclasses supply only the panel name; the three component names passed to the base are fixed
/// here for every tooltip variant.
/// </summary>
public class BaseItemTip : BaseMediator
{
    //装备tip
    private CSprite spr_tipsBg;
    private CSprite itemquality;
    private CUITexture itemTexture;
    private CUITexture itemqualitybg;
    private CSprite spr_question;//双击鉴定

    private CUITexture tex_jewel;
    private CSprite spr_hole;

    private CSprite SpecialEquipQuality;
    private CUITexture SpecialEquipTexture;
    private CUITexture SpecialEquipBg;
    /// <summary>
    /// Five star sprites, index 0 to 4, filled in AddEvent and shown or hidden against the
    /// equipment's CrossStar count.
    /// </summary>
    private CSprite[] SpecialStars = null;



    private CLabel lab_itemName;
    private CLabel lab_level;

    private CSprite spr_goldIcon;
    private CLabel lab_price_key;
    private CLabel lab_price;

    private CLabel lab_extraSkill;
    private CLabel lab_extraSkillName;
    private CLabel lab_extraSkillDes;

    private CLabel lab_ExtraSkill2;
    private CLabel lab_ExtraSkill3;
    /// <summary>
    /// Parent of the extra-skill name label; it is shown, hidden and moved as one group, so the
    /// skill name, title and description travel together.
    /// </summary>
    private Transform m_extraSkillTrans;
    private CLabel lab_itemdes;
    private CLabel lab_equipMemoir;
    private CLabel lab_fumo;
    /// <summary>
    /// Host for attribute rows; it is cleared at the start of every SetItemDetail and again on
    /// Release, so rows never pile up across items.
    /// </summary>
    private CDynamicComponent m_dynamicComponent;
    /// <summary>
    /// Host for suit rows, cleared at the start of every SetItemDetail and positioned below the
    /// skill blocks before suit tips are added.
    /// </summary>
    private CDynamicComponent m_suitComonent;
    private CSprite spr_isDirty;
    private CLabel lab_exp;
    private CLabel lab_tilianlv;
    private CLabel lab_equipPos;

    /// <summary>
    /// The component names must match components the panel actually contains, since AddEvent looks
    /// elements up by name through the panel.
    /// </summary>
    public BaseItemTip(string panelName)
        : base(panelName, new string[] { "component_equip_tip", "component_item_tip", "component_suit_tips" })
    {

    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
    }

    /// <summary>
    /// Resolves every element by its typed name. Only the question sprite is looked up with false,
    /// and the later code checks it for null before each use.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();

        spr_tipsBg = panel.GetElementBase("(Sprite)tipsbg", true) as CSprite;

        itemquality = panel.GetElementBase("(Sprite)itemqualityfloor2", true) as CSprite;
        itemTexture = panel.GetElementBase("(Texture)itemicon2", true) as CUITexture;
        itemqualitybg = panel.GetElementBase("(Texture)itemqualitybg2", true) as CUITexture;
        spr_question = panel.GetElementBase("(Sprite)question", false) as CSprite;

        tex_jewel = panel.GetElementBase("(Texture)jewel", true) as CUITexture;
        spr_hole = panel.GetElementBase("(Sprite)hole", true) as CSprite;
        spr_isDirty = panel.GetElementBase("(Sprite)unenable", true) as CSprite;

        SpecialEquipQuality = panel.GetElementBase("(Sprite)equipqualityfloor", true) as CSprite;
        SpecialEquipTexture = panel.GetElementBase("(Texture)equipicon", true) as CUITexture;
        SpecialEquipBg = panel.GetElementBase("(Texture)equipqualitybg", true) as CUITexture;
        // Star element names are 1-based, so index i maps to "(Sprite)star" + (i + 1), for example
        // index 0 to star1.
        SpecialStars = new CSprite[5];
        for (int i = 0; i < 5; ++i)
        {
            SpecialStars[i] = panel.GetElementBase("(Sprite)star" + (i + 1), true) as CSprite;
        }
        

        lab_itemName = panel.GetElementBase("(Label)name", true) as CLabel;
        lab_level = panel.GetElementBase("(Label)level", true) as CLabel;


        lab_price_key = panel.GetElementBase("(Label)price_key", true) as CLabel;
        lab_price = panel.GetElementBase("(Label)price_value", true) as CLabel;


        spr_goldIcon = panel.GetElementBase("(Sprite)goldicon", true) as CSprite;
        

        lab_extraSkillName = panel.GetElementBase("(Label)extraskillname", true) as CLabel;
        lab_extraSkillDes = panel.GetElementBase("(Label)extraskilldes", true) as CLabel;
        lab_extraSkill = panel.GetElementBase("(Label)extraskill", true) as CLabel;
        // Taken from the name label's parent, so the lookup for extraskillname must succeed or
        // this line throws.
        m_extraSkillTrans = lab_extraSkillName.ElementObj.transform.parent;

        lab_ExtraSkill2 = panel.GetElementBase("(Label)extraskill2", true) as CLabel;
        lab_ExtraSkill3 = panel.GetElementBase("(Label)extraskill3", true) as CLabel;


        lab_itemdes = panel.GetElementBase("(Label)itemdes", true) as CLabel;

        lab_fumo = panel.GetElementBase("(Label)isfumo", true) as CLabel;

        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)itemattr",true) as CDynamicComponent;
        m_suitComonent = panel.GetElementBase("(DynamicComponent)suitcomponent", true) as CDynamicComponent;

        // SetItemDetail reads this 0.8 scale back to compute the panel's on-screen size for
        // GetTipsPos, so a change here changes placement too.
        panel.ElementObj.transform.localScale = Vector3.one*0.8f;

        lab_equipMemoir = panel.GetElementBase("(Label)describe", true) as CLabel;
        lab_exp = panel.GetElementBase("(Label)exp", true) as CLabel;
        lab_tilianlv = panel.GetElementBase("(Label)tilianlv", true) as CLabel;

        lab_equipPos = panel.GetElementBase("(Label)equippos", true) as CLabel;
        
        
    }

    /// <summary>
    /// Fills the panel for one item. extraHeight starts at 150 and acts as a cursor: each block is
    /// placed at y = -extraHeight, then the cursor grows by the block's height plus a gap. For
    /// example, with the cursor at 150, a 40-high description lands at -150 and moves the cursor to
    /// 210. The final value sizes the background. posIndex is passed through unchanged to
    /// GetTipsPos.
    /// </summary>
    protected virtual void SetItemDetail(ItemData data,int posIndex)
    {
        int extraHeight = 150;		//额外的高度增加量

        int totalHeightAdded = 0;   //总高度，动态组件用

        int grade = 0;
        // Both hosts are cleared first, so a tooltip reused for another item shows only the new
        // item's rows.
        m_dynamicComponent.ClearItem();
        m_suitComonent.ClearItem();

        // Sorts attributes in ascending key order with CompareAttr, so rows appear in a stable
        // order whatever order they arrived in.
        data.SortItemAttr(CompareAttr);
        if (lab_itemdes != null) lab_itemdes.Text = string.Empty;


        int itemID = data.ItemID;
        // Integer division keeps the leading digit(s) of the ID as its category. For example,
        // 30012345 gives 3, the equipment branch, and 41000001 gives 4, the item branch. Any other
        // category fills only the shared quality frame and sizing at the end.
        int type = itemID / 10000000;

        int increase = 0;
        int otherIncrease = 0;
        // Items whose static Sort is 10 get a fixed-attribute block before the per-attribute rows
        // are added.
        if(type==4)
        {
            ItemContent staticData = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
            if(staticData!=null)
            {
                if(staticData.Sort==10)
                {
                    MapFixedAttrComponent mapfish = new MapFixedAttrComponent(m_dynamicComponent, staticData.ExtraArg, ref extraHeight, ref totalHeightAdded);
                }
            }
        }
        else if (type == 3)
        {
            // Suit bonuses are computed only when Pos is nonzero; otherwise both increases stay 0
            // and values display unscaled.
            if (data.Pos != 0)
            {
                // Collects the union of every equipment ID listed in any suit, without duplicates,
                // to test suit membership below.
                List<int> sameSuitIDList = new List<int>();
                Dictionary<int, SuitContent> totalSuitDic = HolderManager.m_SuitHolder.GetDict();
                foreach (KeyValuePair<int, SuitContent> pair in totalSuitDic)
                {
                    for (int i = 0, cnt = pair.Value.EquipList.Count; i < cnt; ++i)
                    {
                        if (!sameSuitIDList.Contains(pair.Value.EquipList[i]))
                        {
                            sameSuitIDList.Add(pair.Value.EquipList[i]);
                        }
                    }
                }

                // A suit member takes the increase from EquipSuitAttrIncrease(true). A non-member
                // gets EquipSuitAttrIncrease(false) only when an equipped item has the same
                // gameDataStr. In every other case both increases stay 0.
                if (sameSuitIDList.Contains(itemID))
                {
                    increase = SingletonObject<ItemManager>.GetInst().EquipSuitAttrIncrease(true);
                }
                else
                {
                    List<ItemData> myEquipList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
                    for (int i = 0; i < myEquipList.Count; ++i)
                    {
                        if (myEquipList[i].gameDataStr == data.gameDataStr)
                        {
                            otherIncrease = SingletonObject<ItemManager>.GetInst().EquipSuitAttrIncrease(false);
                            break;
                        }
                    }
                }
            }
        }


        int attrKey = 0;
        int count = data.ItemAttrCount;
        for (int i = 0; i < count; ++i)
        {
            ItemAttr attr = data.GetItemAttr(i);
            if (attr == null)
            {
                continue;
            }
            attrKey = attr.Key;
            if (attrKey == (int)eEquipAttr.kInvalid)
            {
                continue;
            }
            if (type == 3)
            {
                // Increases are in units of one ten-thousandth. For example, increase 500 scales a
                // value of 200 by 1.05 to 210. When increase is 0 or less, otherIncrease is
                // applied instead, and with both at 0 the factor is 1.
                double realValue = attr.Value;

                if(increase>0)
                {
                    realValue *= (1f + increase / 10000f);
                }
                else
                {
                    realValue *= (1f + otherIncrease / 10000f);
                }
                // extraHeight and totalHeightAdded are passed by reference, so any height this row
                // adds carries into the placement of later blocks.
                EquipTipComponent tipComp = new EquipTipComponent(m_dynamicComponent, (eEquipAttr)attrKey, realValue, ref extraHeight, ref totalHeightAdded);
            }
            else if (type == 4)
            {
                // The static record is fetched again for each attribute. Sort 10 adds map rows,
                // Sort 12 adds Wenshen rows, and any other Sort adds no row for the attribute.
                ItemContent staticData = HolderManager.m_ItemHolder.GetStaticInfo(itemID);

                if (staticData != null)
                {
                    if (staticData.Sort == 10)
                    {
                        MapAttrComponent mapAttrComp = new MapAttrComponent(m_dynamicComponent, attrKey, attr.Value, ref extraHeight, ref totalHeightAdded);
                    }
                    else if (staticData.Sort == 12)
                    {
                        WenshenAttrComponent wenshenAttrComp = new WenshenAttrComponent(m_dynamicComponent, attrKey, attr.Value, ref extraHeight, ref totalHeightAdded);
                    }

                }
               
            }
        }

        if (type == 3)
        {
            EquipContent staticData = HolderManager.m_EquipHolder.GetStaticInfo(itemID);
            if (staticData!=null)
            {
                // Baoshi equipment uses the special frame with stars; every other equipment type
                // uses the normal icon frame. Each branch hides the other frame, because the same
                // panel is reused across items.
                if (staticData.EquipType != (int)eEquipType.Baoshi)
                {
                    itemquality.SetActive(true);
                    SpecialEquipQuality.ElementObj.transform.parent.gameObject.SetActive(false);
                    if (spr_question != null)
                    {
                        // The question sprite appears only when the equipment has no attributes
                        // yet.
                        if (data.ItemAttrCount <= 0)
                        {
                            spr_question.SetActive(true);
                        }
                        else
                        {
                            spr_question.SetActive(false);
                        }
                    }
                    // The unenable sprite follows IsUnusualEquip, and its label text is set from a
                    // fixed text ID on every call.
                    bool isDirty = SingletonObject<ItemManager>.GetInst().IsUnusualEquip(data);
                    spr_isDirty.SetActive(isDirty);
                    Common.SetStaticLabel(panel, "(Label)unenable", 2000137);
                    // The socket has three display states. With no hole, both the jewel and the
                    // hole sprite are hidden. With a socketed jewel, the jewel icon shows and the
                    // hole sprite is hidden. With an empty hole, only the hole sprite shows. When
                    // a jewel ID has no static record, neither sprite is changed.
                    byte hasHole = data.HasHole;
                    if (hasHole != 0)
                    {
                        int jewelID = data.JewelID;
                        if (jewelID != 0)
                        {
                            ItemContent jewelstaticData = HolderManager.m_ItemHolder.GetStaticInfo(jewelID);
                            if (jewelstaticData != null)
                            {
                                tex_jewel.SetActive(true);
                                spr_hole.SetActive(false);
                                UITool.LoadIconTexture(tex_jewel, jewelstaticData.m_icon, eResType.ItemOrEquip, null, true);
                            }
                        }
                        else
                        {
                            tex_jewel.SetActive(false);
                            spr_hole.SetActive(true);
                        }
                    }
                    else
                    {
                        spr_hole.SetActive(false);
                        tex_jewel.SetActive(false);
                    }

                    UITool.LoadIconTexture(itemTexture, staticData.ModelLoader.Icon, eResType.ItemOrEquip, null, true);
                    // Without attributes the name shows the static UseLevel; with attributes it
                    // shows the item's own EquipLevel, for example "Name Lv.40".
                    if (data.ItemAttrCount <= 0)
                    {
                        lab_itemName.Text = Common.GetText(staticData.Name) + " Lv." + staticData.UseLevel.ToString();
                    }
                    else
                    {
                        lab_itemName.Text = Common.GetText(staticData.Name) + " Lv." + data.EquipLevel.ToString();
                    }
                    lab_itemName.SetColor(Common.GetQualityColor(data.Quality));
                    lab_level.Text = Common.GetText(2000100) + staticData.UseLevel.ToString();

                    // The required-level label turns red when the player's level is below
                    // UseLevel, and white otherwise.
                    if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level < staticData.UseLevel)
                    {
                        lab_level.SetColor(Color.red);
                    }
                    else
                    {
                        lab_level.SetColor(Color.white);
                    }

                    // Both special-skill labels are emptied before they may be refilled below, so
                    // an item without those skills shows no text from an earlier item.
                    if (lab_ExtraSkill2 != null)
                    {
                        lab_ExtraSkill2.Text = string.Empty;
                    }
                    if (lab_ExtraSkill3 != null)
                    {
                        lab_ExtraSkill3.Text = string.Empty;
                    }

                    // Zero-based quality index for the frame sprites; it is clamped to the table
                    // range after the branches.
                    grade = data.Quality - 1;
					//额外技能
					int extraSkillID= data.ExtraSkill;
					// A weapon shows the full extra-skill group 30 units below the cursor and
					// advances the cursor by both label heights plus 30. Other equipment hides the
					// group and writes the skill's special description into the item description
					// label instead.
					if (extraSkillID != 0){                		
						if (staticData.EquipType == (int)eEquipType.Weapon) {
							m_extraSkillTrans.gameObject.SetActive (true);

							m_extraSkillTrans.localPosition = new Vector3 (m_extraSkillTrans.localPosition.x, -extraHeight-30, 0f);							

							ExtraSkillContent staticExSkillData=HolderManager.m_ExtraSkillHolder.GetStaticInfo(extraSkillID);
							if(staticExSkillData!=null){
								lab_extraSkillName.Text = Common.GetText(staticExSkillData.Name);
								lab_extraSkill.Text = Common.GetText(2000102);

								// Copies the static argument list into an object array so it can
								// be passed as format arguments to GetTextS.
								object[] args = new object[staticExSkillData.CurrentDescArg.Count];
								for(int i=0,icount=args.Length; i<icount; i++){
									args[i] = staticExSkillData.CurrentDescArg[i];
								}
								lab_extraSkillDes.Text = Common.GetTextS((uint)staticExSkillData.CurrentDesc,args);
							}

							// The cursor grows even when the skill record was missing, using
							// whatever the labels currently hold.
							extraHeight += lab_extraSkillDes.MyLabel.height + lab_extraSkillName.MyLabel.height + 30;
						} else {
							m_extraSkillTrans.gameObject.SetActive (false);

							EquipSpecialContent equipSkillData = HolderManager.m_EquipSpecialHolder.GetStaticInfo (extraSkillID);
							if (equipSkillData != null && lab_itemdes!= null) {
								lab_itemdes.Text = Common.GetText (equipSkillData.Desc) + Common.GetText (3500070);
								lab_itemdes.ElementObj.transform.localPosition = new Vector3 (lab_itemdes.ElementObj.transform.localPosition.x, -extraHeight, lab_itemdes.ElementObj.transform.localPosition.z);
								if (!string.IsNullOrEmpty (lab_itemdes.Text)) {
									extraHeight += lab_itemdes.MyLabel.height + 20;
								}
							}
						}
					}
					else{
						m_extraSkillTrans.gameObject.SetActive (false);
					}
                    // The second and third special skills go through SetSpecialSkill, which places
                    // each label at the cursor and advances it. Only the third skill gets a
                    // coloured caption prefixed to its text.
                    int extraSkill2Id = data.ExtraSkill2;
                    if (extraSkill2Id != 0)
                    {
                        SetSpecialSkill(lab_ExtraSkill2, extraSkill2Id, ref extraHeight, string.Empty);
                    }

                    int extraSkill3Id = data.ExtraSkill3;
                    if (extraSkill3Id != 0)
                    {
                        SetSpecialSkill(lab_ExtraSkill3, extraSkill3Id, ref extraHeight, "[22ff22]" + Common.GetText(3500059) + ":[-]");
                    }

                    // If this item is equipped, every equipped ID counts toward suit progress.
                    // Otherwise only the item itself counts, so suit tips show just this piece as
                    // owned.
                    List<int> equipedIDs = new List<int>();
                    if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.IsEquip(data))
                    {
                        List<ItemData> myEquipList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
                        for (int i = 0, cnt = myEquipList.Count; i < cnt; ++i)
                        {
                            equipedIDs.Add(myEquipList[i].ItemID);
                        }
                    }
                    else
                    {
                        equipedIDs.Add(itemID);
                    }

                    // The suit host is placed at the current cursor, and the suit tips inside it
                    // are offset relative to that point.
                    m_suitComonent.ElementObj.transform.localPosition = new Vector3(0, -extraHeight, 0);
                    Dictionary<int, List<int>> commonSuitIDs = new Dictionary<int, List<int>>();
                    Dictionary<int, SuitContent> totalSuits = HolderManager.m_SuitHolder.GetDict();

                    List<byte> suitTypes = new List<byte>();
                    // Only suits that contain this item are considered, and at most one suit per
                    // SuitType. A type is recorded only when a suit gets its first matched ID. A
                    // suit with no matched equipped piece therefore does not block a later suit of
                    // the same type.
                    foreach (KeyValuePair<int, SuitContent> pair in totalSuits)
                    {
                        if (!pair.Value.EquipList.Contains(itemID))
                        {
                            continue;
                        }

                        if(suitTypes.Contains(pair.Value.SuitType))
                        {
                            continue;
                        }

                        for (int i = 0, cnt = pair.Value.EquipList.Count; i < cnt; ++i)
                        {
                            if (equipedIDs.Contains(pair.Value.EquipList[i]))
                            {
                                if (commonSuitIDs.ContainsKey(pair.Key))
                                {
                                    if (!commonSuitIDs[pair.Key].Contains(pair.Value.EquipList[i]))
                                    {
                                        commonSuitIDs[pair.Key].Add(pair.Value.EquipList[i]);
                                    }
                                }
                                else
                                {
                                    List<int> existIDs = new List<int>();
                                    existIDs.Add(pair.Value.EquipList[i]);
                                    commonSuitIDs.Add(pair.Key, existIDs);
                                    suitTypes.Add(pair.Value.SuitType);
                                }
                            }
                        }
                    }

                    // Each suit tip sits suitOffset below the previous one inside the host.
                    // SetSuitInfo reports its height through addHeight, which is reset each time
                    // and added to both counters. For example, a first suit of height 120 puts the
                    // second at -120.
                    int addHeight = 0;
                    int suitOffset = 0;
                   
                    foreach (KeyValuePair<int, List<int>> pair in commonSuitIDs)
                    {
                        SuitTipComponent tipComp = new SuitTipComponent(m_suitComonent);
                        tipComp.SetPosition(new Vector3(0, -suitOffset, 0));
                        addHeight = 0;
                        tipComp.SetSuitInfo(pair.Key, pair.Value, ref addHeight);
                        extraHeight += addHeight;
                        suitOffset += addHeight;
                    }

                    // The sell price shows only for equipment with attributes; otherwise the price
                    // labels and gold icon are cleared.
                    if (data.ItemAttrCount > 0)
                    {
                        lab_price_key.Text = Common.GetText(2000101);
                        lab_price.Text = Common.ShowNum(SingletonObject<ItemManager>.GetInst().SellPrice(data));
                        spr_goldIcon.SetActive(true);
                    }
                    else
                    {
                        lab_price_key.Text = string.Empty;
                        lab_price.Text = string.Empty;
                        spr_goldIcon.SetActive(false);
                    }

                    byte fumoNum = data.FumoNum;
					// The count is shown against a fixed maximum of 10, for example ":3 / 10". The
					// block is positioned using the item description label's x and z coordinates.
					if (fumoNum >= 1) {
						lab_fumo.Text = Common.GetText(2000126)+":"+fumoNum+" / "+10;
						lab_fumo.ElementObj.transform.localPosition=new Vector3(lab_itemdes.ElementObj.transform.localPosition.x, -extraHeight, lab_itemdes.ElementObj.transform.localPosition.z);
						extraHeight += lab_fumo.MyLabel.height + 20;				
						}
						else {
							lab_fumo.Text = string.Empty;
						}



                        // The memoir text is used only by the Baoshi branch, so it is cleared
                        // here.
                        lab_equipMemoir.Text = string.Empty;                   
                }
                else
                {
                    itemquality.SetActive(false);
                    SpecialEquipQuality.ElementObj.transform.parent.gameObject.SetActive(true);

                    UITool.LoadIconTexture(SpecialEquipTexture, staticData.ModelLoader.Icon, eResType.ItemOrEquip, null, true);
                    // Quality 0 would give index -1, so the index is floored at 0 before indexing
                    // the icon table.
                    UITool.LoadShieldIcon(eResType.Public, SpecialEquipBg,DEFINE.EQUIP_QULITY_ITEM_ICON[data.Quality - 1 < 0 ? 0 : data.Quality - 1], eShieldHeadIconType.Round, null, false, new object[0]);

                    int extraSkill2Id = data.ExtraSkill2;
                    if(extraSkill2Id!=0)
                    {
                        EquipSpecialContent skillData = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill2Id);
                        if(skillData!=null&&lab_ExtraSkill2!=null)
                        {
                            string extraDesc = Common.GetText(skillData.Desc);
                            lab_ExtraSkill2.Text = extraDesc;
                            lab_ExtraSkill2.ElementObj.transform.localPosition = new Vector3(lab_ExtraSkill2.ElementObj.transform.localPosition.x, -extraHeight, lab_ExtraSkill2.ElementObj.transform.localPosition.z);
                            if(!string.IsNullOrEmpty(lab_ExtraSkill2.Text))
                            {
                                extraHeight += lab_ExtraSkill2.MyLabel.height + 20;
                            }
                        }
                    }
                    else
                    {
                        lab_ExtraSkill2.Text = string.Empty;
                    }

                    lab_ExtraSkill3.Text = string.Empty;
                    // The first CrossStar stars are shown and the rest hidden. For example,
                    // CrossStar 3 shows star1 to star3. The grid is then repositioned so the
                    // visible stars are laid out again.
                    for (int i = 0; i < 5; ++i)
                    {
                        if (i < staticData.CrossStar)
                        {
                            SpecialStars[i].SetActive(true);
                        }
                        else
                        {
                            SpecialStars[i].SetActive(false);
                        }
                    }
                    SpecialStars[0].ElementObj.transform.parent.GetComponent<UIGrid>().Reposition();
                    

                    // Labels used only by normal equipment are emptied so nothing from a previous
                    // tooltip remains visible.
                    lab_itemName.Text = Common.GetText(staticData.Name);
                    lab_itemName.SetColor(Common.GetQualityColor(data.Quality));
                    lab_price_key.Text = string.Empty;
                    lab_price.Text = string.Empty;
                    lab_level.Text = Common.GetText(2000100) + staticData.UseLevel.ToString();
                    lab_extraSkill.Text = string.Empty;
                    lab_extraSkillName.Text = string.Empty;
                    lab_extraSkillDes.Text = string.Empty;

                    lab_fumo.Text = string.Empty;

                    // Unlike the normal equipment branch, this check tolerates missing avatar data
                    // and then keeps the label white.
                    if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData!=null&&SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level < staticData.UseLevel)
                    {
                        lab_level.SetColor(Color.red);
                    }
                    else
                    {
                        lab_level.SetColor(Color.white);
                    }
                    spr_goldIcon.SetActive(false);

                    // The memoir is placed at the cursor and advances it only when its text is not
                    // empty.
                    lab_equipMemoir.Text = Common.GetText(staticData.CrossMemoir);
                    lab_equipMemoir.ElementObj.transform.localPosition = new Vector3(lab_equipMemoir.ElementObj.transform.localPosition.x, -extraHeight, lab_equipMemoir.ElementObj.transform.localPosition.z);
                    if (!string.IsNullOrEmpty(lab_equipMemoir.Text))
                    {
                        extraHeight += lab_equipMemoir.MyLabel.height + 20;
                    }
                }

                // Experience shows only when GrowNeedExp has at least two entries; entry 1 is the
                // displayed target. Baoshi and other equipment use different text IDs for the same
                // two values.
                if (staticData.GrowNeedExp.Count >= 2)
                {
                    if (staticData.EquipType == (int)eEquipType.Baoshi)
                    {
                        lab_exp.Text = Common.GetTextS(2000138, data.Exp, staticData.GrowNeedExp[1]);
                    }
                    else
                    {
                        lab_exp.Text = Common.GetTextS(2000143, data.Exp, staticData.GrowNeedExp[1]);
                    }
                    lab_exp.ElementObj.transform.localPosition = new Vector3(lab_exp.ElementObj.transform.localPosition.x, -extraHeight, lab_exp.ElementObj.transform.localPosition.z);
                    extraHeight += lab_exp.MyLabel.height+20;
                }
                else
                {
                    lab_exp.Text = string.Empty;
                }


                lab_equipPos.Text = Common.GetEquipPos(staticData);


                // TilianLv values 1, 2, 3 and -1 each map to their own text, and any other value
                // maps to a default text. This block uses a 5-unit gap instead of 20.
                if (staticData.TilianLv == 1)
                    lab_tilianlv.Text = Common.GetText(3500071);
                else if (staticData.TilianLv == 2)
                    lab_tilianlv.Text = Common.GetText(3500072);
                else if (staticData.TilianLv == 3)
                    lab_tilianlv.Text = Common.GetText(3500073);
                else if (staticData.TilianLv == -1)
                    lab_tilianlv.Text = Common.GetText(3500074);
                else
                    lab_tilianlv.Text = Common.GetText(3500075);
                lab_tilianlv.ElementObj.transform.localPosition = new Vector3(lab_tilianlv.ElementObj.transform.localPosition.x, -extraHeight, lab_tilianlv.ElementObj.transform.localPosition.z);
                extraHeight += lab_tilianlv.MyLabel.height+5;

            }
        }
        else if (type == 4)//道具
        {
            // Item branch: equipment-only visuals such as socket, question mark, dirty marker and
            // special frame are hidden, and the normal frame is shown.
            if (spr_question != null)
            {
                spr_question.SetActive(false);
            }
            tex_jewel.SetActive(false);
            spr_hole.SetActive(false);
            spr_isDirty.SetActive(false);

            itemquality.SetActive(true);
            SpecialEquipQuality.ElementObj.transform.parent.gameObject.SetActive(false);

            ItemContent staticData = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
            if (staticData != null)
            {
                UITool.LoadIconTexture(itemTexture, staticData.m_icon, eResType.ItemOrEquip, null, true);


                lab_level.Text = Common.GetText(2000100) + staticData.Level.ToString();

                if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData != null && SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level < staticData.Level)
                {
                    lab_level.SetColor(Color.red);
                }
                else
                {
                    lab_level.SetColor(Color.white);
                }

                // For items the grade comes from the static quality, not from the instance.
                grade = staticData.Quality - 1;
                m_extraSkillTrans.gameObject.SetActive(false);

                // Sort 12 items take their name from WenshenManager in white; other items use the
                // static name coloured by quality.
                if (staticData.Sort == 12)
                {
                    lab_itemName.Text = SingletonObject<WenshenManager>.GetInst().GetName(data);
                    lab_itemName.SetColor(Color.white);
                }
                else
                {
                    lab_itemName.Text = Common.GetText(staticData.Name);
                    lab_itemName.SetColor(Common.GetQualityColor(staticData.Quality));
                }

                // A nonzero ScriptID adds a usage-effect block with its arguments, which advances
                // the cursor through the refs.
                if (staticData.ScriptID != 0)
                {
                    ItemTipComponent tipComp = new ItemTipComponent(m_dynamicComponent, (eItemUseType)staticData.ScriptID, staticData.ScriptArg, ref extraHeight, ref totalHeightAdded);
                }

                if (lab_itemdes != null && staticData.DescribeID != 0)
                {
                    lab_itemdes.Text = Common.GetText(staticData.DescribeID);
                    lab_itemdes.ElementObj.transform.localPosition = new Vector3(lab_itemdes.ElementObj.transform.localPosition.x, -extraHeight, lab_itemdes.ElementObj.transform.localPosition.z);
                    if (!string.IsNullOrEmpty(lab_itemdes.Text))
                    {
                        extraHeight += lab_itemdes.MyLabel.height + 20;
                    }
                }

                lab_tilianlv.Text = string.Empty;
                lab_equipPos.Text = Common.GetItemTypeString(staticData);
            }

            // Items without a positive sell price hide the price labels and gold icon.
            int price = SingletonObject<ItemManager>.GetInst().SellPrice(data);
            if (price > 0)
            {
                lab_price_key.Text = Common.GetText(2000101);
                lab_price.Text = Common.ShowNum(price);
                spr_goldIcon.SetActive(true);
            }
            else
            {
                lab_price_key.Text = string.Empty;
                lab_price.Text = string.Empty;
                spr_goldIcon.SetActive(false);
            }

            // Labels filled only by the equipment branch are cleared so they do not carry over
            // from a previously shown equipment.
            lab_fumo.Text = string.Empty;
            lab_ExtraSkill2.Text = string.Empty;
            lab_ExtraSkill3.Text = string.Empty;
            lab_equipMemoir.Text = string.Empty;
            lab_exp.Text = string.Empty;
        }

        // Clamps grade into the frame table. For example, Quality 9 with a 6-entry table gives 5,
        // and Quality 0 gives -1, raised to 0.
        if (grade >= DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
        {
            grade = DEFINE.EQUIP_QULITY_ITEM_FROOL.Length - 1;
        }

        if (grade <= 0)
        {
            grade = 0;
        }
        string itemQualityFloorSpName = DEFINE.EQUIP_QULITY_ITEM_FROOL[grade];
        itemquality.SetSprite(itemQualityFloorSpName, false);
        UITool.LoadIconTexture(itemqualitybg, DEFINE.EQUIP_QULITY_ITEM_ICON[grade], eResType.Public, null, false);
        // The background height is the final cursor plus a 10-unit bottom margin.
        spr_tipsBg.MySprite.height = extraHeight + 10;

        float sScale = panel.ElementObj.transform.localScale.x;

        // Width and height are multiplied by the panel scale, so with scale 0.8 a 400-wide
        // background is passed as 320.
        panel.ElementObj.transform.localPosition = Common.GetTipsPos(spr_tipsBg.MySprite.width * sScale, spr_tipsBg.MySprite.height * sScale, posIndex);
    }

    

    /// <summary>
    /// Writes one special-skill description into label at baseHeight and advances baseHeight by the
    /// label height plus 20. When the record or label is missing, nothing changes; the caller has
    /// already emptied the label. For SpecialType 9, the first argument is read as a skill-up ID
    /// and a cost summary is appended.
    /// </summary>
    private void SetSpecialSkill(CLabel label, int extraSkill2, ref int baseHeight, string extraArg)
    {
        EquipSpecialContent equipSkillData = HolderManager.m_EquipSpecialHolder.GetStaticInfo(extraSkill2);
        if (equipSkillData != null && label != null)
        {
            string extraDesc = Common.GetText(equipSkillData.Desc);

            for (int j = 0; j < equipSkillData.SpecialType.Count; ++j)
            {
                if(equipSkillData.SpecialType[j]==9)
                {
                    SkillUpContent skillupdata = HolderManager.m_SkillUpHolder.GetStaticInfo(equipSkillData.SpecialArgs[j].list[0]);
                    // The summary is built only when the first cost entry has more than one value.
                    if(skillupdata!=null&&skillupdata.CostItemAddAttr[0].list.Count>1)
                    {
                        string extraStr = "[22ffff]("; 
                        for (int i = 0; i < skillupdata.CostItemAddAttr.Count; ++i)
                        {
                            // Cost entries with fewer than 4 values are skipped. For gold, crystal
                            // and score items, the player's accumulated cost total for that
                            // currency is appended with a comma. Any other item appends only its
                            // name.
                            if(skillupdata.CostItemAddAttr[i].list.Count>=4)
                            {
                                ItemContent itemData = HolderManager.m_ItemHolder.GetStaticInfo(skillupdata.CostItemAddAttr[i].list[0]);
                                if (itemData != null)
                                {                                   
                                    extraStr = extraStr + Common.GetText(2000085) + Common.GetText(itemData.Name);
                                    if (itemData.Key == (int)eSpecOwnedProp.GOLD)
                                    {
                                        long gold = Convert.ToInt64(SingletonObject<AvatarDataManager>.GetInst().ForverData.CostGold);
                                        extraStr = extraStr + Common.ShowNum(gold) + ",";
                                    }
                                    else if (itemData.Key == (int)eSpecOwnedProp.CRYSTAL)
                                    {
                                        long diamond = Convert.ToInt64(SingletonObject<AvatarDataManager>.GetInst().ForverData.CostDiamond);
                                        extraStr = extraStr + Common.ShowNum(diamond) + ",";
                                    }
                                    else if (itemData.Key == (int)eSpecOwnedProp.SCORE)
                                    {
                                        long reddiamond = Convert.ToInt64(SingletonObject<AvatarDataManager>.GetInst().ForverData.CostRedDiamond);
                                        extraStr = extraStr + Common.ShowNum(reddiamond) + ",";
                                    }

                                }                                
                            }                           
                        }
                        // The trailing comma is trimmed before closing, so "(A 1,B 2," becomes "(A
                        // 1,B 2)".
                        if (extraStr.EndsWith(","))
                            extraStr = extraStr.Substring(0, extraStr.Length - 1);
                        extraStr += ")";
                        extraDesc += extraStr;
                    }
                }
            }

            label.Text = extraArg + extraDesc;
            label.ElementObj.transform.localPosition = new Vector3(label.ElementObj.transform.localPosition.x, -baseHeight, label.ElementObj.transform.localPosition.z);
            if (!string.IsNullOrEmpty(label.Text))
            {
                baseHeight += label.MyLabel.height + 20;
            }
        }
    }


    /// <param name="posIndex">
	/// -2   left Most
	/// -1   left
	///  0   center
	///  1   right
	///  2   right Most
	/// </param>
    public void SetItemInfo(ItemData data, bool ShowCompare = true,int posIndex=0)
    {
        // A null item opens nothing, neither this tip nor any comparison tip.
        if (data == null)
        {
            return;
        }
        // Filling happens inside the open callback, so the elements resolved in AddEvent are
        // available when SetItemDetail runs.
        Open(delegate
        {
            SetItemDetail(data,posIndex);
        });

        // Comparison tips are opened with ShowCompare false, so they never open further comparison
        // tips of their own. Only category 3 items compare, per the check below.
        if (!ShowCompare)
        {
            return;
        }
        if (data.ItemID / 10000000 != 3)
        {
            return;
        }

        //只有装备才进行展示和对比
        EquipContent staticData = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
        if (staticData == null)
        {
            return;
        }

        // Records first whether both ring slots are occupied, because a lone ring's tip is moved
        // closer to the centre below.
        List<ItemData> myEquipData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
        ItemData leftData = null;
        ItemData rightData = null;
        bool hasLeftRing = false;
        bool hasRightRing = false;
        foreach (ItemData pair in myEquipData)
        {
            if (pair.Pos == (int)eEquipType.Ring1)
            {
                hasLeftRing = true;
            }

            if (pair.Pos == (int)eEquipType.Ring2)
            {
                hasRightRing = true;
            }
        }

        // Each equipped item with static data, a valid Pos and the same EquipType is compared.
        // Types outside the switch open no comparison.
        foreach (ItemData pair in myEquipData)
        {
            EquipContent myEquip = HolderManager.m_EquipHolder.GetStaticInfo(pair.ItemID);
            if (myEquip == null)
            {
                continue;
            }

            if (pair.Pos == (int)eEquipType.Invalid)
            {
                continue;
            }
            if (staticData.EquipType == myEquip.EquipType)
            {
                switch ((eEquipType)staticData.EquipType)
                {
                    case eEquipType.Head:
                    case eEquipType.Foot:
                    case eEquipType.Necklace:
                    case eEquipType.Hallows:
                        {
                            // The tip opens on the side away from the mouse. For example, on a
                            // 1920-wide screen, x = 500 is in the left half, so posIndex 1 places
                            // it right of centre; otherwise it uses -1.
                            Vector3 mPos = Input.mousePosition;
                            int leftPosIndex = 0;

                            if (mPos.x <= Screen.width / 2f)
                            {
                                leftPosIndex = 1;
                            }
                            else
                            {
                                leftPosIndex = -1;
                            }

                            leftData = pair;
                            SingletonObject<ItemTipsLeftMediator>.GetInst().Open(delegate
                            {
                                SingletonObject<ItemTipsLeftMediator>.GetInst().SetItemInfo(leftData, false, leftPosIndex);
                                SingletonObject<ItemTipsLeftMediator>.GetInst().SetHasEquip(Common.GetText(2000103));

                            });
                        }
                        break;
                   
                    case eEquipType.Ring:
                        {
                            Vector3 mPos = Input.mousePosition;
                            int leftPosIndex = 0;
                            int rightPosIndex = 0;

                            // Rings split the screen into thirds. On a 1920-wide screen, x up to
                            // 640 gives 1 and 2, x of 1280 or more gives -2 and -1, and anything
                            // between gives -1 and 1.
                            if(mPos.x<=Screen.width/3f)
                            {
                                leftPosIndex = 1;
                                rightPosIndex = 2;
                            }
                            else if(mPos.x>=Screen.width*2/3f)
                            {
                                leftPosIndex = -2;
                                rightPosIndex = -1;
                            }
                            else
                            {
                                leftPosIndex = -1;
                                rightPosIndex = 1;
                            }

                            // Ring1 opens in the left mediator and Ring2 in the right, each
                            // labelled with its own slot text.
                            if (pair.Pos == (int)eEquipType.Ring1)
                            {
                                leftData = pair;
                                // With no right ring, the left ring's tip moves from -2 to -1, so
                                // a single tip sits next to the main one instead of at the edge.
                                if(!hasRightRing&&leftPosIndex==-2)
                                {
                                    leftPosIndex = -1;
                                }
                                SingletonObject<ItemTipsLeftMediator>.GetInst().Open(delegate
                                {
                                    SingletonObject<ItemTipsLeftMediator>.GetInst().SetItemInfo(leftData, false, leftPosIndex);
                                    SingletonObject<ItemTipsLeftMediator>.GetInst().SetHasEquip(Common.GetText(2000103) + "(" + Common.GetText(2000104) + ")");
                                });
                            }
                            else if (pair.Pos == (int)eEquipType.Ring2)
                            {
                                rightData = pair;
                                // Mirror of the left case: a lone right ring moves from 2 to 1.
                                if(!hasLeftRing&&rightPosIndex==2)
                                {
                                    rightPosIndex = 1;
                                }
                                SingletonObject<ItemTipsRightMediator>.GetInst().Open(delegate
                                {
                                    SingletonObject<ItemTipsRightMediator>.GetInst().SetItemInfo(rightData, false, rightPosIndex);
                                    SingletonObject<ItemTipsRightMediator>.GetInst().SetHasEquip(Common.GetText(2000103) + "(" + Common.GetText(2000105) + ")");
                                });
                            }
                        }
                        break;
                    
                }                
            }
        }
    }

    /// <summary>
    /// Orders attributes by ascending key. Comparing instead of subtracting keeps the sign correct
    /// even for keys whose difference would overflow int.
    /// </summary>
    private int CompareAttr(ItemAttr a, ItemAttr b)
    {
        if (a.Key > b.Key)
            return 1;
        if (a.Key < b.Key)
            return -1;
        return 0;
    }

    /// <summary>
    /// The attribute host is cleared after the base release, so no rows remain the next time the
    /// panel opens.
    /// </summary>
    protected override void Release()
    {
        base.Release();
        if (m_dynamicComponent != null)
        {
            m_dynamicComponent.ClearItem();
        }
    }





}
