/*
 * One redeem code of the remote settings: its id (kept in ForverData.CDKList once used), the code
 * the player types, and the items it gives (item id to count).
 */
using System.Collections.Generic;

public class CDK
{
    public int id;

    public string code;

    public Dictionary<int, int> itemDict = new Dictionary<int, int>();
}
