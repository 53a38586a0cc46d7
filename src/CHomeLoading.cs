/*
 * Enters the home town (SingletonObject): EnterScene loads the town scene, the player's avatar
 * (which sets the Home state once it is in) and the town's npcs, takes the loading screen down,
 * then opens the home hub with the npc names, title and companion names over the town, and
 * starts the guide.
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
        });
    }
}
