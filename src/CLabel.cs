/*
 * Wraps an NGUI UILabel, caching it and the character spacing it had when first found. Setting
 * Text adapts the spacing and the space-to-newline option to the configured language, then turns
 * literal backslash-n sequences into line breaks. The colour setters accept channels as 0–1 or
 * 0–255 and divide any channel above 1 by 255. Other members pass depth, alpha, size, gradient and
 * effect settings straight to the label, and CalculatePrintedSize measures the current text
 * through NGUIText.
 */
using System;
using UnityEngine;

public class CLabel : CElementBase
{
    private UILabel uiLabel = null;
	/// <summary>
	/// These fields hold the spacing read in MyLabel on the first lookup. Text's default case
	/// restores them, so languages without a case of their own keep that spacing.
	/// </summary>
	private int spacingX=0;
	private int spacingY =0;
    public CLabel() { }

    public override void Init()
    {
        
    }
    public override string Text
    {
        get { 
            return MyLabel.text;
        }
        set 
        {
			if(MyLabel != null)
			{
                // The listed languages get zero horizontal spacing and no space-to-newline, and
                // English also gets zero spacing but with ReplaceSpaceWithNewLine on. spacingY is
                // restored only in the default branch and is otherwise left as it is.
                switch (CGameConfig.GetInst().LanguageType)
                {
                    case eLanguageType.Janpan:
                    case eLanguageType.Korean:
                    case eLanguageType.Arab:
                    case eLanguageType.YueNan:    
                    case eLanguageType.YinDu:
                    case eLanguageType.TaiGuo:
                        
                        MyLabel.spacingX = 0;
                        MyLabel.ReplaceSpaceWithNewLine = false;
                  
                        break;

                        case eLanguageType.English:
                        MyLabel.spacingX = 0;
                        MyLabel.ReplaceSpaceWithNewLine = true;
                  
                        break;

                    default:
                        MyLabel.spacingX = spacingX;
                        MyLabel.spacingY = spacingY;
                        MyLabel.ReplaceSpaceWithNewLine = false;
                      break;
                }
                // A backslash followed by n in the incoming text becomes a real newline, so text
                // stored with that escape shows as two lines.
                string value2 = value.Replace("\\n", "\n");
                MyLabel.text = value2;
			}
        }
    }
    public int Height { get { return MyLabel.height; } }

    public int Depth
    {
        get { return MyLabel.depth; }
        set 
        {
            MyLabel.depth = value;
        }
    }
    /// <summary>
    /// Each channel is handled on its own: (255, 0.5, 128, 1) becomes (1, 0.5, about 0.502, 1). A
    /// channel of exactly 1 stays 1 and reads as full intensity.
    /// </summary>
    public void SetColor(Color color)
    {
		if(color.r > 1)
		{
			color.r = color.r / 255.0f;
		}
		if(color.g > 1)
		{
			color.g = color.g / 255.0f;
		}
		if(color.b > 1)
		{
			color.b = color.b / 255.0f;
		}
		if(color.a > 1)
		{
			color.a = color.a / 255.0f;
		}

        MyLabel.color = color;
    }
    public void SetEffectType(UILabel.Effect effect)
    {
        MyLabel.effectStyle = effect;
    }

    /// <summary>
    /// Every colour is converted through ColorTrans before any is applied, and nothing is written
    /// if the label is missing. The effect styles default to None, so leaving them out clears any
    /// existing effects.
    /// </summary>
    public void  MulColorSet(bool applygradient,  Color colorTop, Color  colorBottom, Color  effectColor,Color effectPart , 
        Color color, UILabel.Effect effectStlye = UILabel.Effect.None, UILabel.Effect effectPartStlye = UILabel.Effect.None)
    {
        colorTop = ColorTrans(colorTop);
        colorBottom = ColorTrans(colorBottom);
        effectColor = ColorTrans(effectColor);
        effectColor = ColorTrans(effectColor);
        color = ColorTrans(color);
        effectPart = ColorTrans(effectPart);

        if(MyLabel != null)
        {         
            MyLabel.applyGradient = applygradient;
            MyLabel.gradientTop = colorTop;
            MyLabel.gradientBottom = colorBottom;
            MyLabel.effectStyle = effectStlye;
            MyLabel.effectColor = effectColor;
            MyLabel.effectStylePart = effectPartStlye;
            MyLabel.effectColorPart = effectPart;
            MyLabel.color = color;
        }     
    }

