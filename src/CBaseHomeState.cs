/*
 * Base class for the home avatar's action states. Each state holds its avatar and state id and
 * plays the matching action on entry. The idle state also stops navigation, and the run state
 * leaves itself once the avatar reports arrival.
 */
using UnityEngine;

public class CBaseHomeState
{
    protected CBaseHomeAvatar m_pHomeAvatar;
    protected eActionState m_state;

    public CBaseHomeState(CBaseHomeAvatar pAvatar,eActionState state)
    {
        m_pHomeAvatar = pAvatar;
        m_state = state;
    }

    public virtual void EnterState()
    {
    }

    public virtual void LeaveState()
    {
    }

    public virtual void Update()
    {
    }

    public eActionState GetState()
    {
        return m_state;
    }
}

public class CHomeNormalState : CBaseHomeState
{
    public CHomeNormalState(CBaseHomeAvatar pAvatar)
        : base(pAvatar,eActionState.Idle)
    {
    }

    public override void EnterState()
    {
        base.EnterState();
        m_pHomeAvatar.PlayAction(m_state, 1.0f, false, 0.2f);
        m_pHomeAvatar.StopNavMeshAgent();
    }
}

public class CHomeRunState : CBaseHomeState
{
    /// <summary>
    /// Must be set through SetActionSpeed before EnterState; otherwise the run action plays at 0.
    /// </summary>
    private float m_fActionSpeed;
    public CHomeRunState(CBaseHomeAvatar pAvatar)
        : base(pAvatar,eActionState.RunInHome)
    {
    }

    public override void EnterState()
    {
        base.EnterState();
        m_pHomeAvatar.PlayAction(m_state, m_fActionSpeed, false, 0.05f);
    }

    public void SetActionSpeed(float fSpeed)
    {
        m_fActionSpeed = fSpeed;
    }

    public override void Update()
    {
        base.Update();
        // Checked every frame; reaching the destination makes the avatar leave the run state.
        if( m_pHomeAvatar.CheckReached() )
        {
            m_pHomeAvatar.LeaveState(m_state);
        }
    }
}
