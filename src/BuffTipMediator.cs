/*
 * Shows a tooltip for an active time gift buff. SetBuffInfo opens the panel and fills the name, a
 * percentage description and a marker that appears when the gift count exceeds one. It then sizes
 * the background to the text and places the panel. The TimeGiftData it was given is kept, and
 * Update reads that object's timer on each call to refresh the remaining-time label.
 */
using UnityEngine;

public class BuffTipMediator : BaseMediator
{
    private CSprite spr_tipsBg = null;
    private CLabel lab_name = null;
    private CLabel lab_describe = null;
    private CLabel lab_time = null;
    private GameObject doubleObj = null;

    private TimeGiftData m_data = null;
    public BuffTipMediator() : base("panel_ui_bufftips") { }

    protected override void AddEvent()
    {
        base.AddEvent();
        spr_tipsBg = panel.GetElementBase("(Sprite)tipsbg") as CSprite;
        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        lab_describe = panel.GetElementBase("(Label)describe") as CLabel;
        lab_time = panel.GetElementBase("(Label)time") as CLabel;
        doubleObj = panel.FindChild("double");
    }

    public void SetBuffInfo(TimeGiftData data)
    {
        Open(delegate ()
        {
            m_data = data;
            TimeGiftContent giftCopntent = HolderManager.m_TimeGiftHolder.GetStaticInfo(data.TimeGiftID);
            if (giftCopntent != null)
            {
                lab_name.Text = Common.GetText(giftCopntent.Name);
                // The stacked value is Buff[1] times data.Num divided by 100, followed by a
                // percent sign; for example 500 and 2 give 10%.
                lab_describe.Text = Common.GetTextS((uint)giftCopntent.Describe, giftCopntent.Buff[1] * data.Num / 100 + "%");
                if (data.Num > 1)
                {
                    doubleObj.SetActive(true);
                }
                else
                {
                    doubleObj.SetActive(false);
                }
                lab_time.Text = string.Empty;
            }
            // Height is 150 plus the description label's height, so longer text grows the
            // background before it is used to position the panel.
            spr_tipsBg.Height = 150 + lab_describe.Height;
            panel.ElementObj.transform.localPosition = Common.GetTipsPos(spr_tipsBg.Width, spr_tipsBg.Height);
        });
    }

    public override void Update()
    {
        base.Update();
        if (m_data != null)
        {
            int leftTime = (int)m_data.m_pTimer.GetLeftTime();
            // Below 14400 remaining, the countdown text is wrapped in the ff2222 colour tag,
            // otherwise in 22ffff; [-] closes the tag.
            if (leftTime < 14400)
            {
                lab_time.Text = Common.GetText(9000126) + ":[ff2222]" + Common.TimeToString(leftTime) + "[-]";
            }
            else
            {
                lab_time.Text = Common.GetText(9000126) + ":[22ffff]" + Common.TimeToString(leftTime) + "[-]";
            }
        }
    }
}
