using UnityEngine;
using CaltaVia;


public class BattleGetItem
{
    public int itemID;
    public byte quality;
    public int num;
}
