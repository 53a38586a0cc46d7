/*
 * The start behaviour: the start scene's GameObject holds it. Awake makes it the shared instance and
 * adds the native bridge and the GM console beside it (the channel SDK component joins them in
 * SDKManager.Init, so the phone's answers sent to this GameObject reach it). Start boots the game:
 * remote settings, save keys and the lasting save data, the SDK, sound, the network time and the UI,
 * whose first loads go on to the splash, the static data and the main menu. Each frame it drives the
 * managers nothing else ticks, and the scene of the current state. The network time, when it comes,
 * rolls the daily counts on a new day.
 */
using System;
using UnityEngine;

public class ClientMain : SingletonBehaviour<ClientMain>
{
    /// <summary>
    /// The game states as MainMediator names them (ClientMain.eGameState.X); the same values as the
    /// global eGameState.
    /// </summary>
    public static class eGameState
    {
        public const global::eGameState None = global::eGameState.None;
        public const global::eGameState Login = global::eGameState.Login;
        public const global::eGameState ChooseRole = global::eGameState.ChooseRole;
        public const global::eGameState Home = global::eGameState.Home;
        public const global::eGameState Battle = global::eGameState.Battle;
    }

    /// <summary>
    /// The build's channel: a plain Android channel whose payments go through the phone.
    /// </summary>
    public eSDKType SdkType = eSDKType.Oppo;

    /// <summary>
    /// The channel id sent to the order servers (the channel's analytics id).
    /// </summary>
    public string ThirdChannelID = "1000";

    public string Version = "1.0.0";

    /// <summary>
    /// Debug switch: when false no monster is spawned.
    /// </summary>
    public bool BrushMonster = true;

    /// <summary>
    /// Debug switch: relic animations run a hundred times faster.
    /// </summary>
    public bool QuickReliceUp = false;

    private global::eGameState m_gameState = global::eGameState.None;

    private DateTime m_netTime = DateTime.MinValue;

    /// <summary>
    /// The time from the network (time service or cloud login); MinValue while unknown. Each time
    /// that arrives rolls the day when it is a new one (RollDay) and counts the time away on the timers.
    /// </summary>
    public DateTime NetTime
    {
        get { return m_netTime; }
        set
        {
            m_netTime = value;
            RollDay();
            SingletonObject<CTimerManager>.GetInst().OnNetTime(value);
        }
    }

    public override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<ExternalInterface>();
        gameObject.AddComponent<GMCommand>();
    }

    void Start()
    {
        CDNData.Load();

        GameDataManager.Init();
        LoginInit.GameGuardkey1 = SingletonObject<AvatarDataManager>.GetInst().ForverData.Key1;
        LoginInit.GameGuardkey2 = SingletonObject<AvatarDataManager>.GetInst().ForverData.Key2;
        LoginInit.EncryptionKey = string.Empty;
        string id = SingletonObject<AvatarDataManager>.GetInst().ForverData.DeviceUniqueIdentifier;
        LoginInit.EncryptionKey = SingletonBehaviour<ExternalInterface>.GetInst().GetEncryptionKey(id);
        SingletonObject<AvatarDataManager>.GetInst().LoadForverData();

        SingletonObject<SDKManager>.GetInst().Init();
        SingletonObject<CMusicManager>.GetInst().Init();
        MyNetTime.GetNetTime(null);
        SingletonObject<UIManager>.GetInst().Init();
    }

    void Update()
    {
        SingletonObject<UIManager>.GetInst().Update();
        GameDataManager.Update();
        CCloundManager.Update();
        HttpMgr.ForUpdate();
        SingletonObject<CTimerManager>.GetInst().Update();
        SingletonObject<UnityCallBackManager>.GetInst().Update();
        SingletonObject<SDKManager>.GetInst().Update();
        SingletonObject<CMusicManager>.GetInst().Update();
        SingletonObject<CParticleManager>.GetInst().Update();
        SingletonObject<SkillManager>.GetInst().Update();
        SingletonObject<TimeGiftManager>.GetInst().Update();
        SingletonObject<GuideManager>.GetInst().Update();
        SingletonObject<CLoadingManager>.GetInst().Update();

        switch (m_gameState)
        {
            case global::eGameState.Home:
                SingletonObject<HomeScene>.GetInst().Update();
                break;
            case global::eGameState.Battle:
                SingletonObject<BattleScene>.GetInst().Update();
                break;
        }
    }

    void LateUpdate()
    {
        SingletonObject<UIManager>.GetInst().LateUpdate();
    }

    /// <summary>
    /// Once the network time and a hero are known, and the time's day differs from the day saved
    /// with the last roll (ForverData.LastNetTime, ticks): the sign-in moves on a day (after the
    /// last row back to day 1) and may be signed again, the day's ad views and daily missions are
    /// new, and the day is saved. The home's loader asks again when a hero comes in.
    /// </summary>
    public void RollDay()
    {
        AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
        if (m_netTime == DateTime.MinValue || manager.MyAvatarData == null)
        {
            return;
        }
        ForverData forverData = manager.ForverData;
        long last;
        if (long.TryParse(forverData.LastNetTime, out last) && new DateTime(last).Date == m_netTime.Date)
        {
            return;
        }
        forverData.SignInDay = (byte)(forverData.SignInDay % HolderManager.m_SignInHolder.GetDict().Count + 1);
        forverData.HasSignIn = 0;
        forverData.LeftAdvertisingNum = CDNData.MaxAdvertisingNum;
        SingletonObject<MissionManager>.GetInst().RefreshMissionEveryday();
        forverData.LastNetTime = m_netTime.Ticks.ToString();
    }

    public global::eGameState GetCurrentState()
    {
        return m_gameState;
    }

    /// <summary>
    /// Enters a state. Login shows the main menu with its buttons; ChooseRole opens hero select.
    /// Home and Battle are set by their loaders once the scene is up.
    /// </summary>
    public void SetGameState(global::eGameState state)
    {
        // Going to the main menu from any state takes the open windows down with it.
        if (state == global::eGameState.Login && m_gameState != global::eGameState.None)
        {
            SingletonObject<UIManager>.GetInst().CloseAllWnd();
        }
        m_gameState = state;
        switch (state)
        {
            case global::eGameState.Login:
                MainMediator mainMediator = SingletonObject<MainMediator>.GetInst();
                mainMediator.Open(delegate()
                {
                    mainMediator.ShowMainMenu(true);
                    SingletonObject<SystemNoticeMediator>.GetInst().UpdateNotice(CDNData.Notice);
                });
                break;
            case global::eGameState.ChooseRole:
                SingletonObject<SelectRoleMediator>.GetInst().Open();
                break;
        }
    }
}
