/*
 * Drives three multi-frame jobs from one static state machine, and a caller must tick it through
 * Update once per frame: uploading all stored preferences, restoring a downloaded save, and
 * rebuilding local storage so that only known keys remain. Upload, DownLoad and ClearRubbish only
 * reset shared fields, store callbacks and pick the first state, and the work happens in later
 * Update calls. Upload and clear first gather key and type entries from the account data and from
 * each unlocked hero into m_upDataList, then read current values in batches of MAX_DEAL_NUM.
 * Progress builds up in m_process and is reported through the progress callback after each step.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// All members are static, so only one job runs at a time, and starting another replaces the
/// callbacks and the shared list of the one in progress.
/// </summary>
public class CCloundManager
{
    /// <summary>
    /// No case in Update matches None, so an idle manager does nothing per tick.
    /// </summary>
    private static eUploadState m_State = eUploadState.None;

    /// <summary>
    /// Shared by upload and clear: it is handed to the UpLoad calls during collection, gets its
    /// values in the GetSaveValue states, and is cleared when the job ends.
    /// </summary>
    private static List<UploadData> m_upDataList = new List<UploadData>();
    public static eUploadState State
    {
        get { return CCloundManager.m_State; }
    }
    /// <summary>
    /// Entries handled per Update call in the batched states, which spreads long loops over several
    /// frames.
    /// </summary>
    private static int MAX_DEAL_NUM = 30;

    /// <summary>
    /// A batch number, not an element index: batch n covers entries n*30 to n*30+29.
    /// </summary>
    private static int m_uploadIndex = 0;
    /// <summary>
    /// Position in the unlocked hero list, and one hero is collected per frame.
    /// </summary>
    private static int m_upCollectHeroIndex = 0;

    /// <summary>
    /// Next element of m_downloadDatas to write, reset by DownLoad.
    /// </summary>
    private static int m_downLoadIndex = 0;

    //clear
    private static int m_clearIndex = 0;
    /// <summary>
    /// m_clearIndex above has two roles, as a batch number in Clear_GetSaveValue and as an element
    /// index in Clear_SaveToLocal, which is why the Clear state resets it between them.
    /// </summary>
    private static int m_clearCollectHeroIndex = 0;
    /// <summary>
    /// Performs one step of the active job per call: each case either advances a counter and stays,
    /// or moves m_State on.
    /// </summary>
    public static void Update()
    {
        switch (CCloundManager.m_State)
        {
            case eUploadState.Up_CollectForver:
                {
                    AvatarDataManager avataManager = SingletonObject<AvatarDataManager>.GetInst();
                    avataManager.ForverData.CloundUploadUUID = avataManager.ForverData.CloundUUID;
                    avataManager.ForverData.UpLoad(ref m_upDataList);
                    CCloundManager.m_State = eUploadState.Up_CollectAllAvatar;
                    // The counters and the text buffer are reset here rather than in Upload, so
                    // every upload builds its text from an empty string.
                    m_uploadIndex = 0;
                    m_upCollectHeroIndex = 0;
                    m_upDataString = string.Empty;
                }
                break;
            case eUploadState.Up_CollectAllAvatar:
                {
                    AvatarDataManager avataManager = SingletonObject<AvatarDataManager>.GetInst();
                    List<UnLockheroData> list = avataManager.ForverData.UnlockHeroList;
                    // Each pass loads one hero's stored game data into MyAvatarData so its UpLoad
                    // can see that hero, and when the loop ends MyAvatarData holds the last hero
                    // in the list.
                    if (m_upCollectHeroIndex < list.Count)
                    {
                        string result = list[m_upCollectHeroIndex].HeroGameDataString;
                        avataManager.MyAvatarData = new AvatarData(result);
                        avataManager.LoadAvatarData(result);
                        avataManager.MyAvatarData.UpLoad(ref m_upDataList);
                        CCloundManager.m_State = eUploadState.Up_CollectAllAvatar;
                        // Collection is worth 0.2 of progress, split evenly: with 4 heroes each
                        // frame adds 0.05.
                        AddProcess(0.2f / list.Count);
                        m_upCollectHeroIndex++;
                    }
                    else
                    {
                        // With no heroes the split above never ran, so the full 0.2 is added at
                        // once to keep the total on track.
                        if (list.Count <= 0)
                        {
                            AddProcess(0.2f);
                        }
                        m_uploadIndex = 0;
                        CCloundManager.m_State = eUploadState.Up_GetSaveValue;
                    }
                }
                break;
            case eUploadState.Up_GetSaveValue:
                {
                    int tempIndex = 0;
                    // Covers entries from m_uploadIndex*30 up to 30 more: for 65 entries the
                    // frames handle 0–29, 30–59 and then 60–64, and reaching index 65 switches to
                    // Upload on that same frame.
                    for (int i = m_uploadIndex * MAX_DEAL_NUM; i < (m_uploadIndex + 1) * MAX_DEAL_NUM; i++)
                    {
                        if (i >= m_upDataList.Count)
                        {
                            CCloundManager.m_State = eUploadState.Upload;
                            break;
                        }
                        // Each entry becomes key*type*value#, the layout that SaveToLocal later
                        // splits apart on '#' and then '*'.
                        m_upDataString += m_upDataList[i].key + "*";
                        m_upDataString += m_upDataList[i].type + "*";
                        // Values are read from MyPlayerPref as each batch runs; TByte shares the
                        // int getter and TDouble the float getter.
                        switch ((eUploadType)m_upDataList[i].type)
                        {
                            case eUploadType.TByte:
                                m_upDataList[i].value = MyPlayerPref.GetInt(m_upDataList[i].key).ToString();
                                break;
                            case eUploadType.TInt:
                                m_upDataList[i].value = MyPlayerPref.GetInt(m_upDataList[i].key).ToString();
                                break;
                            case eUploadType.TFloat:
                                m_upDataList[i].value = MyPlayerPref.GetFloat(m_upDataList[i].key).ToString();
                                break;
                            case eUploadType.TDouble:
                                m_upDataList[i].value = MyPlayerPref.GetFloat(m_upDataList[i].key).ToString();
                                break;
                            case eUploadType.TString:
                                m_upDataList[i].value = MyPlayerPref.GetString(m_upDataList[i].key).ToString();
                                break;
                        }
                        m_upDataString += m_upDataList[i].value;
                        m_upDataString += "#";
                        tempIndex++;
                    }
                    // This phase is worth 0.7: with 65 entries the three frames add 0.7*30/65,
                    // 0.7*30/65 and 0.7*5/65, which sum to 0.7.
                    AddProcess(0.7f * tempIndex / m_upDataList.Count);
                    m_uploadIndex++;
                }
                break;
            case eUploadState.Upload:
                {
                    m_upDataList.Clear();
                    AddProcess(0.1f);
                    string result = Base64Encode.Compress(m_upDataString);
                    m_upDataString = string.Empty;
                    // The completion callback goes to LoginManager instead of being called here,
                    // and the state returns to None at once, so Update does no more work for this
                    // job.
                    SingletonObject<LoginManager>.GetInst().UpLoad(result, m_completeCallback);
                    CCloundManager.m_State = eUploadState.None;
                }
                break;
            case eUploadState.SaveToLocal:
                {
                    // Skips ticks when no restore is pending, for example after completion has set
                    // the array to null.
                    if (m_downloadDatas == null)
                    {
                        break;
                    }
                    // Up to 30 entries per frame, and the break in the else branch ends the loop
                    // once every entry is written.
                    for (int i = 0; i < MAX_DEAL_NUM; i++)
                    {
                        if (m_downLoadIndex < m_downloadDatas.Length)
                        {
                            int count = m_downloadDatas.Length;
                            string[] values = m_downloadDatas[m_downLoadIndex].Split(new char[]
                            {
                                '*'
                            }, 3);
                            // Only the first two '*' split, so a text value keeps its own '*'.
                            // Segments with fewer than three parts are skipped but still advance
                            // the index and progress; the text after the final '#' is empty, so
                            // this usually happens once per save.
                            if (values.Length >= 3)
                            {
                                // The type field is compared as text with the codes 0 to 4: 0 and
                                // 1 use the int setter, 2 and 4 the float setter and 3 the string
                                // setter, while any other code writes nothing.
                                if (values[1].Equals(0.ToString()))
                                {
                                    MyPlayerPref.SetInt(values[0], MyConvert_Convert.ToInt32(values[2]), true);

                                }
                                else if (values[1].Equals(1.ToString()))
                                {
                                    MyPlayerPref.SetInt(values[0], MyConvert_Convert.ToInt32(values[2]), true);

                                }
                                else if (values[1].Equals(2.ToString()))
                                {
                                    MyPlayerPref.SetFloat(values[0], MyConvert_Convert.ToSingle(values[2]), true);
                                }
                                else if (values[1].Equals(3.ToString()))
                                {
                                    MyPlayerPref.SetString(values[0], values[2], true);
                                }
                                else if (values[1].Equals(4.ToString()))
                                {
                                    MyPlayerPref.SetFloat(values[0], MyConvert_Convert.ToSingle(values[2]), true);

                                }
                            }
                            m_downLoadIndex += 1;
                            // All entries together add 0.8 on top of the 0.1 from DownLoad, so a
                            // restore reports at most 0.9 before it completes.
                            AddProcess(0.8f / count);
                        }
                        else
                        {
                            // Runs once every entry is written: it saves storage, returns to idle,
                            // drops the array, then refreshes the LoginInit values before
                            // reloading ForverData.
                            MyPlayerPref.Save();
                            CCloundManager.m_State = eUploadState.None;
                            m_downloadDatas = null;
                            // These reads happen before LoadForverData runs below, so keep that
                            // order in mind when moving either.
                            LoginInit.GameGuardkey1 = SingletonObject<AvatarDataManager>.GetInst().ForverData.Key1;
                            LoginInit.GameGuardkey2 = SingletonObject<AvatarDataManager>.GetInst().ForverData.Key2;
                            LoginInit.EncryptionKey = string.Empty;
                            string id = SingletonObject<AvatarDataManager>.GetInst().ForverData.DeviceUniqueIdentifier;
                            LoginInit.EncryptionKey = SingletonBehaviour<ExternalInterface>.GetInst().GetEncryptionKey(id);
                            SingletonObject<AvatarDataManager>.GetInst().LoadForverData();
                            if (m_completeCallback != null)
                            {
                                // Every completion path shown here passes 0.
                                m_completeCallback(0);
                            }
                            break;
                        }
                    }
                }
                break;
            // Rebuilds local storage: it collects every known key, reads its current value, wipes
            // storage, then writes those keys back, so any stored key not produced by the account
            // or hero data is dropped.
            case eUploadState.Clear_CollectForver:
                {
                    AvatarDataManager avataManager = SingletonObject<AvatarDataManager>.GetInst();
                    CCloundManager.m_State = eUploadState.Clear_CollectAvatar;
                    m_clearIndex = 0;
                    m_clearCollectHeroIndex = 0;
                    avataManager.ForverData.UpLoad(ref m_upDataList);
                }
                break;
            case eUploadState.Clear_CollectAvatar:
                {
                    AvatarDataManager avataManager = SingletonObject<AvatarDataManager>.GetInst();
                    List<UnLockheroData> list = avataManager.ForverData.UnlockHeroList;
                    if (m_clearCollectHeroIndex < list.Count)
                    {
                        string result = list[m_clearCollectHeroIndex].HeroGameDataString;
                        avataManager.MyAvatarData = new AvatarData(result);
                        avataManager.LoadAvatarData(result);
                        avataManager.MyAvatarData.UpLoad(ref m_upDataList);
                        CCloundManager.m_State = eUploadState.Clear_CollectAvatar;
                        // Weights for this job are 0.01 at start, 0.2 collection, 0.5 reading and
                        // 0.3 writing; AddProcess caps the 1.01 total and the end sets exactly 1.
                        AddProcess(0.2f / list.Count);
                        m_clearCollectHeroIndex++;
                    }
                    else
                    {
                        if (list.Count <= 0)
                        {
                            AddProcess(0.2f);
                        }
                        m_clearIndex = 0;
                        m_State = eUploadState.Clear_GetSaveValue;
                    }
                }
                break;
            case eUploadState.Clear_GetSaveValue:
                {
                    int tempIndex = 0;
                    // Same batching as Up_GetSaveValue, but values stay in the list instead of
                    // going into text, because storage is about to be wiped.
                    for (int i = m_clearIndex * MAX_DEAL_NUM; i < (m_clearIndex + 1) * MAX_DEAL_NUM; i++)
                    {
                        if (i >= m_upDataList.Count)
                        {
                            CCloundManager.m_State = eUploadState.Clear;
                            break;
                        }
                        switch ((eUploadType)m_upDataList[i].type)
                        {
                            case eUploadType.TByte:
                                m_upDataList[i].value = MyPlayerPref.GetInt(m_upDataList[i].key).ToString();
                                break;
                            case eUploadType.TInt:
                                m_upDataList[i].value = MyPlayerPref.GetInt(m_upDataList[i].key).ToString();
                                break;
                            case eUploadType.TFloat:
                                m_upDataList[i].value = MyPlayerPref.GetFloat(m_upDataList[i].key).ToString();
                                break;
                            case eUploadType.TDouble:
                                m_upDataList[i].value = MyPlayerPref.GetFloat(m_upDataList[i].key).ToString();
                                break;
                            case eUploadType.TString:
                                m_upDataList[i].value = MyPlayerPref.GetString(m_upDataList[i].key).ToString();
                                break;
                        }
                        tempIndex++;
                    }
                    AddProcess(0.5f * tempIndex / m_upDataList.Count);
                    m_clearIndex++;
                }
                break;
            case eUploadState.Clear:
                {
                    // Storage is wiped only after every value is held in m_upDataList; running
                    // this earlier would lose the values.
                    MyPlayerPref.DeleteAll();

                    GameDataManager.ClearAll();
                    MyPlayerPref.Save();
                    // m_clearIndex switches here from a batch number to an element index for the
                    // write-back.
                    m_clearIndex = 0;
                    m_State = eUploadState.Clear_SaveToLocal;
                }
                break;
            case eUploadState.Clear_SaveToLocal:
                {
                    int listCount = m_upDataList.Count;
                    for (int i = 0; i < MAX_DEAL_NUM; i++)
                    {
                        // Writes up to 30 entries per frame: TByte and TInt use the int setter,
                        // TFloat and TDouble the float setter.
                        if (m_clearIndex < listCount)
                        {
                            UploadData data = m_upDataList[m_clearIndex];
                            if (data.type == (int)eUploadType.TByte)
                            {
                                MyPlayerPref.SetInt(data.key, MyConvert_Convert.ToInt32(data.value), true);
                            }
                            else if (data.type == (int)eUploadType.TInt)
                            {
                                MyPlayerPref.SetInt(data.key, MyConvert_Convert.ToInt32(data.value), true);

                            }
                            else if (data.type == (int)eUploadType.TFloat)
                            {
                                MyPlayerPref.SetFloat(data.key, MyConvert_Convert.ToSingle(data.value), true);
                            }
                            else if (data.type == (int)eUploadType.TString)
                            {
                                MyPlayerPref.SetString(data.key, data.value, true);
                            }
                            else if (data.type == (int)eUploadType.TDouble)
                            {
                                MyPlayerPref.SetFloat(data.key, MyConvert_Convert.ToSingle(data.value), true);

                            }
                            m_clearIndex += 1;
                            // 0.3 is spread over the entries, so with 120 entries each one adds
                            // 0.0025.
                            AddProcess(0.3f / listCount);
                        }
                        else
                        {
                            MyPlayerPref.Save();
                            m_upDataList.Clear();
                            CCloundManager.m_State = eUploadState.None;
                            // Sets exactly 1 whatever the rounding of the summed steps.
                            SetProcess(1f);
                            LoginInit.GameGuardkey1 = SingletonObject<AvatarDataManager>.GetInst().ForverData.Key1;
                            LoginInit.GameGuardkey2 = SingletonObject<AvatarDataManager>.GetInst().ForverData.Key2;
                            LoginInit.EncryptionKey = string.Empty;
                            string id = SingletonObject<AvatarDataManager>.GetInst().ForverData.DeviceUniqueIdentifier;
                            LoginInit.EncryptionKey = SingletonBehaviour<ExternalInterface>.GetInst().GetEncryptionKey(id);
                            SingletonObject<AvatarDataManager>.GetInst().LoadForverData();
                            if (m_completeCallback != null)
                            {
                                m_completeCallback(0);
                            }
                            break;
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Running total of progress, capped at 1 by AddProcess.
    /// </summary>
    static float m_process = 0f;
    static Action<float> m_processCallback;
    /// <summary>
    /// Called with 0 when a restore or a clear completes; for upload it is passed to
    /// LoginManager.UpLoad.
    /// </summary>
    static Action<int> m_completeCallback;
    /// <summary>
    /// Segments of a downloaded save, one per '#'; null when no restore is pending.
    /// </summary>
    static string[] m_downloadDatas;
    /// <summary>
    /// Gathers the key*type*value# text across upload batches.
    /// </summary>
    static string m_upDataString = string.Empty;
    /// <summary>
    /// Adds one step's share and reports the running total, so a sum above 1, such as 1.01 from the
    /// clear job, is reported as 1.
    /// </summary>
    static void AddProcess(float process)
    {
        m_process += process;
        if (m_process > 1f)
        {
            m_process = 1f;
        }
        if (m_processCallback != null)
        {
            m_processCallback(m_process);
        }
    }
    /// <summary>
    /// Overwrites instead of adding; used to finish the clear job at exactly 1.
    /// </summary>
    static void SetProcess(float process)
    {
        m_process = process;
        if (m_processCallback != null)
        {
            m_processCallback(m_process);
        }
    }


    /// <summary>
    /// Only arms the job: the first Update collects account entries, and nothing is reported until
    /// collection adds progress.
    /// </summary>
    public static void Upload(Action<float> callback, Action<int> completeCallback)
    {
        CCloundManager.m_State = eUploadState.Up_CollectForver;
        m_upDataList.Clear();
        m_processCallback = callback;
        m_process = 0f;
        m_completeCallback = completeCallback;
    }

    /// <summary>
    /// Wipes local preferences and game data at once, before any downloaded entry is written, so
    /// until SaveToLocal finishes storage holds only the entries written so far; a null data string
    /// throws on Split.
    /// </summary>
    public static void DownLoad(string data, Action<float> callback, Action<int> completeCallback)
    {
        m_processCallback = callback;
        m_process = 0f;
        m_downLoadIndex = 0;
        m_completeCallback = completeCallback;
        CCloundManager.m_State = eUploadState.SaveToLocal;
        MyPlayerPref.DeleteAll();
        GameDataManager.ClearAll();
        MyPlayerPref.Save();
        m_downloadDatas = data.Split(new char[]
        {
            '#'
        });
        AddProcess(0.1f);
    }
    /// <summary>
    /// Starts the rebuild job, and the 0.01 makes the first callback fire right away with a nonzero
    /// value.
    /// </summary>
    public static void ClearRubbish(Action<float> processCallback, Action<int> completeCallback)
    {
        m_processCallback = processCallback;
        m_completeCallback = completeCallback;
        m_process = 0f;
        m_upDataList.Clear();
        CCloundManager.m_State = eUploadState.Clear_CollectForver;
        AddProcess(0.01f);
    }
}
