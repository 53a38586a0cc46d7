/*
 * Animates one chat bubble through its life and then asks its ChatBubbleMediator to remove it.
 * SetChatElement must run first: it stores the label, sprite, panel and mediator, and starts the
 * show tweens. When the label's alpha tween finishes, OnLabelAlphaFinisht starts the hide tweens.
 * When the hide finishes, the panel is removed.
 */
using UnityEngine;

//*****聊天气泡控制脚本声明周期

public class ChatBubbleControl : MonoBehaviour {

    CLabel chatLabel;
    CSprite chatSpri;

    UITweenControl<TweenAlpha> chatAlpha;
    UITweenControl<TweenWidth> chatWidht;
    UITweenControl<TweenHeight> chatHieght;

    ChatBubbleMediator chatBobble;
    CPanel panel;

    /// <summary>
    /// Holds the label's printed size while the bubble grows, then the sprite's current size as the
    /// start point for shrinking.
    /// </summary>
    Vector2 textSize = Vector2.zero;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    //****设置气泡文本
    public void SetChatText(string text)
    {
        // Needs SetChatElement to have run first, since chatLabel is only assigned there.
        chatLabel.Text = text;
    }

    //*****设置ui元素知道：label,sprite,panel
    public void SetChatElement(CLabel label,CSprite sprite,CPanel panel,ChatBubbleMediator chat)
    {
        chatLabel = label;
        chatSpri = sprite;
        chatBobble = chat;
        this.panel = panel;
        Addtweener();
    }
    //*****添加动画
    private void Addtweener()
    {
        // Alpha is set to 0 before the tween starts, so the text does not appear at full opacity
        // before the fade-in.
        Color orcolor = chatLabel.GetColor();
		orcolor.a = 0f;
        chatLabel.SetColor(orcolor);
        chatAlpha = chatLabel.GetTweenAlpha();
		chatAlpha.Begin(chatLabel.ElementObj, 0f, 1f, 0.8f, 0.2f, AnimationCurveTool.CurveBaseType.AddCurve);
        chatAlpha.SetFinishDelegate(OnLabelAlphaFinisht, true);

        textSize = chatLabel.CalculatePrintedSize();
        // The sprite starts at zero size, then grows to the text size plus 35 in width and 12 in
        // height.
        chatSpri.SetSpriteSize(Vector2.zero);

        chatWidht = chatSpri.GetTweenWidth();
        chatWidht.Begin(chatSpri.ElementObj, 0f, textSize.x + 35, 0.8f, 0f, AnimationCurveTool.CurveBaseType.VariableCurve);
        chatHieght = chatSpri.GetTweenHeight();
        chatHieght.Begin(chatSpri.ElementObj, 0f, textSize.y + 12, 0.8f, 0f, AnimationCurveTool.CurveBaseType.VariableCurve);
    }

    private void OnLabelAlphaFinisht()
    {
        // Old finish delegates are cleared before the hide tweens start; otherwise this handler
        // could run again.
        RemoveDelegate();
        chatAlpha.Begin(chatLabel.ElementObj, 1f, 0f, 0.8f, 4.8f, AnimationCurveTool.CurveBaseType.AddCurve);
        chatLabel.GetTweenAlpha().SetFinishDelegate(OnLableHideFinish, true);

        // Shrinking starts from the sprite's size at this moment, not from the earlier text size.
        textSize = chatSpri.GetSpriteSize();

        chatSpri.GetTweenWidth().Begin(chatSpri.ElementObj, textSize.x, 0f, 0.8f, 5.0f, AnimationCurveTool.CurveBaseType.VariableCurve);

        chatSpri.GetTweenHeight().Begin(chatSpri.ElementObj, textSize.y, 0f, 0.8f, 5.0f, AnimationCurveTool.CurveBaseType.VariableCurve);
    }

    private void OnLableHideFinish()
    {
        RemoveBubble();
    }

    private void RemoveBubble()
    {
        // The panel is removed only if a mediator was given; the delegates are cleared either way.
        if (chatBobble != null)
            chatBobble.RemoveItem(panel);
        RemoveDelegate();
    }
    private void RemoveDelegate()
    {
        chatAlpha.RemoveEventDelegate();
        chatWidht.RemoveEventDelegate();
        chatHieght.RemoveEventDelegate();
    }
    
    
}
