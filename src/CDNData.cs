/*
 * The remote switches and numbers the game reads: whether login, payment, offline award, ads, cloud
 * save, activities and the forum are open, the cloud save intervals (hours), the ad and sponsor
 * arguments, the space event odds (out of 10000), the redeem codes and the system notice. Load
 * fills them from the settings text asset "cdndata" (JSON, one member per field); a field the
 * asset does not name keeps its value.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class CDNData
{
    public static bool AllowLogin = false;

    public static bool AllowPay = false;

    public static bool AllowOffline = false;

    public static bool AllowAdvertising = false;

    public static bool OpenClound = false;

    public static bool OpenActivity = false;

    public static bool OpenBBS = false;

    public static int CloundUpInterval = 0;

    public static int CloundDownInterval = 0;

    public static int MaxAdvertisingNum = 0;

    public static int SponsorArg = 0;

    public static int SponsorGoldArg = 0;

    public static int SponsorDiamondArg = 0;

    public static int SpaceEventOdds = 0;

    public static int SpaceShopOdds = 0;

    public static string AdvertisingDescribe = string.Empty;

    public static Dictionary<int, CDK> CDKDict = new Dictionary<int, CDK>();

    /// <summary>
    /// The system notice the main menu shows ('@' starts a new line); empty shows none.
    /// </summary>
    public static string Notice = string.Empty;

    /// <summary>
    /// Where the cloud save and time services are reached ("http://host:port"); empty keeps the URLs
    /// the code names.
    /// </summary>
    public static string CloudServer = string.Empty;

    /// <summary>
    /// The url with its scheme, host and port taken from CloudServer when that is set.
    /// </summary>
    public static string CloudUrl(string url)
    {
        return string.IsNullOrEmpty(CloudServer) ? url : CloudServer.TrimEnd('/') + new System.Uri(url).PathAndQuery;
    }

    public static void Load()
    {
        TextAsset asset = Resources.Load("cdndata", typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("cdndata is missing");
            return;
        }

        JsonData data = JsonMapper.ToObject(asset.text);
        AllowLogin = GetBool(data, "AllowLogin", AllowLogin);
        AllowPay = GetBool(data, "AllowPay", AllowPay);
        AllowOffline = GetBool(data, "AllowOffline", AllowOffline);
        AllowAdvertising = GetBool(data, "AllowAdvertising", AllowAdvertising);
        OpenClound = GetBool(data, "OpenClound", OpenClound);
        OpenActivity = GetBool(data, "OpenActivity", OpenActivity);
        OpenBBS = GetBool(data, "OpenBBS", OpenBBS);
        CloundUpInterval = GetInt(data, "CloundUpInterval", CloundUpInterval);
        CloundDownInterval = GetInt(data, "CloundDownInterval", CloundDownInterval);
        MaxAdvertisingNum = GetInt(data, "MaxAdvertisingNum", MaxAdvertisingNum);
        SponsorArg = GetInt(data, "SponsorArg", SponsorArg);
        SponsorGoldArg = GetInt(data, "SponsorGoldArg", SponsorGoldArg);
        SponsorDiamondArg = GetInt(data, "SponsorDiamondArg", SponsorDiamondArg);
        SpaceEventOdds = GetInt(data, "SpaceEventOdds", SpaceEventOdds);
        SpaceShopOdds = GetInt(data, "SpaceShopOdds", SpaceShopOdds);
        if (data.ContainsKey("AdvertisingDescribe"))
        {
            AdvertisingDescribe = (string)data["AdvertisingDescribe"];
        }
        if (data.ContainsKey("Notice"))
        {
            Notice = (string)data["Notice"];
        }
        if (data.ContainsKey("CloudServer"))
        {
            CloudServer = (string)data["CloudServer"];
        }

        // "CDK": [{"id": 1, "code": "...", "items": {"itemId": count, ...}}, ...]
        if (data.ContainsKey("CDK"))
        {
            CDKDict.Clear();
            JsonData list = data["CDK"];
            for (int i = 0; i < list.Count; i++)
            {
                CDK cdk = new CDK();
                cdk.id = (int)list[i]["id"];
                cdk.code = (string)list[i]["code"];
                JsonData items = list[i]["items"];
                foreach (string key in items.Keys)
                {
                    cdk.itemDict[int.Parse(key)] = (int)items[key];
                }
                CDKDict[cdk.id] = cdk;
            }
        }
    }

    static bool GetBool(JsonData data, string name, bool value)
    {
        return data.ContainsKey(name) ? (bool)data[name] : value;
    }

    static int GetInt(JsonData data, string name, int value)
    {
        return data.ContainsKey(name) ? (int)data[name] : value;
    }
}
