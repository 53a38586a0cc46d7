using UnityEngine;

/// <summary>
/// An npc's animation, kept as data: the action playing, its speed and the layer, passed on to
/// the model's Animator (which the engine stand-in records and does not animate).
/// </summary>
public class CAnimator
{
	Animator m_animator;
	int m_nLayer;
	float m_fSpeed = 1f;
	bool m_bLoop;

	public CAnimator(Animator animator, int layer)
	{
		m_animator = animator;
		m_nLayer = layer;
	}

	public float Speed
	{
		get { return m_fSpeed; }
		set
		{
			m_fSpeed = value;
			if (m_animator != null)
				m_animator.speed = value;
		}
	}

	public bool ApplyRootMotion
	{
		get { return m_animator != null && m_animator.applyRootMotion; }
		set
		{
			if (m_animator != null)
				m_animator.applyRootMotion = value;
		}
	}

	/// <summary>Plays an action: cross-fades to it when fade > 0, else plays it at once.</summary>
	public void PlayAction(string name, float speed, bool bLoop, object callback, float fade, object args)
	{
		m_bLoop = bLoop;
		Speed = speed;
		if (m_animator == null)
			return;
		if (fade > 0)
			m_animator.CrossFade(name, fade, m_nLayer);
		else
			m_animator.Play(name, m_nLayer);
	}

	public void Update()
	{
	}
}
