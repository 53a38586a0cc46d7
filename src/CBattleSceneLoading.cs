/*
 * Enters a battle (SingletonObject): EnterScene loads the battle scene of that map (which
 * releases the scene before it and starts the level's triggers and drops), preloads the battle
 * HUD (the summoned mercenary shows its hp and level on it), puts the avatar on
 * the "born" point (it summons its fighting mercenary itself), the npc to protect and the one to
 * rescue when the level names them, and the pet, sets the Battle state, takes the loading screen
 * down and opens the battle HUD as for a new battle; once the HUD is up the battle's clock and
 * kill count start and (the conditions show on it) the level's win and lose conditions are set.
 */
public class CBattleSceneLoading : SingletonObject<CBattleSceneLoading>
{
    /// <summary>bCloseLoading: the loading screen is up (JumpTo put it up) and goes once in.</summary>
    public void EnterScene(uint mapID, bool bCloseLoading)
    {
        BattleScene scene = SingletonObject<BattleScene>.GetInst();
        scene.Init(mapID);
        SingletonObject<FlywordMediator>.GetInst().preload();
        SingletonObject<BattleInfoMediator>.GetInst().PreloadUI();

        scene.CreateAvatar();
        scene.CreateProtectNpc();
        scene.CreateRescueNpc();
        scene.CreatePet();

        SingletonBehaviour<ClientMain>.GetInst().SetGameState(eGameState.Battle);

        if (bCloseLoading)
        {
            SingletonObject<MainMediator>.GetInst().Close();
        }

        BattleInfoMediator battleInfo = SingletonObject<BattleInfoMediator>.GetInst();
        battleInfo.IsInit = true;
        battleInfo.Open(delegate()
        {
            SingletonObject<TriggerManager>.GetInst().StartBattle();
            scene.InitProcess();
        });
    }
}
