/*
 * Plays dialogues (CBaseStory), one at a time: SetInitStoryEffect starts the story whose first
 * talk row is storyID and runs endCallback with args when it is over. A story asked for while
 * another plays ends the one playing first.
 */
public class CStoryManage : SingletonObject<CStoryManage>
{
    private CBaseStory m_currStory;

    public void SetInitStoryEffect(uint storyID, RegisterEvent endCallback, object[] args)
    {
        if (m_currStory != null)
        {
            CBaseStory last = m_currStory;
            m_currStory = null;
            last.End();
        }
        CBaseStory story = null;
        story = new CBaseStory(storyID, (object[] endArgs) =>
        {
            if (m_currStory == story)
            {
                m_currStory = null;
            }
            if (endCallback != null)
            {
                endCallback(endArgs);
            }
        }, args);
        m_currStory = story;
        story.Start();
    }
}
