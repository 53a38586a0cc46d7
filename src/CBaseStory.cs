/*
 * One dialogue being played on the dialogue screen (TaskMediator): the talk rows from the story's
 * first row on, chained by NextID. Each line stays up for a time that grows with its length, then
 * the next one follows, or at once on a tap on the screen; after the last line the screen closes
 * and the end callback runs with its arguments. IsInGameStory is true while a dialogue plays: the joystick and the screen's close tap
 * wait for it.
 */
using UnityEngine;

public class CBaseStory
{
    public static bool IsInGameStory = false;

    private const float LINE_BASE_TIME = 2f;
    private const float LINE_CHAR_TIME = 0.05f;
    private const float LINE_MAX_TIME = 6f;

    private uint m_storyID;
    private RegisterEvent m_endCallback;
    private object[] m_args;
    private uint m_timerID = 0;
    private int m_nextTalkID = 0;
    private bool m_bEnd = false;

    public CBaseStory(uint storyID, RegisterEvent endCallback, object[] args)
    {
        m_storyID = storyID;
        m_endCallback = endCallback;
        m_args = args;
    }

    public void Start()
    {
        if (HolderManager.m_TalkHolder.GetStaticInfo(m_storyID) == null)
        {
            End();
            return;
        }
        IsInGameStory = true;
        SingletonObject<TaskMediator>.GetInst().Open(OnOpen);
    }

    private void OnOpen()
    {
        if (m_bEnd)
        {
            return;
        }
        ShowTalk((int)m_storyID);
    }

    private void ShowTalk(int talkID)
    {
        TalkContent talk = HolderManager.m_TalkHolder.GetStaticInfo(talkID);
        if (talk == null)
        {
            End();
            return;
        }
        string text = Common.GetText(talk.Text);
        SingletonObject<TaskMediator>.GetInst().InitPanel(talk.NpcID, text, string.Empty, (eDialogType)talk.DialogType, (eNpcNameType)talk.NameType);
        float time = Mathf.Min(LINE_BASE_TIME + text.Length * LINE_CHAR_TIME, LINE_MAX_TIME);
        m_timerID = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(time, OnNextTalk, talk.NextID);
        m_nextTalkID = talk.NextID;
        CElementBase full = SingletonObject<TaskMediator>.GetInst().panel.GetElementBase("(Button)fullscreen", false);
        if (full != null)
        {
            full.OnceClick = OnClickScreen;
        }
    }

    private void OnClickScreen(CElementBase element)
    {
        element.OnceClick = null;
        if (m_bEnd || m_timerID == 0)
        {
            return;
        }
        SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_timerID);
        OnNextTalk(m_nextTalkID);
    }

    private void OnNextTalk(params object[] args)
    {
        m_timerID = 0;
        if (m_bEnd)
        {
            return;
        }
        int nextID = (int)args[0];
        if (nextID == 0)
        {
            End();
            return;
        }
        ShowTalk(nextID);
    }

    /// <summary>
    /// Stops the dialogue (at its end or cut short), closes the screen and runs the end callback.
    /// </summary>
    public void End()
    {
        if (m_bEnd)
        {
            return;
        }
        m_bEnd = true;
        if (m_timerID != 0)
        {
            SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_timerID);
            m_timerID = 0;
        }
        IsInGameStory = false;
        TaskMediator task = SingletonObject<TaskMediator>.GetInst();
        if (task.IsOpen)
        {
            task.Close();
        }
        if (m_endCallback != null)
        {
            m_endCallback(m_args);
        }
    }
}
