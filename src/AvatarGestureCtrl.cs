using UnityEngine;

/// <summary>
/// Turns the battle gestures into the avatar's click handling: a tap moves (Onclick), a double tap
/// rolls (OnDoubleClick), a long press runs on (OnHoldClick). A charge started by ChargeStart is
/// released by the next tap as a hold. The camera is the one the taps are cast from.
/// </summary>
public class AvatarGestureCtrl
{
	Avatar m_pAvatar;
	Camera m_camera;
	bool m_bCharging = false;

	public AvatarGestureCtrl(Avatar avatar, Camera camera)
	{
		m_pAvatar = avatar;
		m_camera = camera;
	}

	public void Update()
	{
		if (m_bCharging && (m_pAvatar == null || m_pAvatar.IsDead()))
			m_bCharging = false;
	}

	public void Move(Vector3 vector)
	{
		if (m_bCharging)
		{
			m_bCharging = false;
			m_pAvatar.HandelClick(eMouseClick.OnHoldClick, vector);
			return;
		}
		m_pAvatar.HandelClick(eMouseClick.Onclick, vector);
	}

	public void DMove(Vector3 vector)
	{
		m_bCharging = false;
		m_pAvatar.HandelClick(eMouseClick.OnDoubleClick, vector);
	}

	public void ChargeStart()
	{
		m_bCharging = true;
	}

	public void HoldPress(Vector3 vector)
	{
		m_pAvatar.HandelClick(eMouseClick.OnHoldClick, vector);
	}
}
