/*
 * Shared helpers of the game. Texts: GetText reads the text table (HolderManager.m_GUITextHolder)
 * in the current language (English column for English, the Chinese column otherwise) and
 * GetTextS formats it ({0}, {1}... in the text); SetStaticLabel puts a text on a panel element and
 * ShowTip shows a floating tip through HUDTextMediator. Names of races, qualities, equip slots,
 * item sorts and tech attributes are text rows at fixed ids (see the *_TEXT bases). Money:
 * GetShopPrice is a shop row's price on this platform. Save-data checks: EncryptNumber gives a
 * check value for a number from the two guard keys, and IsNumberAccordFormula says whether a
 * number still matches its stored check value. Also time scale, layer, bone, colour, number and
 * position helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Common
{
    private const int PHYLE_TEXT = 9900100;          // + ePhyleType
    private const int QUALITY_NAME_TEXT = 9900200;   // + quality
    private const int EQUIP_POS_TEXT = 9900300;      // + EquipContent.EquipType
    private const int ITEM_SORT_TEXT = 9900400;      // + ItemContent.Sort
    private const int TECH_ATTR_TEXT = 9901000;      // + eTechAttr

    public static float BaseTimeScale = 1f;
    public static float CopyTimeScale = 1f;

    /// <summary>
    /// The game's time scale; setting it runs the game at that scale times BaseTimeScale (the
    /// battle speed-up).
    /// </summary>
    public static float TimeScale
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value * BaseTimeScale; }
    }

    #region text

    public static string GetText(int id)
    {
        GUITextContent content = HolderManager.m_GUITextHolder.GetStaticInfo(id);
        if (content == null)
        {
            return string.Empty;
        }
        if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.English)
        {
            return content.English;
        }
        return content.SimpleChinese;
    }

    public static string GetText(uint id)
    {
        return GetText((int)id);
    }

    public static string GetTextS(int id, params object[] args)
    {
        return string.Format(GetText(id), args);
    }

    public static string GetTextS(uint id, params object[] args)
    {
        return GetTextS((int)id, args);
    }

    public static void SetStaticLabel(CPanel panel, string elementName, int textId)
    {
        if (panel == null)
        {
            return;
        }
        CElementBase element = panel.GetElementBase(elementName);
        if (element != null)
        {
            element.Text = GetText(textId);
        }
    }

    public static void ShowTip(string text, Color color)
    {
        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(text, color);
    }

    public static void ShowTip(string text)
    {
        ShowTip(text, Color.white);
    }

    public static void ShowTip(int textId, Color color)
    {
        ShowTip(GetText(textId), color);
    }

    public static void ShowTip(int textId)
    {
        ShowTip(GetText(textId), Color.white);
    }

    public static string GetPhyleString(ePhyleType type)
    {
        return GetText(PHYLE_TEXT + (int)type);
    }

    public static string GetColorName(byte quality)
    {
        return GetText(QUALITY_NAME_TEXT + quality);
    }

    public static string GetEquipPos(EquipContent content)
    {
        if (content == null)
        {
            return string.Empty;
        }
        return GetText(EQUIP_POS_TEXT + content.EquipType);
    }

    public static string GetItemTypeString(ItemContent content)
    {
        if (content == null)
        {
            return string.Empty;
        }
        return GetText(ITEM_SORT_TEXT + content.Sort);
    }

    public static string GetAttrString(eTechAttr attr)
    {
        return GetText(TECH_ATTR_TEXT + (int)attr);
    }

    /// <summary>
    /// One line per attribute the tech row raises: the attribute's name and "+value", or
    /// "+value%" for a percentage (stored times 100). A list's [0] says which: 1 a value, 2 a
    /// percentage; [1] is the amount.
    /// </summary>
    public static List<string> GetTechStr(int techID)
    {
        List<string> result = new List<string>();
        TechContent tech = HolderManager.m_TechHolder.GetStaticInfo(techID);
        if (tech == null)
        {
            return result;
        }

        AddTechStr(result, tech.Livevaluemax, eTechAttr.TECH_ATTR_MAXHP_VALUE, eTechAttr.TECH_ATTR_MAXHP_PERCENT);
        AddTechStr(result, tech.Jinlivaluemax, eTechAttr.TECH_ATTR_MAXMP_VALUE, eTechAttr.TECH_ATTR_MAXMP_PERCENT);
        AddTechStr(result, tech.Attackvaluemax, eTechAttr.TECH_ATTR_ATTACK_VALUE, eTechAttr.TECH_ATTR_ATTACK_PERCENT);
        AddTechStr(result, tech.FinalAttackvaluemax, null, eTechAttr.TECH_ATTR_FINAL_ATTACK_PERCENT);
        AddTechStr(result, tech.Fangyuvalue, eTechAttr.TECH_ATTR_DEFENCE_VALUE, eTechAttr.TECH_ATTR_DEFENCE_PERCENT);
        AddTechStr(result, tech.FinalFangyuvalue, null, eTechAttr.TECH_ATTR_FINAL_DEFENCE_PERCENT);
        AddTechStr(result, tech.HitRatevalue, null, eTechAttr.TECH_ATTR_HITRATE_PERCENT);
        AddTechStr(result, tech.Shanbilvvalue, null, eTechAttr.TECH_ATTR_DODGE_PERCENT);
        AddTechStr(result, tech.Baojilv, null, eTechAttr.TECH_ATTR_BINGO_PERCENT);
        AddTechStr(result, tech.Movespeed, null, eTechAttr.TECH_ATTR_MOVESPEED_PERCENT);
        AddTechStr(result, tech.AttackSpeed, null, eTechAttr.TECH_ATTR_ATTACKSPEED_PERCENT);
        AddTechStr(result, tech.Shengminghuifu, eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE, eTechAttr.TECH_ATTR_HPSECONDRATE_PERCENT);
        AddTechStr(result, tech.Jinlihuifu, eTechAttr.TECH_ATTR_MPSECONDRATE_VALUE, eTechAttr.TECH_ATTR_MPSECONDRATE_PERCENT);
        AddTechStr(result, tech.Baojishanghai, null, eTechAttr.TECH_ATTR_BINGO_DAMAGE_PERCENT);
        AddTechStr(result, tech.FinalBaojishanghai, null, eTechAttr.TECH_ATTR_FINALE_BINGO_DAMAGE_PERCENT);
        AddTechStr(result, tech.Shanghaijianmian, null, eTechAttr.TECH_ATTR_DAMAGE_REDUCE_PERCENT);
        AddTechStr(result, tech.Shanghaizengjia, null, eTechAttr.TECH_ATTR_DAMAGE_ADD_PERCENT);
        AddTechStr(result, tech.FinalShanghaizengjia, null, eTechAttr.TECH_ATTR_FINAL_DAMAGE_ADD_PERCENT);
        AddTechStr(result, tech.Xixue, null, eTechAttr.TECH_ATTR_SUCK_BLOOD_PERCENT);
        AddTechStr(result, tech.Shanghaifantan, null, eTechAttr.TECH_ATTR_DAMAGE_BACK_PERCENT);
        AddTechStr(result, tech.RegainTime, null, eTechAttr.TECH_ATTR_CD_REDUCE_PERCENT);
        AddTechStr(result, tech.Strength, eTechAttr.TECH_ATTR_STRENGTH_VALUE, eTechAttr.TECH_ATTR_STRENGTH_PERCENT);
        AddTechStr(result, tech.Agility, eTechAttr.TECH_ATTR_AGILITY_VALUE, eTechAttr.TECH_ATTR_AGILITY_PERCENT);
        AddTechStr(result, tech.Intelligence, eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE, eTechAttr.TECH_ATTR_INTELLIGENCE_PERCENT);
        AddTechStr(result, tech.Luck, eTechAttr.TECH_ATTR_LUCK_VALUE, eTechAttr.TECH_ATTR_LUCK_PERCENT);
        AddTechStr(result, tech.GlobalLuck, null, eTechAttr.TECH_ATTR_GLOBAL_LUCK);
        AddTechStr(result, tech.GetExp, null, eTechAttr.TECH_ATTR_GETEXP);
        AddTechStr(result, tech.GetGold, null, eTechAttr.TECH_ATTR_GETGOLD);
        AddTechStr(result, tech.MaxShanbi, null, eTechAttr.TECH_ATTR_MAX_DODGE_PERCENT);
        AddTechStr(result, tech.MaxBaoji, null, eTechAttr.TECH_ATTR_MAX_BINGO_PERCENT);
        AddTechStr(result, tech.MaxShanghaijianmian, null, eTechAttr.TECH_ATTR_MAX_DAMAGE_REDUCE_PERCENT);
        AddTechStr(result, tech.MaxXixue, null, eTechAttr.TECH_ATTR_MAX_SUCK_BLOOD_PERCENT);
        AddTechStr(result, tech.MaxCD, null, eTechAttr.TECH_ATTR_MAX_CD_REDUCE_PERCENT);
        AddTechStr(result, tech.MaxMoveSpeed, null, eTechAttr.TECH_ATTR_MAX_MOVE_SPEED_PERCENT);
        AddTechStr(result, tech.MaxShanghaifantan, null, eTechAttr.TECH_ATTR_MAX_DAMAGE_BACK_PERCENT);
        AddTechStr(result, tech.MaxAttackSpeed, null, eTechAttr.TECH_ATTR_MAX_ATTACK_SPEED_PERCENT);
        AddTechStr(result, tech.MaxBookNum, eTechAttr.TECH_ATTR_MAX_BOOK_NUM, null);
        AddTechStr(result, tech.ArmorThrough, eTechAttr.TECH_ATTR_ARMOR_THROUGH_VALUE, eTechAttr.TECH_ATTR_ARMOR_THROUGH_PERCENT);
        return result;
    }

    private static void AddTechStr(List<string> result, List<int> list, eTechAttr? valueAttr, eTechAttr? percentAttr)
    {
        if (list == null || list.Count < 2 || list[1] == 0)
        {
            return;
        }
        if (list[0] == 1 && valueAttr.HasValue)
        {
            result.Add(GetAttrString(valueAttr.Value) + " +" + list[1]);
        }
        else if (list[0] == 2 && percentAttr.HasValue)
        {
            result.Add(GetAttrString(percentAttr.Value) + " +" + (list[1] / 100f).ToString("0.#") + "%");
        }
    }

    #endregion

    #region numbers and colours

    public static int GetShopPrice(ShopContent content)
    {
        if (content == null)
        {
            return 0;
        }
        List<int> price = Application.platform == RuntimePlatform.IPhonePlayer ? content.IOSPrice : content.AndroidPrice;
        if (price == null || price.Count == 0)
        {
            return 0;
        }
        return price[0];
    }

    public static string ShowNum(long num)
    {
        return num.ToString();
    }

    public static string ShowAttr(long value)
    {
        return value.ToString();
    }

    /// <summary>
    /// "mm:ss", or "hh:mm:ss" from one hour on; a negative time shows as zero.
    /// </summary>
    public static string TimeToString(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        long hours = seconds / 3600;
        long minutes = seconds % 3600 / 60;
        long secs = seconds % 60;
        if (hours > 0)
        {
            return hours.ToString("00") + ":" + minutes.ToString("00") + ":" + secs.ToString("00");
        }
        return minutes.ToString("00") + ":" + secs.ToString("00");
    }

    public static Color GetQualityColor(int quality)
    {
        switch ((eItemQuality)quality)
        {
            case eItemQuality.Normal: return Color.white;
            case eItemQuality.Green: return new Color(0.13f, 1f, 0.13f);
            case eItemQuality.Blue: return new Color(0.13f, 0.6f, 1f);
            case eItemQuality.Purple: return new Color(0.8f, 0.27f, 1f);
            case eItemQuality.Gold: return new Color(1f, 0.8f, 0.13f);
            case eItemQuality.DarkGold: return new Color(1f, 0.5f, 0f);
            case eItemQuality.Red: return new Color(1f, 0.13f, 0.13f);
            case eItemQuality.Cyan: return new Color(0.13f, 1f, 1f);
            default: return Color.white;
        }
    }

    /// <summary>
    /// The colour as NGUI markup hex, "RRGGBB".
    /// </summary>
    public static string GetColorString(Color color)
    {
        return UITool.TransDToX((int)(color.r * 255)) + UITool.TransDToX((int)(color.g * 255)) + UITool.TransDToX((int)(color.b * 255));
    }

    /// <summary>
    /// The check value of an integer: value * (7 + |key1| % 13) + key2 % 100003, in int arithmetic.
    /// </summary>
    public static int EncryptNumber(int value, int key1, int key2)
    {
        int factor = 7 + Math.Abs(key1 % 13);
        return unchecked(value * factor + key2 % 100003);
    }

    /// <summary>
    /// The same check value for a real number in int range: the int result of its whole part plus
    /// its fraction, so that a whole-number field (an int or long attribute) that keeps the number
    /// and its check value both cut to whole numbers still matches.
    /// </summary>
    public static double EncryptNumber(double value, int key1, int key2)
    {
        if (value >= int.MinValue && value <= int.MaxValue)
        {
            int whole = (int)value;
            return EncryptNumber(whole, key1, key2) + (value - whole);
        }
        int factor = 7 + Math.Abs(key1 % 13);
        return value * factor + key2 % 100003;
    }

    public static bool IsNumberAccordFormula(int value, int encrypt, int key1, int key2)
    {
        return EncryptNumber(value, key1, key2) == encrypt;
    }

    /// <summary>
    /// A check value that was stored cut to a whole number (or as a float) still matches: the two
    /// must lie less than 1 apart, while a changed whole number moves the check value by 7 or more.
    /// </summary>
    public static bool IsNumberAccordFormula(double value, double encrypt, int key1, int key2)
    {
        return Math.Abs(EncryptNumber(value, key1, key2) - encrypt) < 1.0;
    }

    #endregion

    #region objects and positions

    public static void SetObjectAlllayer(GameObject obj, int layer)
    {
        if (obj == null)
        {
            return;
        }
        obj.layer = layer;
        Transform trans = obj.transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            SetObjectAlllayer(trans.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// The first transform of that name under root (root included, depth first), or null.
    /// </summary>
    public static Transform GetBone(Transform root, string boneName)
    {
        if (root == null || string.IsNullOrEmpty(boneName))
        {
            return null;
        }
        if (root.name == boneName)
        {
            return root;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            Transform bone = GetBone(root.GetChild(i), boneName);
            if (bone != null)
            {
                return bone;
            }
        }
        return null;
    }

    public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
    {
        if (collider1 == null || collider2 == null || collider1 == collider2)
        {
            return;
        }
        if (!collider1.gameObject.activeInHierarchy || !collider2.gameObject.activeInHierarchy)
        {
            return;
        }
        Physics.IgnoreCollision(collider1, collider2, ignore);
    }

    /// <summary>
    /// Moves a clipped panel to offset and its clip window back by the same amount, so the
    /// clipped area stays where it was.
    /// </summary>
    public static void SetPanelClip(UIPanel panel, Vector3 offset)
    {
        if (panel == null)
        {
            return;
        }
        panel.transform.localPosition = offset;
        panel.clipOffset = new Vector2(-offset.x, -offset.y);
    }

    /// <summary>
    /// Where a tip of that size goes in the 1024x768 design space: centred for posIndex 0, half
    /// its width further left or right per step of posIndex (-2 to 2), kept on the screen.
    /// </summary>
    public static Vector3 GetTipsPos(float width, float height, int posIndex = 0)
    {
        float x = posIndex * width * 0.5f;
        float maxX = Mathf.Max(0f, 512f - width * 0.5f);
        x = Mathf.Clamp(x, -maxX, maxX);
        return new Vector3(x, 0f, 0f);
    }

    public static float GetHorizontalDis(Vector3 pos1, Vector3 pos2)
    {
        return Get2DVecter3Length(pos1, pos2);
    }

    /// <summary>
    /// The distance between two points on the ground plane (x and z).
    /// </summary>
    public static float Get2DVecter3Length(Vector3 pos1, Vector3 pos2)
    {
        float dx = pos1.x - pos2.x;
        float dz = pos1.z - pos2.z;
        return Mathf.Sqrt(dx * dx + dz * dz);
    }

    /// <summary>
    /// The point at distance from start on the way towards target.
    /// </summary>
    public static Vector3 GetRayPosition(Vector3 start, Vector3 target, float distance)
    {
        Vector3 dir = target - start;
        if (dir == Vector3.zero)
        {
            return start;
        }
        return start + dir.normalized * distance;
    }

    /// <summary>
    /// The ground under position: the first hit of the scene layer (15) within distance straight
    /// down, or position when there is none.
    /// </summary>
    public static Vector3 GroundPosition(Vector3 position, float distance)
    {
        RaycastHit hit;
        if (Physics.Raycast(new Ray(position, Vector3.down), out hit, distance, 1 << 15))
        {
            return hit.point;
        }
        return position;
    }

    /// <summary>
    /// The nearest point of the navigation mesh within 10 metres, or position when there is none.
    /// </summary>
    public static Vector3 NavSamplePosition(Vector3 position)
    {
        NavMeshHit hit;
        if (NavMesh.SamplePosition(position, out hit, 10f, -1))
        {
            return hit.position;
        }
        return position;
    }

    /// <summary>
    /// The cell (xOffset, zOffset) of a grid of cells of size len around center.
    /// </summary>
    public static Vector3 GetJiugongPosition(int xOffset, int zOffset, Vector3 center, float len)
    {
        return new Vector3(center.x + xOffset * len, center.y, center.z + zOffset * len);
    }

    /// <summary>
    /// Steps through the grid cells around the centre ring by ring: ring n holds the cells with
    /// max(|x|, |z|) == n, walked row by row; after the last cell of a ring the next ring starts
    /// at (-n-1, -n-1) and circleCount grows by one.
    /// </summary>
    public static void GetNextOffset(ref int xOffset, ref int zOffset, ref int circleCount)
    {
        int ring = circleCount;
        while (true)
        {
            if (ring == 0)
            {
                ring = 1;
                circleCount = 1;
                xOffset = -1;
                zOffset = -1;
                return;
            }
            xOffset++;
            if (xOffset > ring)
            {
                xOffset = -ring;
                zOffset++;
            }
            if (zOffset > ring)
            {
                ring++;
                circleCount = ring;
                xOffset = -ring;
                zOffset = -ring;
                return;
            }
            if (Math.Abs(xOffset) == ring || Math.Abs(zOffset) == ring)
            {
                return;
            }
        }
    }

    /// <summary>
    /// point turned about center by radian around the vertical axis.
    /// </summary>
    public static Vector3 PointRotate(Vector3 center, Vector3 point, double radian)
    {
        float cos = (float)Math.Cos(radian);
        float sin = (float)Math.Sin(radian);
        float dx = point.x - center.x;
        float dz = point.z - center.z;
        return new Vector3(center.x + dx * cos + dz * sin, point.y, center.z - dx * sin + dz * cos);
    }

    #endregion
}
