/*
 * The "miss" word over an npc that dodged (also the base of the "immune" word). Reset starts it
 * where it was put: it slides sideways (moveDir -1 left for the player, 1 right for an enemy)
 * and up for LIFE_TIME seconds, then hands its pooled object to callback. Show false keeps its
 * renderers off.
 */
using System;
using UnityEngine;

public class Flyword_miss : MonoBehaviour
{
    private const float LIFE_TIME = 0.8f;
    private const float SLIDE_SPEED = 1f;
    private const float RISE_SPEED = 0.8f;

    public Action<FactoryObject> callback;
    public FactoryObject fo;
    public bool Show = true;
    public int moveDir = 1;

    private float m_passTime = 0f;
    private bool m_bPlaying = false;
    private Vector3 m_startPosition;

    public void Reset()
    {
        m_passTime = 0f;
        m_bPlaying = true;
        m_startPosition = transform.position;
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
        transform.position = m_startPosition + new Vector3(moveDir * SLIDE_SPEED * m_passTime, RISE_SPEED * m_passTime, 0f);
        if (m_passTime >= LIFE_TIME)
        {
            m_bPlaying = false;
            if (callback != null)
            {
                callback(fo);
            }
        }
    }
}
