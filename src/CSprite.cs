/*
 * Wraps the NGUI UISprite on this element's object, exposing atlas and sprite name, size, color,
 * alpha, depth and fill. The component is looked up once on first use and cached, and every member
 * goes through it.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class CSprite : CElementBase
{

    private UISprite m_sprite;
    public CSprite()
    { }

    public UISprite MySprite
    {
        get
        {
            if (null == m_sprite)
            {
                // If the object has no UISprite this stays null, and the lookup is retried on the
                // next access.
                m_sprite = m_Obj.GetComponent<UISprite>();
            }

            return m_sprite;
        }
    }

    /// <summary>
    /// 设置图集
    /// </summary>
    /// <param name="atlas"></param>图集
    /// <param name="name"></param>图集Sprite name
    /// <param name="bNeedPerfect"></param>是否需要完美显示
    public void SetSprite(UIAtlas atlas, string name, bool bNeedPerfect = false)
    {
        MySprite.atlas = atlas;
        MySprite.spriteName = name;

        if (bNeedPerfect)
        {
            // Pixel-perfect sizing is applied only to Simple sprites, so any other type is logged
            // and switched to Simple first.
            if (MySprite.type != UISprite.Type.Simple)
            {
                MyLog.LogWarning("SetSprite:" + name + "..warning:type is " + MySprite.type);
                MySprite.type = UISprite.Type.Simple;
            }
            MySprite.MakePixelPerfect();
        }
    }
    /// <summary>
    /// Width has no setter here; SetWidthHeight or SetSpriteSize change it.
    /// </summary>
    public int Width { get { return MySprite.width; } }
    public int Height { get { return MySprite.height; } set { MySprite.height = value; } }

    public int Depth
    {
        get
        {
            return MySprite.depth;
        }

        set
        {
            MySprite.depth = value;
        }
    }

    /// <summary>
    /// 获取当前的贴图
    /// </summary>
    public Texture GetTexture
    {
        get
        {
            // Returns null when there is no sprite component or no atlas set.
            if (MySprite != null && MySprite.atlas != null)
            {
                return MySprite.atlas.texture;
            }
            return null;
        }

    }
    /// <summary>
    /// 将sprite 置为空
    /// </summary>
    public void ResetSprite()
    {
        MySprite.atlas = null;
        MySprite.spriteName = string.Empty;
    }

    /// <summary>
    /// 更换当前的图片
    /// </summary>
    /// <param name="name"></param>新图片名称
    public void SetSprite(String name, bool bNeedPerfect = false)
    {
        // Changes only the sprite name; the atlas set earlier stays in use.
        MySprite.spriteName = name;

        if (bNeedPerfect)
        {
            MySprite.MakePixelPerfect();
        }
    }
    /// <summary>
    /// 完美显示图片像素
    /// </summary>
    public void MakePixelPerfect()
    {
        MySprite.MakePixelPerfect();
    }

    /// <summary>
    /// 设置sprite 类型
    /// </summary>
    /// <param name="type"></param>
    public void SetSpriteType(UISprite.Type type)
    {
        MySprite.type = type;
    }

    /// <summary>
    /// 设置图片颜色
    /// </summary>
    /// <param name="color"></param>
    public void SetSpriteColor(Color color)
    {
        // If any of r, g or b exceeds 1, all three are treated as 0 to 255 values and divided. For
        // example, (255, 128, 0) becomes (1, about 0.502, 0). Alpha is never rescaled.
        if (color.r > 1.0f || color.g > 1.0f || color.b > 1.0f)
        {
            color.r /= 255.0f;
            color.g /= 255.0f;
            color.b /= 255.0f;
        }
        MySprite.color = color;
    }

    /// <summary>
    /// 灰度化处理
    /// </summary>
    /// <param name="bGray"></param>
    public void SetGrayscale(bool bGray)
    {
        if (bGray)
        {
            // Only red is switched between 0 and 1, and green, blue and alpha are kept. Passing
            // through SetSpriteColor rescales them only if green or blue is above 1.
            SetSpriteColor(new Color(0f, MySprite.color.g, MySprite.color.b, MySprite.color.a));
        }
        else
        {
            SetSpriteColor(new Color(1f, MySprite.color.g, MySprite.color.b, MySprite.color.a));
        }
    }

    /// <summary>
    /// 获取当前图片ID
    /// </summary>
    /// <returns></returns>
    public string GetSpriteName()
    {
        return MySprite.spriteName;
    }

    public string spriteName
    {
        get
        {
            return MySprite.spriteName;
        }
        set
        {
            MySprite.spriteName = value;
        }
    }

    public void SetFillAmount(float fValue)
    {
        MySprite.fillAmount = fValue;
    }

    public float GetFillAmount()
    {
        // A sprite whose type is not Filled always reports 0, whatever fill amount is stored.
        if (MySprite.type != UISprite.Type.Filled)
        {
            return 0f;
        }

        return MySprite.fillAmount;
    }
    /// <summary>
    /// 要设置背景，1.需要touch获取当前大小
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="anchor"></param>
    public void SetBackground(bool flag, [Optional][DefaultParameterValue(BackgroundAnchor.BKAnchor.STRETCH)] BackgroundAnchor.BKAnchor anchor)
    {
        if (flag)
        {
            // Adds a BackgroundAnchor only when missing, then sets a 1024 by 768 base size.
            // Passing false changes nothing and leaves any existing anchor in place.
            BackgroundAnchor bc = m_Obj.GetComponent<BackgroundAnchor>();

            if (null == bc)
            {
                bc = m_Obj.AddComponent<BackgroundAnchor>();
            }

            bc.anchor = anchor;

            MySprite.width = 1024;
            MySprite.height = 768;
        }
    }


    /// <summary>
    /// 设置图片宽高
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void SetWidthHeight(int width, int height)
    {
        MySprite.width = width;
        MySprite.height = height;
        // A width of 2 or less hides the sprite by disabling it; any wider size enables it again.
        if (width <= 2)
        {
            MySprite.enabled = false;
        }
        else
        {
            MySprite.enabled = true;
        }
    }


    /// <summary>
    /// 设置sprite 的尺寸
    /// </summary>
    /// <param name="size"></param>
    public void SetSpriteSize(Vector2 size)
    {
        // Fractional sizes are truncated toward zero.
        MySprite.width = (int)size.x;
        MySprite.height = (int)size.y;
    }
    /// <summary>
    /// 得到sprite的尺寸
    /// </summary>
    /// <returns></returns>
    public Vector2 GetSpriteSize()
    {
        Vector2 temp = Vector2.zero;
        temp.x = MySprite.width;
        temp.y = MySprite.height;
        return temp;
    }

    public void SetAlpha(float a)
    {
        MySprite.alpha = a;
    }
    public float GetAlpha()
    {
        return MySprite.alpha;
    }
    public void MakePixelPerfectByHeight(int height)
    {
        UISpriteData sprite = MySprite.GetAtlasSprite();
        if (sprite != null)
        {
            // Keeps the atlas sprite's aspect ratio at the requested height. A 200 by 100 sprite
            // at height 50 gets width 200 / (100 / 50) = 100. Nothing changes when no atlas sprite
            // data is found.
            MySprite.width = (int)(sprite.width / ((float)sprite.height / (float)height));
            MySprite.height = height;
        }
    }
}
