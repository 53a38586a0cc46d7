/*
 * Sits on a picked-gold word of the fly word panel. SetFlyword puts the word over the npc;
 * GetGoldItem starts it: the word rises for LIFE_TIME seconds while the widgets given with
 * SetWordArray fade out, then the word leaves the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyWordControl : MonoBehaviour
{
    private const float LIFE_TIME = 1f;
    private const float RISE_HEIGHT = 1.5f;

    private List<GameObject> m_wordList = new List<GameObject>();
    private CPanel m_panel;
    private FlywordMediator m_mediator;
    private Vector3 m_npcPos;
    private float m_passTime = 0f;
    private bool m_bPlaying = false;

    public void SetFlyword(CPanel panel, FlywordMediator mediator, Vector3 npcPos)
    {
        m_panel = panel;
        m_mediator = mediator;
        m_npcPos = npcPos;
        m_passTime = 0f;
        m_bPlaying = false;
        m_mediator.UpdatePosition(m_panel, m_npcPos);
    }

    public void GetGoldItem(FlyWordType type)
    {
        m_passTime = 0f;
        m_bPlaying = true;
        SetAlpha(1f);
    }

    public void ClearWordList()
    {
        m_wordList.Clear();
    }

    public void SetWordArray(GameObject word)
    {
        if (word != null && !m_wordList.Contains(word))
        {
            m_wordList.Add(word);
        }
    }

    void Update()
    {
        if (!m_bPlaying)
        {
            return;
        }
        m_passTime += Time.deltaTime;
        float percent = Mathf.Clamp01(m_passTime / LIFE_TIME);
        m_mediator.UpdatePosition(m_panel, m_npcPos + new Vector3(0f, RISE_HEIGHT * percent, 0f));
        SetAlpha(1f - percent);
        if (percent >= 1f)
        {
            m_bPlaying = false;
            m_mediator.RemoveItem(m_panel);
        }
    }

    private void SetAlpha(float alpha)
    {
        for (int i = 0; i < m_wordList.Count; i++)
        {
            if (m_wordList[i] == null)
            {
                continue;
            }
            UIWidget widget = m_wordList[i].GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.alpha = alpha;
            }
        }
    }
}
