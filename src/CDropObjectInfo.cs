/*
 * Holds one ItemData reference, which the constructor takes.
 */
using System.Web;

public class CDropObjectInfo
{
    public ItemData m_itemData;

    public CDropObjectInfo(ItemData itemData)
    { m_itemData = itemData; }
}
