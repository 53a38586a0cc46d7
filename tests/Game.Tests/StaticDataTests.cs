using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class StaticDataTests
{
    /// <summary>The distinct row keys (intList[0]) of a table file under assets/.</summary>
    static HashSet<int> FileKeys(string name)
    {
        string path = Path.Combine(Application.dataPath, "resources", "staticdata", name + ".unity3d");
        HashSet<int> keys = new HashSet<int>();
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
        {
            foreach (JsonElement row in doc.RootElement.GetProperty("content").EnumerateArray())
                keys.Add(row.GetProperty("intList")[0].GetInt32());
        }
        return keys;
    }

    static FileStreamElement PanelRow(int key, string name)
    {
        FileStreamElement row = new FileStreamElement();
        row.intList = new List<int> { key, 100 };
        row.stringList = new List<string> { name };
        row.byteList = new List<byte> { 1, 0 };
        row.boolList = new List<bool> { false, false, false, false, false };
        return row;
    }

    [Fact]
    public void StartDownloadFillsEveryTableFromItsFile()
    {
        TestHarness.Fresh();
        SingletonObject<ResourceManager>.GetInst().StartDownload();

        foreach (KeyValuePair<string, string> pair in HolderManager.AssetDict)
        {
            object holder = typeof(HolderManager).GetField("m_" + pair.Value).GetValue(null);
            IDictionary dict = (IDictionary)holder.GetType().GetMethod("GetDict").Invoke(holder, null);
            Assert.True(dict != null, pair.Value + " was not filled");
            HashSet<int> keys = FileKeys(pair.Key);
            Assert.Equal(keys.Count, dict.Count);
            foreach (int key in keys)
                Assert.True(dict.Contains(key), pair.Value + " lacks row " + key);
        }

        ItemContent potion = HolderManager.m_ItemHolder.GetStaticInfo(48000007);
        Assert.Equal(9500061, potion.Name);
        Assert.Equal(50, potion.BuyPrice);
        Assert.Equal(10, potion.SellPrice);
        Assert.Equal(99, potion.MaxPileNum);
        Assert.Equal(9500062, potion.DescribeID);
        Assert.Equal("item_potion_hp", potion.m_icon);
        Assert.Equal("小生命药水", Common.GetText(potion.Name));
    }

    [Fact]
    public void HolderKeepsTheFirstOfTwoRowsWithOneKeyAndNeverServesKeyZero()
    {
        TestHarness.Fresh();
        PanelHolder holder = new PanelHolder();
        Assert.Null(holder.GetStaticInfo(7));

        holder.Init(new List<FileStreamElement> { PanelRow(7, "first"), PanelRow(7, "second"), PanelRow(0, "zero") });
        Assert.Equal("first", holder.GetStaticInfo(7).PanelName);
        Assert.Equal("first", holder.GetStaticInfo(7u).PanelName);
        Assert.True(holder.GetDict().ContainsKey(0));
        Assert.Null(holder.GetStaticInfo(0));
        Assert.Null(holder.GetStaticInfo(0u));
        Assert.Null(holder.GetStaticInfo(8));

        holder.Init(new List<FileStreamElement> { PanelRow(9, "other") });
        Assert.Null(holder.GetStaticInfo(7));
        Assert.Equal("other", holder.GetStaticInfo(9).PanelName);
    }
}
