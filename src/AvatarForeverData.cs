/*
 * The player's forever data seen through the recharge screen's title award: it reads and writes
 * the ForverData it was made from.
 */
public class AvatarForeverData
{
    private ForverData m_data;

    public AvatarForeverData(ForverData data)
    {
        m_data = data;
    }

    public static implicit operator AvatarForeverData(ForverData data)
    {
        return data == null ? null : new AvatarForeverData(data);
    }

    public int SponsorID
    {
        get { return m_data.SponsorID; }
        set { m_data.SponsorID = value; }
    }
}
