/*
 * Moves the game from one state to another. JumpTo runs the loader of the next state (the action);
 * with showLoading it first closes the open panels and puts up the loading screen (the loading
 * panel, menu hidden), and the action runs on the next frame (Update), once it shows and the
 * caller has finished setting up what the loader reads. The loader that finishes sets the new
 * state on ClientMain and closes the loading screen.
 */
using System;

public class CLoadingManager : SingletonObject<CLoadingManager>
{
    private Action m_pendingAction;

    public void JumpTo(eGameState from, eGameState to, Action action, bool showLoading = true, string loadingMap = null)
    {
        if (!showLoading)
        {
            if (action != null)
            {
                action();
            }
            return;
        }

        SingletonObject<UIManager>.GetInst().CloseAllWnd();
        MainMediator loading = SingletonObject<MainMediator>.GetInst();
        loading.Open(delegate()
        {
            loading.ShowMainMenu(false);
            m_pendingAction = action;
        });
    }

    public void Update()
    {
        Action action = m_pendingAction;
        m_pendingAction = null;
        if (action != null)
        {
            action();
        }
    }
}
