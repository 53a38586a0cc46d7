/*
 * Sits on a scene's rain or snow object. OpenRain loads the weather effect, puts it under this
 * object and keeps it over the followed transform (the player) each frame; density, speed and
 * range are kept as set. CloseRain hides the effect; ResetTransform follows another player and
 * camera. Open tells whether the weather is on.
 */
using UnityEngine;

public class RainManage : MonoBehaviour
{
    public enum eRainRange
    {
        Small,
        Middle,
        Large,
    }

    public float m_density = 1f;
    public float m_speed = 10f;
    public eRainRange m_rainRange = eRainRange.Small;

    private bool m_bOpen = false;
    private Transform m_follow;
    private Transform m_followCam;
    private GameObject m_effect;
    private string m_path = string.Empty;

    public bool Open
    {
        get { return m_bOpen; }
    }

    public void OpenRain(Transform follow, Transform followCam, string path)
    {
        m_follow = follow;
        m_followCam = followCam;
        if (m_effect != null && m_path != path)
        {
            Destroy(m_effect);
            m_effect = null;
        }
        m_path = path;
        if (m_effect == null)
        {
            LoadHelp.LoadObject(path, path, ThreadPriority.Normal, LoadEffectCompleted);
        }
        else
        {
            m_effect.SetActive(true);
        }
        m_bOpen = true;
        gameObject.SetActive(true);
    }

    public void CloseRain()
    {
        m_bOpen = false;
        if (m_effect != null)
        {
            m_effect.SetActive(false);
        }
    }

    public void ResetTransform(Transform follow, Transform followCam)
    {
        m_follow = follow;
        m_followCam = followCam;
        FollowTarget();
    }

    private void LoadEffectCompleted(string interim, Object asset)
    {
        GameObject prefab = asset as GameObject;
        if (prefab == null || interim != m_path)
        {
            return;
        }
        m_effect = Instantiate(prefab) as GameObject;
        m_effect.transform.parent = transform;
        m_effect.SetActive(m_bOpen);
        FollowTarget();
    }

    void Update()
    {
        if (m_bOpen)
        {
            FollowTarget();
        }
    }

    private void FollowTarget()
    {
        if (m_effect == null || m_follow == null)
        {
            return;
        }
        m_effect.transform.position = m_follow.position;
    }
}
