/*
 * Types a label's text out gradually from mText, using unscaled real time so it keeps going while
 * the game is paused. A caller sets mText with mOffset at zero, and each due Update shows a longer
 * prefix. At the end the fields reset, but the label keeps the full text.
 */
using UnityEngine;

/// <summary>
/// Very simple script that makes it possible to type out the label's text over time, as if someone was typing it in realtime.
/// </summary>

public class TypeWriteEffectExtend : MonoBehaviour
{
	UILabel mLabel;

	/// <summary>
	/// How many characters per second are revealed.
	/// </summary>

	public int charsPerSecond = 120;

    public string mText;
    public int mOffset;

    private float mNextChar;

	// Use this for initialization
	void Start () { GetLabelComponent(); }

    private void Update()
    {
        if (!string.IsNullOrEmpty(mText))
        {
            if (mOffset < mText.Length && this.enabled)
            {
                if (mNextChar <= RealTime.time)
                {
                    charsPerSecond = Mathf.Max(1, charsPerSecond);

                    // Determine the delay imposed by this character
                    float delay = 1f / charsPerSecond;
                    char c = mText[mOffset];
                    // The delay is chosen from the character at the offset before any tag
                    // skipping, so a tag takes the normal delay.
                    if (c == '.' || c == '\n' || c == '!' || c == '?') delay *= 4f;

                    // A bracketed tag of 8 or 3 characters is skipped whole and shown together
                    // with the next character. Example: '[abcdef]Hi' at offset 0 shows
                    // '[abcdef]H'.
                    if (mOffset + 7 < mText.Length && c == '[' && mText[mOffset + 7] == ']')
                    {
                        mOffset += 8;
                    }
                    if (mOffset + 2 < mText.Length && c == '[' && mText[mOffset + 2] == ']')
                    {
                        mOffset += 3;
                    }

                    mNextChar = RealTime.time + delay;
                    mLabel.supportEncoding = true;
                    // Encoding is switched on so revealed tags are treated as markup, not as
                    // visible text.
                    mOffset = Mathf.Min(mOffset + 1, mText.Length);
                    mLabel.text = mText.Substring(0, mOffset);
                }
            }
            else
            {
                mOffset = 0;
                mText = string.Empty;
                mNextChar = 0;
            }
        }
    }

    /// <summary>
    /// UILabel component
    /// </summary>
    private void GetLabelComponent()
    {
        if (mLabel == null)
        {
            mLabel = base.GetComponent<UILabel>();
        }
    }
}
