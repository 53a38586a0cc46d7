/*
 * Queues timed tips and plays them one at a time on a single shared label. ShowTip opens the panel
 * and enqueues the tip, and Update advances only the head of the queue, dropping it once it
 * reports Finish.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlowTipMediator : BaseMediator
{
    private CLabel lab_tip;
    public List<SlowTipContent> m_contentQueue = new List<SlowTipContent>();
    private SlowTipContent m_currContent;

    public SlowTipMediator()
        : base("panel_ui_slowtip", null)
    { 
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        lab_tip = panel.GetElementBase("(Label)tip") as CLabel;
    }

    public void ShowTip(string str, Color color, float fadeTime, float stayTime)
    {
        // The entry is built and queued inside the delegate handed to Open, and it reads lab_tip
        // at the moment the delegate runs.
        Open(delegate
        {
            SlowTipContent content = new SlowTipContent();
            content.text = str;
            content.color = color;
            content.stayTime = stayTime;
            content.fadeTime = fadeTime;
            content.state = eSlowTipState.None;
            content.label = lab_tip;
            m_contentQueue.Add(content);
        });
    }

    public override void Update()
    {
        base.Update();
        // Only the head entry is updated, so tips sharing the label never overlap. The next one
        // starts on the following frame after removal.
        if (m_contentQueue.Count > 0)
        {
            m_contentQueue[0].Update();
            if (m_contentQueue[0].state == eSlowTipState.Finish)
            {
                m_contentQueue.RemoveAt(0);
            }
        }
    }

    public void ReleaseAll()
    {
        m_contentQueue.Clear();
    }
}
