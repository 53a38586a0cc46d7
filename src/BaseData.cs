/*
 * Persistent data records share a key prefix, gameDataStr, and each subclass describes the stored
 * keys it owns by appending UploadData entries to a caller's list.
 */
using System.Collections.Generic;

public class UploadData
{
    public byte type;
    public string key;
    public string value;
}

public abstract class BaseData
{
    public string gameDataStr;

    public abstract void deleteKey();
    public abstract void UpLoad(ref List<UploadData> list);

    public BaseData(string str)
    {
        gameDataStr = str;
    }

    /// <summary>
    /// Only key and type are filled in, so value stays null on every entry created here.
    /// </summary>
    protected void AddUploadData(ref List<UploadData> list,string key, eUploadType type)
    {
        UploadData data = new UploadData();
        data.type = (byte)type;
        data.key = key;

        list.Add(data);
    }

    /// <summary>
    /// Each child appends its own entries in list order, so the output order follows the order of
    /// the given list.
    /// </summary>
    protected void AddUploadList<T>(ref List<UploadData> dataList, List<T> list) where T : BaseData
    {
        for(int i=0;i<list.Count;i++)
        {
            list[i].UpLoad(ref dataList);
        }
    }

}
