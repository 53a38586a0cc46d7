/*
 * Holds one trigger condition with its raw string arguments, their integer parses and a completion
 * flag that starts true only for the Null condition.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class CTriggerCondition
{
    public eTriggerCondition m_eCondition;
    public List<string> m_sArg;
    public int[] m_nArg;
    public bool m_bCompleted;

    public CTriggerCondition(eTriggerCondition condition, List<string> arg)
    {
        m_eCondition = condition;
        m_sArg = arg;
        m_nArg = new int[m_sArg.Count];
        if (m_eCondition == eTriggerCondition.Null)
            m_bCompleted = true;
        else
            m_bCompleted = false;

        // Region conditions keep text arguments only, so their m_nArg slots stay zero.
        if (condition != eTriggerCondition.EnterRegion && condition != eTriggerCondition.ExitRegion)
        {
            int max = m_sArg.Count;
            for (int i = 0; i < max; ++i)
                m_nArg[i] = MyConvert_Convert.ToInt32(m_sArg[i]);
        }
    }
}
