/*
 * Offers Simplified Chinese or English. Each button opens an OK/Cancel popup with text 2000030.
 * Only OK changes the configured language and sends the game back to the Login state; Cancel does
 * nothing.
 */
using UnityEngine;

public class ChangeLanguageMediator : BaseMediator
{
    CButton btn_chinese;
    CButton btn_english;
    public ChangeLanguageMediator()
        : base("panel_ui_changelanguage")
    {

    }
    protected override void AddEvent()
    {
        base.AddEvent();
        btn_chinese = panel.GetElementBase("(Button)chinese") as CButton;
        btn_chinese.SetClickDelegate(OnClickChinese);
        btn_english = panel.GetElementBase("(Button)english") as CButton;
        btn_english.SetClickDelegate(OnClickEnglish);
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)select", 9000014);
        CLabel lbl_chinese = panel.GetElementBase("(Label)chinese") as CLabel; ;
        // Both option labels are fixed strings instead of entries from the text table, so their
        // wording doesn't change with the selected language.
        lbl_chinese.Text = "简体中文";
        CLabel lbl_english = panel.GetElementBase("(Label)english") as CLabel;
        lbl_english.Text = "English";
    }

    private void OnClickChinese(CButton button)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,Common.GetText(2000030),
        delegate(PopFrameMediator.ClickType clickType)
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                SingletonObject<CGameConfig>.GetInst().ChangeLanguage(eLanguageType.SimpleChinese);
                // The language change happens before the switch to the login state, so the new
                // state starts with the new language setting.
                SingletonBehaviour<ClientMain>.GetInst().SetGameState(eGameState.Login);
            }
        });
    }
    private void OnClickEnglish(CButton button)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2000030),
        delegate(PopFrameMediator.ClickType clickType)
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                SingletonObject<CGameConfig>.GetInst().ChangeLanguage(eLanguageType.English);
                SingletonBehaviour<ClientMain>.GetInst().SetGameState(eGameState.Login);
            }
        });
    }
}
