/// <summary>
/// One buff on an npc: its row, who cast it, its lifetime and its tick timer.
/// </summary>
public class CBuff
{
	public BuffContent Info;
	public CBaseNpc Caster;
	Timer m_lifeTimer = new Timer();
	Timer m_tickTimer = new Timer();
	bool m_bForever;

	public CBuff(BuffContent info, CBaseNpc caster, float fTime)
	{
		Info = info;
		Caster = caster;
		Refresh(fTime);
	}

	/// <summary>Restarts the lifetime: fTime when given, else the row's LastTime (0 = forever).</summary>
	public void Refresh(float fTime)
	{
		float last = fTime > 0 ? fTime : Info.LastTime;
		m_bForever = last <= 0;
		if (!m_bForever)
			m_lifeTimer.SetTimer(last);
		if (Info.Interval > 0)
			m_tickTimer.SetTimer(Info.Interval);
	}

	public bool IsOver()
	{
		return !m_bForever && m_lifeTimer.IsExpired(false);
	}

	/// <summary>True each time the tick interval has passed (the timer restarts itself).</summary>
	public bool Tick()
	{
		return Info.Interval > 0 && m_tickTimer.IsExpired(true);
	}
}
