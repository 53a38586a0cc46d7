/*
 * The home avatar's action states: idle and running. EnterState leaves the current state and
 * enters the new one; IdelInHome counts as idle.
 */
public class CHomeStateMgr
{
    private CHomeNormalState m_normalState;
    private CHomeRunState m_runState;
    private CBaseHomeState m_currState;

    public CHomeStateMgr(CBaseHomeAvatar pAvatar)
    {
        m_normalState = new CHomeNormalState(pAvatar);
        m_runState = new CHomeRunState(pAvatar);
    }

    public CHomeRunState RunState
    {
        get { return m_runState; }
    }

    public eActionState GetActionState()
    {
        return m_currState == null ? eActionState.Idle : m_currState.GetState();
    }

    public void EnterState(eActionState state)
    {
        CBaseHomeState next = (state == eActionState.RunInHome || state == eActionState.Run) ? (CBaseHomeState)m_runState : m_normalState;
        if (m_currState != null)
        {
            m_currState.LeaveState();
        }
        m_currState = next;
        m_currState.EnterState();
    }

    public void Update()
    {
        if (m_currState != null)
        {
            m_currState.Update();
        }
    }
}
