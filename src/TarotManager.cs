/*
 * Rolls the player's three fate cards and turns the active ones into stat bonuses. CreateTarot
 * clears ForverData's tarot entries and draws three distinct cards from TarotHolder's dictionary.
 * It writes one TarotData per card effect, refreshes the avatar card and restarts the tarot timer
 * in CTimerManager for 28800 s. GetTarotAttr later sums the open entries of a given effect type,
 * scaled by the character's ATTR_TAROT_UP attribute.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TarotManager : SingletonObject<TarotManager>
{
    /// <summary>
    /// Holds only the cards of the latest draw and is cleared at the start of each CreateTarot.
    /// </summary>
    private List<TarotContent> m_randomList = new List<TarotContent>();

    public TarotManager()
    {
    }

    /// <summary>
    /// 新建命运卡牌
    /// </summary>
    public bool CreateTarot(bool auto)
    {
        ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        data.ClearTarotData();

        Dictionary<int, TarotContent> dict = HolderManager.m_TarotHolder.GetDict();

        m_randomList.Clear();

        double tarotUp = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_TAROT_UP);

        List<TarotContent> contentList = new List<TarotContent>();
        // With a positive ATTR_TAROT_UP, a coin flip limits the pool to either inverted cards only
        // or upright cards only. Otherwise every card is eligible.
        if (tarotUp > 0)
        {
            int rand = UnityEngine.Random.Range(0, 2);
            if (rand == 0)
            {
                foreach (KeyValuePair<int, TarotContent> tContent in dict)
                {
                    if ( tContent.Value.Isinvert )
                    {
                        contentList.Add(tContent.Value); 
                    }
                } 
            }
            else
            {
                foreach (KeyValuePair<int, TarotContent> tContent in dict)
                {
                    if (!tContent.Value.Isinvert)
                    {
                        contentList.Add(tContent.Value);
                    }
                } 
            } 
        }
        else
        {
            foreach (KeyValuePair<int, TarotContent> tContent in dict)
            {
                contentList.Add(tContent.Value);
            }
        }

        // Draws until three cards are kept, so the pool must hold at least three cards that pass
        // the checks below or the loop cannot finish.
        do
        {
            int rand = UnityEngine.Random.Range(0, contentList.Count);
            // A drawn card is rejected if it shares a CardGroup below 100 with a kept card, or has
            // the same Key as one. Groups of 100 and above allow several different cards from one
            // group.
            bool cardGroupExist = false;
            foreach (TarotContent tarot in m_randomList)
            {
                //卡池相同的卡不重复抽取
                if (contentList[rand].CardGroup == tarot.CardGroup && contentList[rand].CardGroup < 100)
                {
                    cardGroupExist = true;
                    break;
                }
                //卡池不同的重复卡
                else if (contentList[rand].Key == tarot.Key)
                {
                    cardGroupExist = true;
                    break;
                }
            }

            if (!cardGroupExist)
            {
                m_randomList.Add(contentList[rand]);
            }

        } while (m_randomList.Count < 3);
        //随机命运卡
        foreach (TarotContent content in m_randomList)
        {
            // Each card yields one TarotData per EffectType entry. All of them share the card's
            // Key as TarotID and start at Multiple 1.
            for (int i = 0, imax = content.EffectType.Count; i < imax; i++)
            {
                TarotData tData = new TarotData(AvatarDataManager.GetGameDataString(
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.Tarot));
                tData.TarotID = content.Key;
                int effectType = content.EffectType[i];
                
                tData.Multiple = 1;
                //正常 卡牌
                if (effectType != (int)eTarotEffectType.RandomBless)
                {
                    // Normal effects read key and value from the EffectArgs row with the same
                    // index as the effect.
                    tData.TarotKey = content.EffectArgs[i].list[0];
                    tData.TarotValue = content.EffectArgs[i].list[1];
                    tData.TarotType = effectType;
                }
                else
                {
                    //天谕 卡牌 
                    int rand = UnityEngine.Random.Range(0, content.EffectArgs.Count);
                    // RandomBless picks one EffectArgs row at random. That row supplies the effect
                    // type, the key and a bound in list[2].
                    tData.TarotType = content.EffectArgs[rand].list[0];
                    tData.TarotKey = content.EffectArgs[rand].list[1];

                    //特殊处理，绝望之刃，只有正面效果，但属于天谕牌  
                    if (content.EffectArgs[rand].list[2] > 0)
                    {
                        // The value is drawn between a third of the bound and the bound, so 30
                        // gives 10 to 30. A negative bound such as -30 swaps the ends to -30 and
                        // -10, so Range still gets its lower end first.
                        tData.TarotValue = UnityEngine.Random.Range(content.EffectArgs[rand].list[2] / 3, content.EffectArgs[rand].list[2]);
                    }
                    else
                    {
                        tData.TarotValue = UnityEngine.Random.Range(content.EffectArgs[rand].list[2],content.EffectArgs[rand].list[2] / 3);
                    }
                }
                           
                data.AddTarotData(tData, true);
            }
        }

        // The avatar card is refreshed only after every new entry has been added.
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();

        // Restarts the tarot countdown at 28800 s, eight hours. CTimerManager calls CreateTarot
        // again when that timer expires.
        CTimerManager.GetInst().SetTarotLeftTime(28800);
        return true;
    }

    public double GetTarotAttr(double baseAttr, eTarotEffectType type ,bool bValue = true)
    {
        double forverBaseEffect = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_TAROT_UP);
         
        ForverData forverdata = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        List<TarotData> TarotList = forverdata.TarotData;

        double arr = 0; 

        foreach (TarotData tData in TarotList)
        {
            // Only open entries of the requested type count. Keys other than 1, 2 and 3, or keys
            // that do not match bValue, add nothing.
            if (tData.TarotType == (int)type && tData.IsOpen == (byte)1)
            {
                // With bValue true, key 1 is a percentage and key 3 an absolute amount; with
                // bValue false, key 2 is a percentage of baseAttr. Each is multiplied by Multiple
                // and by 1 + ATTR_TAROT_UP. Example: key 2, baseAttr 200, value 10, Multiple 1 and
                // bonus 0.5 give 200 × 10 / 100 × 1.5 = 30.
                int key = tData.TarotKey;
                //带百分号的数
                if (bValue)
                {
                    //目前仅 暗月牌 效果加成叠加
                    if (key == 1)
                        arr += tData.TarotValue * tData.Multiple / 100.0f * (1 + forverBaseEffect);
                    //绝对值叠加
                    else if (key == 3)
                        arr += tData.TarotValue * tData.Multiple * (1 + forverBaseEffect);
                }
                else
                {
                    //属性值*百分比 叠加
                    if (key == 2) 
                        arr += baseAttr * tData.TarotValue * tData.Multiple / 100.0 * (1 + forverBaseEffect);
                }
            }
        }

        return arr; 
    }
}
