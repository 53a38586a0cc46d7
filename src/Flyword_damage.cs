/*
 * A damage number over an npc (also the base of the heal and critical numbers). Reset starts it
 * where it was put: it rises for LIFE_TIME seconds (an enemy's number drifts right, the player's
 * left, an enemy's scaled by EnemyScale), then hands its pooled object to callback. Show false
 * keeps its renderers off.
 */
using System;
using UnityEngine;

public class Flyword_damage : MonoBehaviour
{
    protected const float LIFE_TIME = 0.8f;
    protected const float RISE_SPEED = 1.5f;
    protected const float DRIFT_SPEED = 0.5f;

    public Action<FactoryObject> callback;
    public FactoryObject fo;
    public bool Show = true;
    public bool m_bEnemy = false;
    public float EnemyScale = 1f;

    protected float m_passTime = 0f;
    protected bool m_bPlaying = false;
    protected Vector3 m_startPosition;
    protected Vector3 m_startScale = Vector3.one;
    private bool m_bScaleSet = false;

    public virtual void Reset()
    {
        if (!m_bScaleSet)
        {
            m_startScale = transform.localScale;
            m_bScaleSet = true;
        }
        m_passTime = 0f;
        m_bPlaying = true;
        m_startPosition = transform.position;
        transform.localScale = m_startScale * (m_bEnemy ? Mathf.Max(EnemyScale, 1f) : 1f);
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = Show;
        }
    }

    void Update()
    {
        if (!m_bPlaying)
        {
            return;
        }
        m_passTime += Time.deltaTime;
        transform.position = m_startPosition + GetOffset(m_passTime);
        if (m_passTime >= LIFE_TIME)
        {
            m_bPlaying = false;
            if (callback != null)
            {
                callback(fo);
            }
        }
    }

    protected virtual Vector3 GetOffset(float time)
    {
        float drift = m_bEnemy ? DRIFT_SPEED : -DRIFT_SPEED;
        return new Vector3(drift * time, RISE_SPEED * time, 0f);
    }
}
