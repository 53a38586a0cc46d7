/*
 * Enters the home town (SingletonObject): EnterScene loads the town scene, the player's avatar
 * (which sets the Home state once it is in) and the town's npcs, rolls the day if the network time
 * brings a new one, takes the loading screen down, then opens the home hub with the npc names,
 * title and companion names over the town, and starts the guide. A hero left hanging up offline
 * is greeted by the offline screen, the only way to collect and end the hang-up.
 */
public class CHomeLoading : SingletonObject<CHomeLoading>
{
    /// <summary>bCloseLoading: the loading screen is up (JumpTo put it up) and goes once in.</summary>
    public void EnterScene(uint sceneID, bool bCloseLoading)
    {
        HomeScene scene = SingletonObject<HomeScene>.GetInst();
        scene.Init(sceneID);
        scene.CreatePlayerMode();

        CHomeNpc homeNpc = SingletonObject<CHomeNpc>.GetInst();
        homeNpc.ReleaseHomeNpc(eObjectDestroyType.Memory);
        homeNpc.CreateHomeNpc();

        SingletonBehaviour<ClientMain>.GetInst().RollDay();

        if (bCloseLoading)
        {
            SingletonObject<MainMediator>.GetInst().Close();
        }

        SingletonObject<HomeMainMediator>.GetInst().Open(delegate()
        {
            homeNpc.InitNpcName();
            SingletonObject<TitleNameMediator>.GetInst().Open(null);
            SingletonObject<MercenaryNameMediator>.GetInst().Open(null);
            SingletonObject<GuideManager>.GetInst().CheckGuide();
            if (SingletonObject<AvatarDataManager>.GetInst().ForverData.OfflinePlayerID != 0)
            {
                SingletonObject<OfflineMediator>.GetInst().Open();
            }
        });
    }
}
