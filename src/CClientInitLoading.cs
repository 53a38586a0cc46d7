/*
 * The first load after boot. ResourceManager brackets the static data load with StartLoading and
 * EndLoading, and calls SplashCompleted once the splash has played and the loading panel is up.
 * When both are done the game enters the Login state, which reveals the main menu.
 */
public class CClientInitLoading : SingletonObject<CClientInitLoading>
{
    private bool m_bDataLoaded = false;
    private bool m_bSplashCompleted = false;

    public void StartLoading()
    {
        m_bDataLoaded = false;
    }

    public void EndLoading()
    {
        m_bDataLoaded = true;
        CheckCompleted();
    }

    public void SplashCompleted()
    {
        m_bSplashCompleted = true;
        CheckCompleted();
    }

    private void CheckCompleted()
    {
        if (m_bDataLoaded && m_bSplashCompleted)
        {
            SingletonBehaviour<ClientMain>.GetInst().SetGameState(eGameState.Login);
        }
    }
}
