/*
 * Shows a text notice panel, only while the game is in the Login state. UpdateNotice stores the
 * text with '@' turned into line breaks and opens the panel; ShowNotice then puts the text in the
 * label after opening.
 */
using UnityEngine;

public class SystemNoticeMediator : BaseMediator
{
    CLabel _labContent;
    CButton _btnClose;


    CUITexture tex_textBg;

    public SystemNoticeMediator()
        : base("panel_ui_systemnotice", null)
    {
    }
    string mNoticeText;

    protected override void AddEvent()
    {
        base.AddEvent();
        _labContent = panel.GetElementBase("(Label)content") as CLabel;
        _btnClose = panel.GetElementBase("(Button)fanhui") as CButton;
        if (_btnClose != null)
        {
            _btnClose.SetClickDelegate(OnClickClose);
        }

        tex_textBg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
    }

    void OnClickClose(CButton btn)
    {
        Close();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)title2", 2000005);
        Common.SetStaticLabel(panel, "(Label)fanhuitip", 2000006);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        UITool.LoadIconTexture(tex_textBg, "title_ration", eResType.Public);
    }


    /// <summary>
    /// 更新通知内容界面
    /// </summary>
    public void UpdateNotice(string notice)
    {
        // Notices that arrive outside the Login state or are empty are dropped without opening the
        // panel.
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() != eGameState.Login)
        {
            return;
        }
        
        if (string.IsNullOrEmpty(notice))
        {
            return;
        }
        // '@' marks line breaks in the incoming text.
        mNoticeText = notice.Replace("@", "\n");
        Open(ShowNotice);

    }
    void ShowNotice()
    {
        this._labContent.Text = mNoticeText;
       
        GameObject go = _labContent.ElementObj.transform.parent.gameObject;
        if (go != null)
        {
            // Adds an NGUI collider sized to the label's parent so that the area can receive touch
            // input.
            NGUITools.AddWidgetCollider(go);
        }
    }
}
