/*
 * Drives an NGUI UISlider as a progress bar, with the foreground sprite as the fill. SetValue
 * clamps a value and applies it at once, hiding the fill at zero. SetValueWithAnim advances the
 * fill by speed per second on each call, so it must be called every frame, and it raises
 * fillFineshed at the target or at the end of each loop. looptimes counts the full 0-to-1 passes
 * left before the bar heads for the target, and the two colour methods drive a ping-pong tint
 * tween on the fill.
 */
using UnityEngine;

public class CProgressBar : CElementBase
{
    private UISlider uiSlider = null;
    public bool isValueChange = false;
    public int looptimes = 0;
    public delegate void FillFineshed();
    public FillFineshed fillFineshed;

    public CProgressBar() { }
    /// <summary>
    /// 将血条颜色设置到目标颜色
    /// </summary>
    /// <param name="startColor"></param>
    /// <param name="endColor"></param>
    /// <param name="duc"></param>
    public void SetFGColorTo(Color startColor, Color endColor, float duc)
    {
        // Reuses or adds a TweenColor on the fill sprite and restarts it from the beginning,
        // swinging between the two colours over duc seconds each way.
        TweenColor tween = this.GetForeground().gameObject.GetComponent<TweenColor>();
        if (tween == null)
        {
            tween = this.GetForeground().gameObject.AddComponent<TweenColor>();
        }
        tween.ResetToBeginning();
        tween.from = startColor;
        tween.to = endColor;
        tween.duration = duc;
        tween.style = UITweener.Style.PingPong;
        tween.enabled = true;
    }
	public void SetFGColorEnable(bool falg)
	{
			TweenColor tween = this.GetForeground().gameObject.GetComponent<TweenColor>();
			if (tween == null)
			{
				tween = this.GetForeground().gameObject.AddComponent<TweenColor>();
			}
			// The fill is reset to white before the tween is switched, so turning the tween off
			// leaves the bar white.
			this.GetForeground().color = Color.white;
			tween.enabled = falg;
	}
	public void SetValueWithAnim(float targetValue, float speed)
	{
        if (looptimes < 1)
        {
            // For example, with value 0.2, target 0.5, speed 1 and 0.1 s frames, the value moves
            // to about 0.3, 0.4 and 0.5. Once it is no longer below the target it snaps to 0.5,
            // stops the tint, clears isValueChange and fires fillFineshed.
            if (MySlider.value < targetValue)
            {
                this.GetForeground().gameObject.SetActive(true);
                MySlider.value += Time.deltaTime * speed;
            }
            else
            {
                MySlider.value = targetValue;
                this.SetFGColorEnable(false);
                isValueChange = false;
                OnFillFineshed();
            }
        }
        else
        {
            // While loops remain, the fill runs to 1, then fillFineshed fires, the value resets to
            // 0 and looptimes drops by one. Once looptimes reaches 0, later calls head for
            // targetValue.
            if (MySlider.value < 1)
            {
                this.GetForeground().gameObject.SetActive(true);
                MySlider.value += Time.deltaTime * speed;
            }
            else//循环
            {
                OnFillFineshed();
                MySlider.value = 0;
                looptimes -= 1;
                
            }
        }	
	}
 
    void OnFillFineshed()
    {
        if (fillFineshed != null)
        {
            fillFineshed();
        }
    }

	public void SetValue(float sliderValue)
	{
        // Clamps to the range 0 to 1, so -0.3 becomes 0 and 1.4 becomes 1. The fill object is
        // deactivated at 0 and reactivated for any positive value.
        if (sliderValue <= 0)
        {
            sliderValue = 0;
        }
        if (sliderValue >= 1)
        {
            sliderValue = 1;
        }
		MySlider.value = sliderValue;
		if (sliderValue <= 0.0f)
		{
			this.GetForeground().gameObject.SetActive(false);
		}
		else {
			
			this.GetForeground().gameObject.SetActive(true);
		}
	}

    public Vector2 GetSize()
    {
        Vector2 vec = Vector2.zero;
        vec.x = GetForeground().width;
        vec.y = GetForeground().height;
        return vec;
    }

	public float GetValuePercent()
	{
		return MySlider.value;
	}
    public UISlider MySlider
    {
        get
        {
            if (null == uiSlider)
            {
                uiSlider = m_Obj.GetComponent<UISlider>();
            }
            return uiSlider;
        }

    }

    /// <summary>
    /// GetBackground and GetForeground return null when the slider's widget is not a UISprite.
    /// </summary>
    public UISprite GetBackground()
    {
        return MySlider.backgroundWidget as UISprite;
    }
    public UISprite GetForeground()
    {
        return MySlider.foregroundWidget as UISprite;
    }
}
