/*
 * Provides an in-game debug console. OnGUI draws a GM toggle button, and while the panel is open
 * it also draws a text field and a Send button that passes the typed text to SendGMCommand.
 * SendGMCommand picks one action by testing the text with Contains against a fixed series of slash
 * keywords, then splits the text on spaces and reads numeric arguments by position. Each action
 * edits shared game state directly through SingletonObject<T>.GetInst() managers and the
 * HolderManager config tables. The static Super routine bundles many of those edits, and
 * CreateMonster spawns monsters next to the avatar.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour, so Unity calls OnGUI on it; it has to sit on an active GameObject for the panel
/// to appear.
/// </summary>
public class GMCommand : MonoBehaviour
{
    /// <summary>
    /// Panel visibility, flipped by the GM button and kept across frames; while it is false only
    /// the GM button is drawn.
    /// </summary>
    bool m_bShowPanel = false;
    /// <summary>
    /// Holds the text field contents between frames. It is not cleared after Send, so pressing Send
    /// again repeats the same command.
    /// </summary>
    string m_sCommand = string.Empty;

    //TimeScale
    public bool enableTimeScale = false;
    /// <summary>
    /// As public fields Unity serializes these, so values set in the Inspector replace the
    /// initializers.
    /// </summary>
    public float TimeScale = 1.0f;

    /// <summary>
    /// Unity's immediate-mode GUI callback, which can run several times per frame. Controls are
    /// redrawn on every call, and GUI.Button returns true only on the call that handles the click.
    /// </summary>
    void OnGUI()
    {
        // GM toggle in the top-left 60x30 corner; the text field and Send button are laid out to
        // its right at x 60 and x 360.
        if (GUI.Button(new Rect(0, 0, 60, 30), "GM"))
        {
            m_bShowPanel = !m_bShowPanel;
        }
        // Returning here skips drawing the field, but m_sCommand keeps whatever was typed while
        // the panel is hidden.
        if (!m_bShowPanel)
        {
            return;
        }
        // Gives the next control, the text field, a name so it can be addressed by name, for
        // example with GUI.FocusControl.
        GUI.SetNextControlName("GMCommand");
        // GUI.TextField returns the edited string, so this assignment is what keeps the
        // keystrokes.
        m_sCommand = GUI.TextField(new Rect(60, 0, 300, 30), m_sCommand);
        if (GUI.Button(new Rect(360, 0, 60, 30), "Send"))
        {
            // Runs the command immediately inside OnGUI; the panel stays open afterwards.
            SendGMCommand();
        }
    }

    /// <summary>
    /// Runs the first branch whose keyword appears anywhere in the text, so branch order decides
    /// overlapping keywords: "/spaceequip" is tested before "/space", both before "/sp",
    /// "/reddiamond" before "/red", and "/unlockhero" before "/unlock". Arguments come from
    /// splitting on single spaces: token 0 is the keyword and later tokens are read by index after
    /// a length check that returns silently when too few are given. Text that matches no keyword
    /// falls through every test and does nothing.
    /// </summary>
    void SendGMCommand()
    {
        if (m_sCommand.Contains("/allitem"))
        {
            // Fills the bag from the item config table, giving each entry 99999 copies except
            // those skipped below.
            Dictionary<int, ItemContent> itemDict = HolderManager.m_ItemHolder.GetDict();
            foreach (KeyValuePair<int, ItemContent> pair in itemDict)
            {
                // Entries with Sort 16, as the existing comment marks them, are left out of the
                // grant.
                if (pair.Value.Sort == 16) continue; //礼包
                int itemID = pair.Key;
                int itemNum = 99999;
                // Unlike /item, passes false as the fourth argument.
                SingletonObject<ItemManager>.GetInst().AddItem(itemID, itemNum, string.Empty, false);
            }
        }
        else if (m_sCommand.Contains("/maxbag"))
        {
            // Fixed value; no argument is read.
            SingletonObject<ItemManager>.GetInst().ExtraBagNum = 1000;
        }
        else if (m_sCommand.Contains("/item"))
        {
            // Expects "/item <id> <count>". For example, "/item 1001 5" gives tokens
            // ["/item","1001","5"] and adds five of item 1001; fewer than three tokens returns.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 2) return;
            int itemID = MyConvert.ToInt32(commands[1]);
            int itemNum = MyConvert.ToInt32(commands[2]);
            SingletonObject<ItemManager>.GetInst().AddItem(itemID, itemNum, string.Empty);
        }
        else if (m_sCommand.Contains("/wenshen"))
        {
            // Grants one copy of every config item whose Sort is 12.
            Dictionary<int, ItemContent> itemDict = HolderManager.m_ItemHolder.GetDict();
            foreach (KeyValuePair<int, ItemContent> pair in itemDict)
            {
                if (pair.Value.Sort == 12)
                {
                    SingletonObject<ItemManager>.GetInst().AddItem(pair.Key, 1, string.Empty);
                }
            }
        }
        else if (m_sCommand.Contains("/delitem"))
        {
            // Expects "/delitem <id>". The ID is looked up in the bag with FindItem, and that
            // result is passed to RemoveItem.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            int itemID = MyConvert.ToInt32(commands[1]);
            ItemData itemData = SingletonObject<ItemManager>.GetInst().FindItem(itemID);
            SingletonObject<ItemManager>.GetInst().RemoveItem(itemData);
        }
        else if (m_sCommand.Contains("/extraattr"))
        {
            // Expects "/extraattr <type> <value>". The integer type is cast straight to eTechAttr,
            // so it must match one of that enum's underlying values.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 2) return;
            int attrType = MyConvert.ToInt32(commands[1]);
            int attrValue = MyConvert.ToInt32(commands[2]);
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddExtraAttr((eTechAttr)attrType, attrValue);
        }
        else if (m_sCommand.Contains("/equip"))
        {
            // Expects "/equip <id> <n>". The two numbers go to CreateEquip as its second and third
            // arguments, with 7 as the first, and the result is added with AddEquip.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 2) return;
            int itemID = MyConvert.ToInt32(commands[1]);
            int itemNum = MyConvert.ToInt32(commands[2]);

            ItemData itemData = SingletonObject<ItemManager>.GetInst().CreateEquip(7, itemID, itemNum, false, 0, null);
            SingletonObject<ItemManager>.GetInst().AddEquip (itemData);
        }
        else if (m_sCommand.Contains("/spaceequip"))
        {
            // Same argument layout and the same CreateEquip and AddEquip calls as /equip. It has
            // to be tested before /space, whose keyword it contains.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 2) return;
            int itemID = MyConvert.ToInt32(commands[1]);
            int itemNum = MyConvert.ToInt32(commands[2]);

            ItemData itemData = SingletonObject<ItemManager>.GetInst().CreateEquip(7, itemID, itemNum, false, 0, null);
            SingletonObject<ItemManager>.GetInst().AddEquip(itemData);
        }
        else if (m_sCommand.Contains("/space"))
        {
            // Sets both CDNData odds to 10000; no arguments.
            CDNData.SpaceEventOdds = 10000;
            CDNData.SpaceShopOdds = 10000;
        }
        else if (m_sCommand.Contains("/exp"))
        {
            // Expects "/exp <amount>", passed to AddExp with true as the second argument.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            int exp = MyConvert.ToInt32(commands[1]);
            SingletonObject<AvatarDataManager>.GetInst().AddExp(exp, true);
        }
        else if (m_sCommand.Contains("/monster"))
        {
            // Split always yields at least one token, so this guard never returns. The tokens
            // after the keyword are copied into a new array for CreateMonster.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 0) return;
            string[] strMonsterArgs = new string[commands.Length - 1];
            for (int i = 1, end = commands.Length; i < end; ++i)
            {
                strMonsterArgs[i - 1] = commands[i];
            }

            // Unlike the other branches, this requires token 0 to be exactly "/monster". Text such
            // as "/monsterx 3 1" enters this branch but does nothing.
            if (commands[0].Equals("/monster"))
            {
                CreateMonster(strMonsterArgs);
            }
        }
        else if (m_sCommand.Contains("/sp"))
        {
            // Expects "/sp <points>" and overwrites LeftSkillPoint rather than adding to it. It is
            // reached only when no earlier keyword such as "/space" matched.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            int sp = MyConvert.ToInt32(commands[1]);
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSkillPoint = sp;
        }
        else if (m_sCommand.Contains("/lv"))
        {
            // Expects "/lv <n>". UpdateAvatarCard follows LevelUp so the avatar card is rebuilt
            // from the new level.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            int lvUp = MyConvert.ToInt32(commands[1]);
            SingletonObject<AvatarDataManager>.GetInst().LevelUp(lvUp);
            SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
        }
        else if (m_sCommand.Contains("/mercenaryexp"))
        {
            // Expects "/mercenaryexp <amount>"; it does nothing when GetCurrFightMercenary returns
            // null.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            int addExp = MyConvert.ToInt32(commands[1]);
            MercenaryData mercenaryData = SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary();
            if (mercenaryData != null)
            {
                SingletonObject<MercenaryManager>.GetInst().AddMercenaryExp(mercenaryData, addExp);
            }
        }
        else if (m_sCommand.Contains("/win"))
        {
            // Ends the current battle through BattleScene.GameOver with true.
            SingletonObject<BattleScene>.GetInst().GameOver(true);
        }
        else if (m_sCommand.Contains("/cleardata"))
        {
            // Deletes every key stored through MyPlayerPref.
            MyPlayerPref.DeleteAll();
        }
        else if (m_sCommand.Contains("/diamond"))
        {
            // Expects "/diamond <n>" and overwrites the balance, whereas /gold adds through
            // AddGold.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            int diamond = MyConvert.ToInt32(commands[1]);
            SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond = diamond;
        }
        else if (m_sCommand.Contains("/reddiamond"))
        {
            // Matched before /red, whose keyword it contains; overwrites RedDiamond with the given
            // value.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            int reddiamond = MyConvert.ToInt32(commands[1]);
            SingletonObject<AvatarDataManager>.GetInst().ForverData.RedDiamond = reddiamond;
        }
        else if (m_sCommand.Contains("/gold"))
        {
            // Expects "/gold <n>"; the amount is added rather than assigned.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            int gold = MyConvert.ToInt32(commands[1]);
            SingletonObject<AvatarDataManager>.GetInst().AddGold(gold);
        }
        else if (m_sCommand.Contains("/cost"))
        {
            // These three cost totals are strings, so the large value is written as text.
            SingletonObject<AvatarDataManager>.GetInst().ForverData.CostGold = "10000000000000000";
            SingletonObject<AvatarDataManager>.GetInst().ForverData.CostDiamond = "10000000000000000";
            SingletonObject<AvatarDataManager>.GetInst().ForverData.CostRedDiamond = "10000000000000000";
        }
        else if (m_sCommand.Contains("/unlockhero"))
        {
            // Expects "/unlockhero <heroId>". Builds one UnLockheroData from the UnlockHero
            // section of ForverData.gameDataStr, sets level 1, the ID and IsNewPlayer 1, then adds
            // it.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            int heros = MyConvert.ToInt32(commands[1]);
            UnLockheroData baseData = new UnLockheroData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
            baseData.HeroLevel = 1;
            baseData.PlayerID = heros;
            baseData.IsNewPlayer = 1;
            SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(baseData);
        }
        else if (m_sCommand.Contains("/unlock"))
        {
            // Marks every challenge in the config table as succeeded.
            Dictionary<int, ChallengeContent> challengeDict = HolderManager.m_ChallengeHolder.GetDict();
            foreach(KeyValuePair<int, ChallengeContent> pair in challengeDict)
            {
                SingletonObject<AvatarDataManager>.GetInst().ForverData.SetChallengeSuccess(pair.Key);
            }
            // Sets the tower floor to 39 here, while Super sets 29.
            SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerFloor = 39;
            // Unlocks the 16 hero IDs 10101 through 10116; the upper bound 10117 is excluded.
            for (int i = 10101; i < 10117; i++)
            {
                UnLockheroData baseData = new UnLockheroData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
                baseData.HeroLevel = 1;
                baseData.PlayerID = i;
                baseData.IsNewPlayer = 1;
                SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(baseData);
            }
            // Activates every rune key in the fuwen config table.
            Dictionary<int, FuwenContent> fuwenDict = HolderManager.m_FuwenHolder.GetDict();
            foreach (KeyValuePair<int, FuwenContent> pair in fuwenDict)
            {
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddActiveFuwen(pair.Key);
            }
        }
        else if (m_sCommand.Contains("/skill"))
        {
            // Expects "/skill <skillUpId> <level>" and always puts the skill at Pos 0; /learnskill
            // takes the position as a third argument.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 2) return;
            int skillupID = MyConvert.ToInt32(commands[1]);
            int level = MyConvert.ToInt32(commands[2]);
            SkillData baseData = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
            baseData.Level = level;
            baseData.SkillUpID = skillupID;
            baseData.Pos = 0;
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(baseData);
        }
        else if (m_sCommand.Contains("/lottery"))
        {
            // Expects "/lottery <n>" and adds it to LotteryMoney, so a negative value lowers the
            // total.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            int plus = MyConvert.ToInt32(commands[1]);
            SingletonObject<AvatarDataManager>.GetInst().ForverData.LotteryMoney += plus;
        }
        else if (m_sCommand.Contains("/forver"))
        {
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            // Stores one less than the typed value: "/forver 10" sets ForverFloor to 9.
            int floor = MyConvert.ToInt32(commands[1]);
            SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor = floor - 1;
        }
        else if (m_sCommand.Contains("/difficulty"))
        {
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            // Expects "/difficulty <n>", stored as given.
            int difficulty = MyConvert.ToInt32(commands[1]);
            SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty = difficulty;
        }
        else if (m_sCommand.Contains("/cyan"))
        {
            // Creates one destiny equip with argument 100 and adds it with AddItem rather than
            // AddEquip.
            ItemData itemData = SingletonObject<ItemManager>.GetInst().CreateDestinyEquip(100);

            SingletonObject<ItemManager>.GetInst().AddItem(itemData);
        }
        else if (m_sCommand.Contains("/red"))
        {
            // Accepts "/red <level>" for one drop or "/red <from> <to>" for a range; any other
            // token count does nothing.
            string[] commands = m_sCommand.Split(' ');

            if (commands.Length == 2)
            {
                int level = MyConvert.ToInt32(commands[1]);
                ItemData itemData = SingletonObject<ItemManager>.GetInst().MapDropEquip(level, 7, true);

                SingletonObject<ItemManager>.GetInst().AddEquip(itemData);
            }
            else if (commands.Length == 3)
            {
                int level = MyConvert.ToInt32(commands[1]);
                int end = MyConvert.ToInt32(commands[2]);

                // The upper bound is excluded: "/red 10 13" creates equips for levels 10, 11 and
                // 12, and from >= to creates none.
                for (int i = level; i < end; ++i)
                {
                    ItemData itemData = SingletonObject<ItemManager>.GetInst().MapDropEquip(i, 7, true);
                    SingletonObject<ItemManager>.GetInst().AddEquip(itemData);
                }
            }
        }
        else if (m_sCommand.Contains("/learnskill"))
        {
            // Expects "/learnskill <skillUpId> <level> <pos>", which needs four tokens.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 3) return;
            int skillupID = MyConvert.ToInt32(commands[1]);
            int level = MyConvert.ToInt32(commands[2]);
            int pos = MyConvert.ToInt32(commands[3]);
            SkillData baseData = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
            baseData.Level = level;
            baseData.SkillUpID = skillupID;
            baseData.Pos = pos;
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(baseData);
        }
        else if (m_sCommand.Contains("/super"))
        {
            // Runs the bundled grant in Super; no arguments.
            Super();
        }
        else if (m_sCommand.Contains("/weaponexp"))
        {
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            // Expects "/weaponexp <amount>", passed to WeaponManager.AddWeaponExp.
            int exp = MyConvert.ToInt32(commands[1]);
            SingletonObject<WeaponManager>.GetInst().AddWeaponExp(exp);
        }
        else if (m_sCommand.Contains("/weaponquality"))
        {
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            int quality = MyConvert.ToInt32(commands[1]);
            // The int is cast to byte without a check, so in C#'s default unchecked context a
            // value of 300 becomes 44.
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponQuality = (byte)quality;
        }
        else if (m_sCommand.Contains("/weaponchallenge"))
        {
            // Marks the weapon challenge as done and adds a fixed 5000000 weapon experience.
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponChallengeSuccess = 1;
            SingletonObject<WeaponManager>.GetInst().AddWeaponExp(5000000);
        }
        else if (m_sCommand.Contains("/mainstory"))
        {
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            // Expects "/mainstory <id>", assigned to MainStoryID as given.
            int maxStoryID = MyConvert.ToInt32(commands[1]);
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MainStoryID = maxStoryID;
        }
        else if (m_sCommand.Contains("/droprate"))
        {
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 1) return;
            // Expects "/droprate <n>", assigned to ExtraDropRate.
            int dropRate = MyConvert.ToInt32(commands[1]);
            SingletonObject<AvatarDataManager>.GetInst().ForverData.ExtraDropRate = dropRate;
        }
        else if (m_sCommand.Contains("/clearitem"))
        {
            // SaveItem runs after Clear, so whatever it saves reflects the emptied collection.
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData.Clear();
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SaveItem();
        }
        else if (m_sCommand.Contains("/accountlocked"))
        {
            // Writes fixed flag values: IsAccountLocked 0 here, TotalPayState 0 below, and
            // IsWhiteAccount 1 further down.
            SingletonObject<AvatarDataManager>.GetInst().ForverData.IsAccountLocked = 0;
        }
        else if (m_sCommand.Contains("/paystate"))
        {
            SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPayState = 0;
        }
        else if (m_sCommand.Contains("/bestequip"))
        {
            string[] commands = m_sCommand.Split(' ');
            // Expects "/bestequip <id> <quality> <fumoId> <growthId> <colors> [extraSkill3]",
            // which needs at least six tokens; for example "/bestequip 31610001 8 1000 1002
            // 4~4~4".
            if (commands.Length <= 5) return;
            // Runs once the token count check passes, before any argument is read.
            SingletonObject<FuwenManager>.GetInst().ForceActiveEquipFuwen();

            int itemID = MyConvert.ToInt32(commands[1]);
            byte quality = MyConvert.ToByte(commands[2]);
            int fumoID = MyConvert.ToInt32(commands[3]);
            int growthID = MyConvert.ToInt32(commands[4]);
            // The colour token is split on '~', so "4~4~4" yields three bytes and the array length
            // follows the number of colours given.
            string[] strs = MyConvert.ToString(commands[5]).Split('~');
            byte[] fuwenColorArray = new byte[strs.Length];
            for (int i = 0; i < strs.Length; i++)
            {
                fuwenColorArray[i] = MyConvert.ToByte(strs[i]);
            }

            ItemData itemData = SingletonObject<ItemManager>.GetInst().CreateSpecifiedEquip(itemID, quality, fumoID, growthID, fuwenColorArray);
            // Flags the item as special and locked before it is added.
            itemData.IsSpecial = 1;
            itemData.IsLocked = 1;
            // A seventh token, when present, sets ExtraSkill3.
            if (commands.Length >= 7)
            {
                itemData.ExtraSkill3 = MyConvert.ToInt32(commands[6]);
            }

            SingletonObject<ItemManager>.GetInst().AddEquip(itemData);
        }
        else if (m_sCommand.Contains("/bestmercenary"))
        {
            // Expects "/bestmercenary <id> <skill~skill~...>". For example, "/bestmercenary 5
            // 101~102" passes id 5 with skills [101, 102] to SpecialMercenary.
            string[] commands = m_sCommand.Split(' ');
            if (commands.Length <= 2) return;
            int itemID = MyConvert.ToInt32(commands[1]);
            string[] strs = MyConvert.ToString(commands[2]).Split('~');
            List<int> skillList = new List<int>();
            foreach(string str in strs)
            {
                skillList.Add(MyConvert.ToInt32(str));
            }
            SingletonObject<MercenaryManager>.GetInst().SpecialMercenary(itemID, skillList);
        }
        else if (m_sCommand.Contains("/changemercenaryskill"))
        {
            string[] commands = m_sCommand.Split(' ');
            // Needs "/changemercenaryskill <skill~skill~...>" and an active fight mercenary;
            // otherwise it returns.
            if (commands.Length < 2) return;
            MercenaryData mercenaryData = SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary();
            if (mercenaryData == null) return;
            // The old inactive skills are cleared first, so the list given fully replaces them.
            mercenaryData.ClearUnActiveSkill();
            string[] strs = MyConvert.ToString(commands[1]).Split('~');
            foreach (string str in strs)
            {
                mercenaryData.AddUnActiveSkill(MyConvert.ToInt32(str), false);
            }
            // Saved once, after all the skills are added.
            mercenaryData.SaveUnActiveSkill();
        }
        else if (m_sCommand.Contains("/whiteaccount"))
        {
            SingletonObject<AvatarDataManager>.GetInst().ForverData.IsWhiteAccount = 1;
        }
        else
        {
            // A second chain under the final else, evaluated only when none of the keywords above
            // matched; the first match still wins.
            if (m_sCommand.Contains("/maxbook"))
            {
                // Tops up each of the three book counts to the character card's ATTR_MAX_BOOK_NUM
                // by adding the difference. With a max of 50 and 20 strength books, AddStrength
                // receives 30; if the current count is above the max, the difference is negative.
                SingletonObject<AvatarDataManager>.GetInst().AddStrength(0, (int)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAX_BOOK_NUM) - SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.StrengthBookNum);
                SingletonObject<AvatarDataManager>.GetInst().AddAgility(0, (int)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAX_BOOK_NUM) - SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AgilityBookNum);
                SingletonObject<AvatarDataManager>.GetInst().AddIntelligence(0, (int)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAX_BOOK_NUM) - SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.IntelligenceBookNum);
            }
            else if (m_sCommand.Contains("/maxweapon"))
            {
                // Resets weapon experience and sets quality 7, then refreshes the active skill and
                // rebuilds the avatar card so the new weapon state shows.
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponExp = 0;
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponQuality = 7;
                SingletonObject<WeaponManager>.GetInst().ReplaceActiveSkill();
                SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
            }
            else if (m_sCommand.Contains("/tujian"))
            {
                // Raises every collection entry in the config to quality 7, creating the entries
                // the avatar lacks. Unlike the same step in Super, existing entries are also
                // upgraded.
                List<CollectData> collectData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.CollectData;
                Dictionary<int, CollectContent> collectDic = HolderManager.m_CollectHolder.GetDict();
                foreach (KeyValuePair<int, CollectContent> pair in collectDic)
                {
                    CollectData data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetCollectData(pair.Key);
                    if (data == null)
                    {
                        data = new CollectData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Collect));
                        data.CollectID = pair.Key;
                        data.Quality = 7;
                        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddCollect(data);
                    }
                    else
                    {
                        data.Quality = 7;
                    }
                }
            }
            else if (m_sCommand.Contains("/repair"))
            {
                // Expects "/repair <enterSkillUpId>". Rebuilds the skill list in three steps: drop
                // some skills, relearn the character's starting skills, then add the given skill
                // at level 1.
                string[] commands = m_sCommand.Split(' ');
                if (commands.Length <= 1) return;
                int enterSkillUpID = MyConvert.ToInt32(commands[1]);
                List<SkillData> skillDatas = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
                List<SkillData> removeSkillDatas = new List<SkillData>();
                // Skills to drop (no SkillUp config row, or SkillType 1) are collected first and
                // removed in a second loop, because removing from a List while enumerating it with
                // foreach throws InvalidOperationException.
                foreach (SkillData skillData in skillDatas)
                {
                    SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(skillData.SkillUpID);
                    if (skillUpContent == null || skillUpContent.SkillType == 1)
                    {
                        removeSkillDatas.Add(skillData);
                    }
                }
                foreach (SkillData removeData in removeSkillDatas)
                {
                    skillDatas.Remove(removeData);
                }

                //学习角色技能
                int playerID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
                PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);
                // With PlayerID 0 no starting skills are added. Otherwise each skill in the
                // player's SkillList goes in at level 80 with Pos equal to its index, so the third
                // entry gets Pos 2.
                if (playerID != 0)
                {
                    List<int> initSkillList = playerContent.SkillList;
                    for (int i = 0, end = initSkillList.Count; i < end; ++i)
                    {
                        SkillData skillData = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
                        skillData.SkillUpID = initSkillList[i];
                        skillData.Level = 80;
                        skillData.IsNewSkill = false;
                        skillData.Pos = i;
                        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(skillData);
                    }
                }
                // Refreshes the weapon's active skill after the starting skills are in place and
                // before the entered skill is added at Pos 0.
                SingletonObject<WeaponManager>.GetInst().ReplaceActiveSkill();

                SkillData enterSkillData = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
                enterSkillData.SkillUpID = enterSkillUpID;
                enterSkillData.Level = 1;
                enterSkillData.Pos = 0;
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(enterSkillData);
            }
            else if (m_sCommand.Contains("/camera"))
            {
                string[] commands = m_sCommand.Split(' ');
                if (commands.Length <= 1) return;
                // Expects "/camera <index>". The int is cast to uint, so a negative value wraps to
                // a large number: -1 becomes 4294967295.
                int idx = MyConvert.ToInt32(commands[1]);
                // Passes the avatar's GameObject as the follow target with smooth follow.
                SingletonObject<CCamera>.GetInst().SetCameraEffect((uint)idx, null, null, SingletonObject<Avatar>.GetInst().GetTransform().gameObject, eCAMERAFOLLOW.SMOOTH, true, true);
            }
            else if (m_sCommand.Contains("/wslv"))
            {
                // Fixed value of 50; no argument.
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenLevel = 50;
            }
            else if (m_sCommand.Contains("/clearwenshen"))
            {
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenData.Clear();
            }
            else if (m_sCommand.Contains("/soul"))
            {
                // Expects "/soul <n>", assigned to WenshenSoul.
                string[] commands = m_sCommand.Split(' ');
                if (commands.Length <= 1) return;
                int soul = MyConvert.ToInt32(commands[1]);
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenSoul = soul;
            }
            else if (m_sCommand.Contains("/friendship"))
            {
                // Expects "/friendship <n>", assigned to Friendship.
                string[] commands = m_sCommand.Split(' ');
                if (commands.Length <= 1) return;
                int friendship = MyConvert.ToInt32(commands[1]);
                SingletonObject<AvatarDataManager>.GetInst().ForverData.Friendship = friendship;
            }
            else if (m_sCommand.Contains("/challenge"))
            {
                // Expects "/challenge <id>"; IDs with no config row do nothing.
                string[] commands = m_sCommand.Split(' ');
                if (commands.Length <= 1) return;
                int challengeID = MyConvert.ToInt32(commands[1]);
                ChallengeContent challengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(challengeID);
                if (challengeContent != null)
                {
                    // Records the player's home position before the state jump.
                    SingletonObject<HomeScene>.GetInst().RecordPlayerPosition();
                    // Jumps from Home to Battle. The callback enters the battle map of the chosen
                    // challenge and captures challengeContent for that purpose.
                    SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Home, eGameState.Battle, () =>
                    {
                        SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((uint)challengeContent.MapID, true);
                    }, true, "0");
                    // CurrChallengeID is set right after JumpTo returns, not inside the callback.
                    SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID = challengeContent.Key;
                }
            }
        }
    }

    /// <summary>
    /// Static, so it can be called without a GMCommand instance. It edits avatar and permanent data
    /// through AvatarDataManager, equips six items through ItemManager, and ends with
    /// UpdateAvatarCard so the card is rebuilt after every change.
    /// </summary>
    public static void Super()
    {
        //开启所有的关卡
        Dictionary<int, ChallengeContent> challengeDict = HolderManager.m_ChallengeHolder.GetDict();
        foreach (KeyValuePair<int, ChallengeContent> pair in challengeDict)
        {
            SingletonObject<AvatarDataManager>.GetInst().ForverData.SetChallengeSuccess(pair.Key);
        }
        // Sets TowerFloor to 29, unlike /unlock, which sets 39.
        SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerFloor = 29;
        SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpLevel = 120;
        SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectDefenceLevel = 120;
        SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpRateLevel = 120;
        // These book counts of 1000 are overwritten with 10000 near the end of the method.
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.StrengthBookNum = 1000;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AgilityBookNum = 1000;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.IntelligenceBookNum = 1000;
        // Adds extra attributes: 10000 to each of strength, agility and intelligence, and 100000
        // to max HP.
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE, 10000);
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddExtraAttr(eTechAttr.TECH_ATTR_AGILITY_VALUE, 10000);
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddExtraAttr(eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE, 10000);
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddExtraAttr(eTechAttr.TECH_ATTR_MAXHP_VALUE, 100000);

        //开启武器
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponExp = 0;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponQuality = 7;
        // Called after WeaponQuality is set to 7.
        SingletonObject<WeaponManager>.GetInst().ReplaceActiveSkill();
        //开启所有符文
        Dictionary<int, FuwenContent> fuwenDict = HolderManager.m_FuwenHolder.GetDict();
        foreach (KeyValuePair<int, FuwenContent> pair in fuwenDict)
        {
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddActiveFuwen(pair.Key);
        }
        //角色加点到100
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraLevel = 100;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraSkillLevel = 50;
        // The level gain requested is GetMaxLevel(), read after ExtraLevel and ExtraSkillLevel are
        // raised.
        int lvUp = SingletonObject<AvatarDataManager>.GetInst().GetMaxLevel();
        SingletonObject<AvatarDataManager>.GetInst().LevelUp(lvUp);

        //开启神装
        byte[] fuwenColorArray = new byte[9];
        for (int i = 0; i < 9; ++i)
        {
            fuwenColorArray[i] = 4;
        }
        // Each of the first five items follows the same pattern: create with quality 8, fumo 1000
        // and its own growth ID, set HasHole, JewelID and IsSpecial, run FumoEquip ten times, then
        // equip into a slot. The slots used, in order, are 2, 3, 1, 5 and 4.
        ItemData itemData = SingletonObject<ItemManager>.GetInst().CreateSpecifiedEquip(31610001, 8,  1000, 1002, fuwenColorArray);
        itemData.HasHole = 1;
        itemData.JewelID = 44000003;
        itemData.IsSpecial = 1;
        for (int i = 0; i < 10; ++i)
        {
            SingletonObject<ItemManager>.GetInst().FumoEquip(itemData);
        }
        SingletonObject<ItemManager>.GetInst().DoEquip(itemData, 2);

        fuwenColorArray[0] = 4;
        fuwenColorArray[1] = 4;
        fuwenColorArray[2] = 4;
        fuwenColorArray[3] = 4;
        fuwenColorArray[4] = 4;
        fuwenColorArray[5] = 4;
        fuwenColorArray[6] = 4;
        fuwenColorArray[7] = 4;
        fuwenColorArray[8] = 4;

        itemData = SingletonObject<ItemManager>.GetInst().CreateSpecifiedEquip(31610002, 8,  1000, 1005, fuwenColorArray);
        itemData.HasHole = 1;
        itemData.JewelID = 44000012;
        itemData.IsSpecial = 1;
        for (int i = 0; i < 10; ++i)
        {
            SingletonObject<ItemManager>.GetInst().FumoEquip(itemData);
        }
        SingletonObject<ItemManager>.GetInst().DoEquip(itemData, 3);

        fuwenColorArray[0] = 4;
        fuwenColorArray[1] = 4;
        fuwenColorArray[2] = 4;
        fuwenColorArray[3] = 4;
        fuwenColorArray[4] = 4;
        fuwenColorArray[5] = 4;
        fuwenColorArray[6] = 4;
        fuwenColorArray[7] = 4;
        fuwenColorArray[8] = 4;
        itemData = SingletonObject<ItemManager>.GetInst().CreateSpecifiedEquip(31610003, 8,  1000, 1011, fuwenColorArray);
        itemData.HasHole = 1;
        itemData.JewelID = 44000018;
        itemData.IsSpecial = 1;
        for (int i = 0; i < 10; ++i)
        {
            SingletonObject<ItemManager>.GetInst().FumoEquip(itemData);
        }
        SingletonObject<ItemManager>.GetInst().DoEquip(itemData, 1);

        fuwenColorArray[0] = 4;
        fuwenColorArray[1] = 4;
        fuwenColorArray[2] = 4;
        fuwenColorArray[3] = 4;
        fuwenColorArray[4] = 4;
        fuwenColorArray[5] = 4;
        fuwenColorArray[6] = 4;
        fuwenColorArray[7] = 4;
        fuwenColorArray[8] = 4;
        itemData = SingletonObject<ItemManager>.GetInst().CreateSpecifiedEquip(31610004, 8,  1000, 1001, fuwenColorArray);
        itemData.HasHole = 1;
        itemData.JewelID = 44000021;
        itemData.IsSpecial = 1;
        for (int i = 0; i < 10; ++i)
        {
            SingletonObject<ItemManager>.GetInst().FumoEquip(itemData);
        }
        SingletonObject<ItemManager>.GetInst().DoEquip(itemData, 5);

        fuwenColorArray[0] = 4;
        fuwenColorArray[1] = 4;
        fuwenColorArray[2] = 4;
        fuwenColorArray[3] = 4;
        fuwenColorArray[4] = 4;
        fuwenColorArray[5] = 4;
        fuwenColorArray[6] = 4;
        fuwenColorArray[7] = 4;
        fuwenColorArray[8] = 4;
        itemData = SingletonObject<ItemManager>.GetInst().CreateSpecifiedEquip(31610005, 8, 1000, 1014, fuwenColorArray);
        itemData.HasHole = 1;
        itemData.JewelID = 44000024;
        itemData.IsSpecial = 1;
        for (int i = 0; i < 10; ++i)
        {
            SingletonObject<ItemManager>.GetInst().FumoEquip(itemData);
        }
        SingletonObject<ItemManager>.GetInst().DoEquip(itemData, 4);

        fuwenColorArray[0] = 43;
        fuwenColorArray[1] = 43;
        fuwenColorArray[2] = 43;
        fuwenColorArray[3] = 43;
        fuwenColorArray[4] = 43;
        fuwenColorArray[5] = 43;
        fuwenColorArray[6] = 43;
        fuwenColorArray[7] = 43;
        fuwenColorArray[8] = 43;
        // The sixth item uses colour 43, skips the FumoEquip loop and goes into slot 6.
        itemData = SingletonObject<ItemManager>.GetInst().CreateSpecifiedEquip(31610006, 8, 1000, 1037, fuwenColorArray);
        itemData.HasHole = 1;
        itemData.JewelID = 44000006;
        itemData.IsSpecial = 1;
        SingletonObject<ItemManager>.GetInst().DoEquip(itemData, 6);

        //开启神技
        SkillData enterSkillData = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
        enterSkillData.Level = 80;
        enterSkillData.SkillUpID = 900001;
        enterSkillData.Pos = 0;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(enterSkillData);
        enterSkillData = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
        enterSkillData.Level = 80;
        enterSkillData.SkillUpID = 900006;
        enterSkillData.Pos = 1;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(enterSkillData);
        enterSkillData = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
        enterSkillData.Level = 80;
        enterSkillData.SkillUpID = 900008;
        enterSkillData.Pos = 2;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(enterSkillData);
        enterSkillData = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
        enterSkillData.Level = 80;
        enterSkillData.SkillUpID = 900011;
        enterSkillData.Pos = 3;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(enterSkillData);
        enterSkillData = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
        enterSkillData.Level = 80;
        enterSkillData.SkillUpID = 700005;
        enterSkillData.Pos = 4;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(enterSkillData);
        enterSkillData = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
        enterSkillData.Level = 80;
        enterSkillData.SkillUpID = 900016;
        enterSkillData.Pos = 5;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(enterSkillData);
        enterSkillData = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
        enterSkillData.Level = 80;
        enterSkillData.SkillUpID = 900007;
        enterSkillData.Pos = 6;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(enterSkillData);

        //开启图鉴
        List<CollectData> collectData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.CollectData;
        Dictionary<int, CollectContent> collectDic = HolderManager.m_CollectHolder.GetDict();
        foreach (KeyValuePair<int, CollectContent> pair in collectDic)
        {
            CollectData data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetCollectData(pair.Key);
            if (data == null)
            {
                data = new CollectData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Collect));
                data.CollectID = pair.Key;
                data.Quality = 7;
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddCollect(data);
            }
        }

        //开启天道
        Dictionary<int, bool> godRoadDict = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetGodRoadData();
        // The god road map is cleared and then rebuilt from the config table.
        godRoadDict.Clear();
        Dictionary<int, GodRoadContent> godRoadContentDict = HolderManager.m_GodRoadHolder.GetDict();
        bool metFirst = false;
        foreach (KeyValuePair<int, GodRoadContent> pair in godRoadContentDict)
        {
            // Among entries with Sort 3, only the first one met in enumeration order is enabled;
            // every other entry is enabled.
            if (pair.Value.Sort == 3)
            {
                if (metFirst) continue;
                godRoadDict[pair.Key] = true;
                metFirst = true;
            }
            else
            {
                if (godRoadDict.ContainsKey(pair.Key)) godRoadDict[pair.Key] = true;
                else godRoadDict.Add(pair.Key, true);
            }
        }
        // Passes the rebuilt map to SaveGodRoadData.
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SaveGodRoadData(godRoadDict);

        //开启遗迹
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel = 100010;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel = 110010;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel = 120010;

        // Overwrites the book counts of 1000 set earlier.
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AgilityBookNum = 10000;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.StrengthBookNum = 10000;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.IntelligenceBookNum = 10000;

        // Runs last so the avatar card is rebuilt after all the changes above.
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
    }

    /// <summary>
    /// Expects exactly two arguments, the count and then the monster ID; null or any other count
    /// returns. "/monster 3 1001" arrives here as ["3","1001"].
    /// </summary>
    public void CreateMonster(string[] args)
    {
        if (args == null || (args.Length != 2))
        {
            return;
        }

        // The count is read as uint and the ID as ushort.
        uint countOnce = MyConvert.ToUInt32(args[0]);
        ushort monsterId = MyConvert.ToUInt16(args[1]);

        // Spawns in group Evil with sort Monster, at the avatar's current position with no
        // rotation.
        SingletonObject<BattleScene>.GetInst().CreateMonster(countOnce, eNpcGroup.Evil, eNpcSort.Monster, monsterId, SingletonObject<Avatar>.GetInst().GetPosition(), Quaternion.identity);
    }
}
