/*
 * Plays a name banner for the current challenge each time the panel updates. The left and right
 * caps slide apart while the center stretches, then the name fades in, and finally the whole panel
 * fades out. The three stages chain through onFinished callbacks, and m_name carries the text
 * between them.
 */
using UnityEngine;

public class MapNameMediator : BaseMediator
{
    CSprite spr_left;
    CSprite spr_right;
    CSprite spr_center;
    CLabel lab_name;
    UIPanel m_myPanel;
    string m_name;

    public MapNameMediator() :
        base("panel_ui_mapname", null)
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();
        
        spr_left = panel.GetElementBase("(Sprite)left") as CSprite;
        spr_right = panel.GetElementBase("(Sprite)right") as CSprite;
        spr_center = panel.GetElementBase("(Sprite)center") as CSprite;
        lab_name = panel.GetElementBase("(Label)name") as CLabel;

        // The final fade-out acts on this UIPanel, found on the left sprite's parent.
        m_myPanel = spr_left.ElementObj.transform.parent.GetComponent<UIPanel>();
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        int missionID = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
        ChallengeContent cc = HolderManager.m_ChallengeHolder.GetStaticInfo(missionID);
        // When no challenge content is found, m_name keeps its previous value.
        if (cc != null)
        {
            m_name = Common.GetText(cc.Name);
        }

        // The start pose is reset on every update, because the last showing left the panel at
        // alpha 0 with the caps spread.
        spr_left.ElementObj.transform.localPosition = new Vector3(-20, 0, 0);
        spr_right.ElementObj.transform.localPosition = new Vector3(20, 0, 0);
        spr_center.MySprite.width = 8;
        lab_name.Text = string.Empty;
        lab_name.MyLabel.alpha = 0;
        m_myPanel.alpha = 1;

        TweenPosition tp = TweenPosition.Begin(spr_left.ElementObj, 1, new Vector3(-125, 0, 0));
        tp.method = UITweener.Method.EaseOut;
        tp.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);

        TweenPosition tp1 = TweenPosition.Begin(spr_right.ElementObj, 1, new Vector3(125, 0, 0));
        tp1.method = UITweener.Method.EaseOut;
        tp1.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);

        // The width grows from 8 to 215 over 1 second while the caps move from ±20 to ±125; when
        // it finishes, the name fade-in starts.
        TweenWidth tw = TweenWidth.Begin(spr_center.MySprite, 1, 215);
        tw.method = UITweener.Method.EaseOut;
        tw.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        EventDelegate.Add(tw.onFinished, TweenWidthCompleted);
    }

    void TweenWidthCompleted()
    {
        lab_name.Text = m_name;
        TweenAlpha ta = TweenAlpha.Begin(lab_name.ElementObj, 1, 1);
        ta.from = 0;
        ta.method = UITweener.Method.EaseInOut;
        ta.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        EventDelegate.Add(ta.onFinished, TweenAlphaCompleted);
    }

    void TweenAlphaCompleted()
    {
        TweenAlpha ta = TweenAlpha.Begin(m_myPanel.gameObject, 1, 0);
        ta.from = 1;
        // The name stays fully visible for 1 second, then the whole panel fades to 0 over 1
        // second.
        ta.delay = 1;
        ta.method = UITweener.Method.EaseInOut;
        ta.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
    }

    public override void Update()
    {
        base.Update();
    }
}
