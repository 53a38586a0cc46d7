/*
 * Plain data holder pairing an item ID with a quality byte and a count.
 */
using UnityEngine;


public class BattleGetItem
{
    public int itemID;
    public byte quality;
    public int num;
}