	/// <summary>
	/// Applies the same per-channel rule as SetColor and returns the converted copy, since Color is
	/// a struct.
	/// </summary>
	Color ColorTrans(Color c)
	{
		if(c.r > 1)
		{
			c.r = c.r / 255.0f;
		}
		if(c.g > 1)
		{
			c.g = c.g / 255.0f;
		}
		if(c.b > 1)
		{
			c.b = c.b / 255.0f;
		}
		if(c.a > 1)
		{
			c.a = c.a / 255.0f;
		}
		return c;
	}

    public void SetEffectPartType(UILabel.Effect effect)
    {
        MyLabel.effectStylePart = effect;

    }
    public Color GetColor()
    { 
      return  MyLabel.color;
    }
    public bool Gradient
    {
        get { return MyLabel.applyGradient; }
        set { MyLabel.applyGradient = value; }
    }

    /// <summary>
    /// Divides every channel by 255 whatever its size, so it expects 0–255 input: (255, 128, 0,
    /// 255) gives (1, about 0.502, 0, 1).
    /// </summary>
    public Color EffectColor
    {
        set { MyLabel.effectColor = new Color(value.r / 255, value.g / 255, value.b / 255, value.a / 255);
		}
	}
	/// <summary>
	/// setX, setY and SetWordSpace write the label's spacing directly and leave the cached values
	/// that Text restores unchanged.
	/// </summary>
	public int setX
	{
		get { return MyLabel.spacingX; }
		set { 
			MyLabel.spacingX = value;
		}
	}
	public  int setY
	{
		
		get { return MyLabel.spacingY; }
		set { MyLabel.spacingY = value; }
	}

    public float SetAlpha
    {
		get { return MyLabel.alpha; }
		set { MyLabel.alpha = value; }
    }
    /// <summary>
    /// The first successful lookup also records the label's spacing for Text's default case. If no
    /// UILabel exists it stays null and the lookup is repeated.
    /// </summary>
    public UILabel MyLabel
    {
        get
        {
            if (null == uiLabel)
            {

                uiLabel = m_Obj.GetComponent<UILabel>();

				if (uiLabel != null)
				{
					spacingX = uiLabel.spacingX;
					spacingY = uiLabel.spacingY;
				}
            }

            return uiLabel;
        }
    }
    public void MakePixelPerfect()
	{
		MyLabel.MakePixelPerfect();
	}
    /// <summary>
    /// Returns the transform's local scale, not the widget's width and height, which LabelSize
    /// gives.
    /// </summary>
    public Vector2 GetRect()
    {
        Vector3 vec = MyLabel.cachedTransform.localScale;
        return new Vector2(vec.x, vec.y);
    }
	public Vector2 LabelSize
	{
		get { 
			Vector2 size = Vector2.zero;
			size.x = MyLabel.width;
			size.y = MyLabel.height;
			return size ;
		}
		set 
		{
			// Fractional sizes are truncated, so 120.7 becomes 120.
			MyLabel.width = (int)value.x;
			MyLabel.height = (int)value.y;
		}
	}
	public void SetWordSpace(int spacingX, int spacingY)
	{
		MyLabel.spacingX = spacingX;
		MyLabel.spacingY = spacingY;
	}
    public Vector2 CalculatePrintedSize()
    {
        // Loads this label's settings into NGUIText's shared state, then sets width, font size
        // and zero horizontal spacing before measuring. The size is
        // fontSize divided by pixelDensity and rounded, so 24 at density 2 gives 12.
        MyLabel.UpdateNGUIText();
        NGUIText.rectWidth = this.MyLabel.width;
        NGUIText.finalSize = Mathf.RoundToInt((float)MyLabel.fontSize / NGUIText.pixelDensity);
        NGUIText.finalSpacingX = 0f;
        Vector2 cSize = NGUIText.CalculatePrintedSize(this.MyLabel.text);
        return cSize;
    }
}
