/// <summary>
/// 气泡提示框
/// </summary>

using UnityEngine;

public class ChatBubbleMediator : BillboardMediator
{
    private Vector3 tranVector;

    public ChatBubbleMediator() : base("panel_ui_chat_case", "(DynamicComponent)chat_case", "component_chatcase"){
    }        
           

    /// <summary>
    /// Returns null when the list container isn't bound. Otherwise it adds a bubble item, sizes the
    /// sprite to the label's printed text and places it relative to the label using setY and the
    /// text height.
    /// </summary>
    public CPanel AddChatBobble(string text)
    {
        if (m_pDymComponent == null)
        {
            return null;
        }
        CPanel panel = m_pDymComponent.AddItem("component_chatcase");
        CSprite mysprite = panel.GetElementBase("(Sprite)left_chat") as CSprite;       
        
        CLabel lab_name_left = panel.GetElementBase("(Label)left_text") as CLabel;
        lab_name_left.Text = text;
        mysprite.SetSpriteSize(lab_name_left.CalculatePrintedSize());
        mysprite.LocalPosition = lab_name_left.LocalPosition + new Vector3(-lab_name_left.setY, -lab_name_left.CalculatePrintedSize().y - lab_name_left.setY);
        // The existing ChatBubbleControl is reused or a new one is added; SetChatElement starts
        // its animations right away.
        ChatBubbleControl chat = panel.ElementObj.GetComponent<ChatBubbleControl>();
        if(chat == null)
            chat = panel.ElementObj.AddComponent<ChatBubbleControl>();
        chat.SetChatElement(lab_name_left, mysprite,panel, this);
        // The mediator opens itself on the first bubble, so callers don't need to open it.
        if (!IsOpen)
        {
            Open();
        }
        return panel;
    }
}
