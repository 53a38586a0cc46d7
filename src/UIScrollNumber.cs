/*
 * Animates a UILabel's number, or a pair of numbers written as "a/b", from the value it currently
 * shows to a target over about one second. StartScroll reads the starting values from the label's
 * text, stores the targets and works out a per-second speed from the distance. Update then calls
 * ScrollNumber every frame, which moves a float offset toward each target and writes the rounded
 * value back to the label. Once every number has reached its target, or stepped past it, the label
 * is set to the exact targets and scrolling stops until StartScroll is called again.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIScrollNumber : MonoBehaviour {

    /// <summary>
    /// Records the direction of a number's previous step; a step in the opposite direction means
    /// the rounded value has already passed its target.
    /// </summary>
    private enum eScrollType
    {
        None,
        Increasing,
        Decreasing,
        Equal
    }

    /// <summary>
    /// ScrollNumber reads these to spot a reversal, and StartScroll resets them to None so the
    /// first step may go either way.
    /// </summary>
    private eScrollType fristNumScroolType;
    private eScrollType secondNumScrollType;
    private UILabel m_uiLabel;
    private float mAgentNumber;
    private bool startScroll;
    private  int[] targetValues = new int[2];
    /// <summary>
    /// True while that number is still moving. ScrollNumber clears a flag when its number reverses
    /// or reaches its target, and sets both back to true when a scroll finishes so the next scroll
    /// starts active.
    /// </summary>
    private bool secondNumOnOff;
    private bool fristNumOnOff;
    private int mfristNum;
    private int msecondNum;
    /// <summary>
    /// The values parsed from the label at the start of a scroll, with a float offset for each; the
    /// value shown is RoundToInt(start + offset).
    /// </summary>
    private List<float> StartValues = new List<float>();
    private List<float> ChangeValues = new List<float>();
    private float mfirstspeed=1;
    private float msecondspeed=1;
    /// <summary>
    /// Length of a scroll in seconds; GetScrollSpeed divides each distance by it.
    /// </summary>
    private float time=1;

	/// <summary>
	/// Runs every frame, but ScrollNumber does nothing until StartScroll sets startScroll.
	/// </summary>
	void Update() 
    {
        ScrollNumber(mfristNum,msecondNum);
    }


    /// <summary>
    /// The second target of 0 is ignored when the label holds a single number.
    /// </summary>
    public void StartScroll(int fristnumber)
    {
        StartScroll(fristnumber, 0);
    }

    /// <summary>
    /// The label must be fetched before GetStartNumber reads its text, and the targets must be
    /// stored before GetScrollSpeed measures the distance to them.
    /// </summary>
    public void StartScroll(int firstnumber, int secondnumer)
    {
        m_uiLabel = this.gameObject.GetComponent<UILabel>();
        GetStartNumber();
        fristNumScroolType = eScrollType.None;
        secondNumScrollType = eScrollType.None;
        startScroll = true;
        mfristNum = firstnumber;
        msecondNum = secondnumer;
        GetScrollSpeed();
    }

    void ScrollNumber(int firstnumber,int secondnumer)
    {
        if (startScroll)
        {
            targetValues[0] = firstnumber;
            targetValues[1] = secondnumer;
            if (StartValues.Count != 0)
            {
                if (StartValues.Count == 1)
                {
                    // Single-number mode. Example: start 10, target 12, speed 2, deltaTime 0.3:
                    // the offsets run 0.6, 1.2, 1.8, showing 11, 11 and 12, and the next frame
                    // lands in the final else branch.
                    if (targetValues[0] > Mathf.RoundToInt(StartValues[0] + ChangeValues[0])&&fristNumOnOff)
                    {
                        // The previous step went down, so the value has now fallen below the
                        // target: show the target and clear the flag, so the next frame finishes
                        // the scroll in the else branch.
                        if(fristNumScroolType==eScrollType.Decreasing)
                        {
                            fristNumOnOff = false;
                            m_uiLabel.text = targetValues[0].ToString();
                        }
                        else
                        {
							fristNumScroolType=eScrollType.Increasing;
                            ChangeValues[0] += mfirstspeed * Time.deltaTime;
                            m_uiLabel.text = Mathf.RoundToInt(StartValues[0] + ChangeValues[0]).ToString();
                        }
                    }
                    else if (targetValues[0] < Mathf.RoundToInt(StartValues[0] + ChangeValues[0]) && fristNumOnOff)
                    {
                        if (fristNumScroolType == eScrollType.Increasing)
                        {
                            fristNumOnOff = false;
                            m_uiLabel.text = targetValues[0].ToString();
                        }
                        else
                        {
							fristNumScroolType=eScrollType.Decreasing;
                            ChangeValues[0] -= mfirstspeed * Time.deltaTime;
                            m_uiLabel.text = Mathf.RoundToInt(StartValues[0] + ChangeValues[0]).ToString();
                        }
                    }
                    else 
                    {
                        // Reached when the rounded value equals the target or when an overshoot
                        // has cleared the flag. The flag is set back to true here for the next
                        // scroll.
                        fristNumScroolType = eScrollType.Equal;
                        startScroll = false;
                        fristNumOnOff = true;
                        m_uiLabel.text = targetValues[0].ToString();
                        return;
                    }
                }
                else if (StartValues.Count == 2)
                {
                    // Two-number mode. Each number moves on its own. A reversal clears that
                    // number's flag but still applies this frame's step, and the exact targets
                    // replace the shown values once both numbers stop.
                    if (Mathf.RoundToInt(StartValues[0] + ChangeValues[0]) > targetValues[0] && fristNumOnOff)
                    {
						if (fristNumScroolType == eScrollType.Increasing)
						{
							fristNumOnOff=false;
						}
                        fristNumScroolType = eScrollType.Decreasing;
                        ChangeValues[0] -= mfirstspeed * Time.deltaTime;
                    }
                    else if (Mathf.RoundToInt(StartValues[0] + ChangeValues[0]) < targetValues[0] && fristNumOnOff)
                    {
						if (fristNumScroolType == eScrollType.Decreasing)
						{
							fristNumOnOff=false;
						}
                        fristNumScroolType = eScrollType.Increasing;
                        ChangeValues[0] += mfirstspeed * Time.deltaTime;
                    }
                    else
                    {
                        fristNumScroolType = eScrollType.Equal;
						fristNumOnOff = false;
                    }

                    if (Mathf.RoundToInt(StartValues[1] + ChangeValues[1]) > targetValues[1] && secondNumOnOff)
                    {
						if (secondNumScrollType == eScrollType.Increasing)
						{
							secondNumOnOff=false;
						}
                        secondNumScrollType = eScrollType.Decreasing;
                        ChangeValues[1] -= msecondspeed * Time.deltaTime;
                    }
                    else if (Mathf.RoundToInt(StartValues[1] + ChangeValues[1]) < targetValues[1] && secondNumOnOff)
                    {
						if (secondNumScrollType == eScrollType.Decreasing)
						{
							secondNumOnOff=false;
						}
                        secondNumScrollType = eScrollType.Increasing;
                        ChangeValues[1] += msecondspeed * Time.deltaTime;
                    }
                    else
                    {
                        secondNumScrollType=eScrollType.Equal;
                        secondNumOnOff = false;
                    }
                    // Shows the values in progress in the same "a/b" form that GetStartNumber
                    // parses.
                    m_uiLabel.text = Mathf.RoundToInt(StartValues[0] + ChangeValues[0]).ToString() + "/" + Mathf.RoundToInt(StartValues[1] + ChangeValues[1]).ToString();
                    if (fristNumOnOff == false && secondNumOnOff == false)
                    {
                        startScroll = false;
                        m_uiLabel.text = targetValues[0].ToString() + "/" + targetValues[1].ToString();
                        secondNumOnOff = true;
                        fristNumOnOff = true;
                        return;
                    }
                }
            }
            else
            {
                // Reached when the object has no UILabel or its text was empty. Because
                // startScroll stays true, this logs on every frame.
                MyLog.Log("scroll number's target number is null!");

            }
        }
        
    }

    void GetStartNumber()
    {
        // Clearing both lists keeps StartValues and ChangeValues the same length, as ScrollNumber
        // indexes them together.
        StartValues.Clear();
        ChangeValues.Clear();
        string currentLabelString=string.Empty;
        if (m_uiLabel!=null)
        {
            currentLabelString=m_uiLabel.text;
            if (!string.IsNullOrEmpty(currentLabelString))
            {
                if (currentLabelString.Contains("/"))
                {
                    secondNumOnOff = true;
                    fristNumOnOff = true;
                    // A text with more than two parts gives a Count that neither branch of
                    // ScrollNumber handles. A part that is not an integer makes int.Parse throw
                    // here.
                    string[] stringSeparators = currentLabelString.Split(new char[] { '/' });
                    int L = stringSeparators.Length;
                    int parsedNumber = 0;
                    for (int i = 0; i < L; i++)
                    {
                        parsedNumber = int.Parse(stringSeparators[i]);
                        StartValues.Add(parsedNumber);
                        ChangeValues.Add(0);
                    }
                }
                else
                {
                    int n = 0;
                    // If the text doesn't parse, n stays 0 and the scroll starts from 0.
                    try
                    {
                        n = int.Parse(currentLabelString);
                    }catch
                    {
                    }
                    fristNumOnOff = true;
                    int targetValue = n;
                    StartValues.Add(targetValue);
                    ChangeValues.Add(0);
                }
            }
            else
            {
                MyLog.Log("current label's text is null!");
            }
        }
    }

    /// <summary>
    /// The speed covers the whole distance in time seconds. Example: label "40", target 100, time 1
    /// gives 60 per second. If the label was "3/10" with targets 8 and 20, the speeds are 5 and 10.
    /// </summary>
    void GetScrollSpeed()
    {
        if (StartValues.Count != 0)
        {

            if (StartValues.Count == 1)
            {
                float changeValue = Mathf.Abs(1f * (mfristNum - StartValues[0]));
                // RoundToInt keeps the first speed a whole number. A distance of 0 gives speed 0,
                // which ScrollNumber finishes at once through its equal branch.
                mfirstspeed = Mathf.RoundToInt(changeValue /time);
            }
            else
            {
                float changevalue1 = Mathf.Abs(1f * (mfristNum - StartValues[0]));
                float changevalue2 = Mathf.Abs(1f * (msecondNum - StartValues[1]));
                mfirstspeed = Mathf.RoundToInt(changevalue1 / time);
                // Unlike the first speed, this one is not rounded.
                msecondspeed = changevalue2 / time;
            }

        }
    }
   
}
