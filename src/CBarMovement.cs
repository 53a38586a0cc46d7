/*
 * Animates an experience bar from the value it shows toward a target over a quarter second each
 * time a target is set. Every frame it reports the level and fill fraction, and it fires a
 * callback for each level gained. Callers supply delegates that turn cumulative experience into
 * experience within a level and give a level's maximum; SetSimpleExp substitutes a single-level
 * pair of its own.
 */
using UnityEngine;


public class CBarMovement : MonoBehaviour
{
    public BarMovementDelegate movementCallback;
    public BarLevelUpDelegate levelupCallback;
    public BarTest barTestCallback;

    private int _totalExp;

    private int _startExp;

    private int _currExp;

    private float _startTime;

    private int _currLevel;

    private int _resultLevel;

    private int _simpleMaxExp;

    BarLeftExpDelegate m_leftExpDelegate;
    BarMaxExpDelegate m_maxExpDelegate;

    void Awake()
    {
        this._totalExp = 0;
        this._startExp = 0;
        this._currExp = -1;
        this._startTime = 0.0f;
        this._currLevel = 0;
        this._resultLevel = 0;
    }

    /// <summary>
    /// With immediatly the bar jumps straight to totalExp. Otherwise the tween restarts from the
    /// value currently shown and heads toward totalExp and level.
    /// </summary>
    public void SetTotalExp(int totalExp, int level, bool immediatly, BarLeftExpDelegate leftExpDelegate, BarMaxExpDelegate maxExpDelegate)
    {
        if (immediatly)
        {
            this._startExp = totalExp;
            this._currExp = -1;
            this._totalExp = this._startExp;
            this._currLevel = level;
            this._resultLevel = level;
        }
        else
        {
            this._totalExp = totalExp;
            this._resultLevel = level;
            this._startExp = this._currExp;
            this._startTime = Time.time;
        }

        m_leftExpDelegate = leftExpDelegate;
        m_maxExpDelegate = maxExpDelegate;
    }

    /// <summary>
    /// Single-level mode: experience is used as it is and divided by maxExp, so currExp 25 of
    /// maxExp 50 gives a fill of 0.5; maxExp must be non-zero.
    /// </summary>
    public void SetSimpleExp(int maxExp, int currExp, bool immediatly)
    {
        if (immediatly)
        {
            this._startExp = currExp;
            this._currExp = this._startExp;
            this._totalExp = this._startExp;
            this._currLevel = 1;
        }
        else
        {
            this._totalExp = currExp;
            this._resultLevel = 1;
            this._currLevel = 1;
            this._startExp = this._currExp;
            this._startTime = Time.time;
        }

        _simpleMaxExp = maxExp;

        m_leftExpDelegate = SimpleLeftExpCallback;
        m_maxExpDelegate = MaxExpCallback;
    }

    int SimpleLeftExpCallback(int exp, ref int level)
    {
        return exp;
    }

    int MaxExpCallback(int level)
    {
        return _simpleMaxExp;
    }

    void Update()
    {
        if (null == m_leftExpDelegate || null == m_maxExpDelegate)
            return;

        // Runs until both the shown experience and the level reach the target; the left-exp
        // delegate may raise _currLevel through its ref argument.
        if (this._currLevel != this._resultLevel || this._currExp != this._totalExp)
        {

            // The factor 4 makes the tween last 0.25 s. Going from 100 to 200, at 0.125 s the
            // input is 0.5, the sine is about 0.707 and the bar shows 170.
            float interTime = Mathf.Clamp01((Time.time - this._startTime) * 4.0f);
            this._currExp = (int)easeOutSine(this._startExp, this._totalExp, interTime);
            int oldLevel = this._currLevel;
            int curValue = m_leftExpDelegate(this._currExp, ref this._currLevel);
            if (movementCallback != null)
            {
                movementCallback(this._currLevel, (float)curValue / (float)m_maxExpDelegate(this._currLevel));
            }
            if (this._currLevel > oldLevel && null != levelupCallback)
            {
                for (int lv = oldLevel + 1; lv <= this._currLevel; lv++)
                    levelupCallback(lv);
            }

        }


    }

    /// <summary>
    /// Sine ease-out for value in 0–1: it returns start at 0 and end at 1, with most of the change
    /// early.
    /// </summary>
    private float easeOutSine(float start, float end, float value)
    {
        end -= start;
        return end * Mathf.Sin(value / 1f * Mathf.PI * 0.5f) + start;
    }
}
