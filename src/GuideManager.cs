/*
 * Runs the tutorial as a chain of steps from the guide table linked by NextID, with m_nCurrGuideID
 * and m_state shared across calls. CheckGuide starts the chain unless the saved finished flag is
 * set. DoGuide begins NPC-click steps directly, while button steps are picked up by Update, which
 * waits until the named UI element exists, then masks the screen around it and hooks its click. A
 * click or NPC callback reaches GuideCallback, which moves to the next step or, at NextID 0, ends
 * the guide, saves the finished flag and removes the mask.
 */
using System;
using System.Collections.Generic;

public class GuideManager : SingletonObject<GuideManager>
{
    int m_nCurrGuideID;
    CElementBase m_effectElementBase;
    eGuideState m_state;
    /// <summary>
    /// True whenever a step is pending or in progress; only finishing the chain returns the state
    /// to None.
    /// </summary>
    public bool IsGuide
    {
        get
        {
            return m_state != eGuideState.None;
        }
    }
    public void CheckGuide()
    {
        byte isFinished = SingletonObject<AvatarDataManager>.GetInst().ForverData.IsGuideFished;
        if(isFinished == 1)
        {
            return;
        }
        GuideContent guide = null;
        Dictionary<int, GuideContent> dict = HolderManager.m_GuideHolder.GetDict();
        foreach(KeyValuePair<int,GuideContent> kvp in dict)
        {
            // The first entry in dictionary enumeration order becomes the starting step, and the
            // loop breaks after one item.
            m_nCurrGuideID = kvp.Key;
            guide = kvp.Value;
            break;
        }
        m_state = eGuideState.Wait;
        DoGuide(m_nCurrGuideID);
    }

    void DoGuide(int guideID)
    {
        GuideContent guide = HolderManager.m_GuideHolder.GetStaticInfo(guideID);
        if (guide == null)
        {
            return;
        }
        switch((eGuideType)guide.GuideType)
        {
            case eGuideType.ClickButton:
                m_state = eGuideState.Wait;
                break;
            case eGuideType.ClickNpc:
                m_state = eGuideState.Do;
                // For NPC steps, GudeiArg holds the NPC ID as a number, and the mask is opened
                // with a zero position and zero size arguments.
                uint randomID = MyConvert_Convert.ToUInt32(guide.GudeiArg);

                CHomeBaseNpc npc = SingletonObject<CHomeNpc>.GetInst().GetNpcTrans(randomID);
                if (npc != null && npc.gameObject != null)
                {
                    SingletonObject<CPlayer>.GetInst().ClickNpc(npc.gameObject, GuideCallback);
                }

                SingletonObject<ForceguideMediator>.GetInst().OpenBoxCollider(UnityEngine.Vector3.zero, 0, 0, Common.GetText(guide.Tip));
                break;


        }
    }

    void GuideCallback()
    {
        GuideContent guide = HolderManager.m_GuideHolder.GetStaticInfo(m_nCurrGuideID);
        if (guide == null)
        {
            return;
        }
        // Advancing sets the state to Wait and starts the next step through DoGuide; button steps
        // are then taken up by Update, which acts on GuideType 2 steps.
        m_nCurrGuideID = guide.NextID;
        if(m_nCurrGuideID == 0)
        {
            m_state = eGuideState.None;
            SingletonObject<AvatarDataManager>.GetInst().ForverData.IsGuideFished = 1;
            SingletonObject<ForceguideMediator>.GetInst().CloseBoxCollider();
        }
        else
        {
            m_state = eGuideState.Wait;
            DoGuide(m_nCurrGuideID);
        }
    }

    public void Update()
    {
        switch(m_state)
        {
            case eGuideState.Wait:
                GuideContent guide = HolderManager.m_GuideHolder.GetStaticInfo(m_nCurrGuideID);
                if (guide == null)
                {
                    return;
                }
                if (guide.GuideType == 2)
                {
                    // For button steps, GudeiArg must have exactly four '~'-separated parts:
                    // mediator name, element type, group name and element name, as in "A~B~C~D".
                    // Any other count is ignored and the step keeps waiting.
                    string[] param = guide.GudeiArg.Split('~');
                    if(param.Length == 4)
                    {
                        string mediatorName = param[0];
                        string elementType = param[1];
                        string groupName = param[2];
                        string elementName = param[3];

                        BaseMediator mediator = SingletonObject<UIManager>.GetInst().GetMediator(mediatorName);
                        if (mediator != null)
                        {
                            CElementBase element = mediator.GetComponent(elementType, groupName, elementName);
                            if(element!= null)
                            {
                                // Switching to Do stops this polling, so the click handler and the
                                // effect are attached only once.
                                m_state = eGuideState.Do;
                                element.OnceClick = OnceClick;
                                // The element's world position is projected through its mediator's
                                // camera to place the mask in screen space.
                                UnityEngine.Vector3 pos = mediator.MyCamera.WorldToScreenPoint(element.ElementObj.transform.position);
                                SingletonObject<ForceguideMediator>.GetInst().OpenBoxCollider(pos, 208, 55, Common.GetText(guide.Tip));
                                m_effectElementBase = mediator.GetComponent(elementType, groupName, guide.EffectElement);
                                if(m_effectElementBase != null)
                                {
                                    // The effect element and its offset are passed in an object
                                    // array, which OnLoadEffect unpacks in the same order.
                                    m_effectElementBase.CreateParticle((UInt32)guide.EffectID, OnLoadEffect, new object[] { m_effectElementBase, guide.Effectoffset });
                                }
                            }
                            
                        }
                    }
                }
                break;
            case eGuideState.Do:
                break;
        }
    }

    void OnceClick(CElementBase element)
    {
        // The handler is cleared first, so a step reacts to only one click.
        element.OnceClick = null;
        switch (m_state)
        {
            case eGuideState.Do:
                {
                    GuideContent guide = HolderManager.m_GuideHolder.GetStaticInfo(m_nCurrGuideID);
                    if (guide == null)
                    {
                        return;
                    }
                    // Only clicks made during Do on a GuideType 2 step advance the guide and
                    // release the highlight particle.
                    if (guide.GuideType == 2)
                    {
                        GuideCallback();
                        if (m_effectElementBase != null)
                        {
                            m_effectElementBase.ReleaceParticle(eObjectDestroyType.Memory);
                        }
                    }
                }
                break;
        }
    }

    void OnLoadEffect(params object[] args)
    {
        CElementBase element = args[0] as CElementBase;
        UnityEngine.Vector3 pos = (UnityEngine.Vector3)args[1];
        // Once the effect is loaded, it is placed at the configured offset with unit scale, and a
        // UIParticleRenderQuquq component is added if missing, with Depth set to 1000.
        if (element.EffectObj != null && element.EffectObj.EffectObj != null)
        {
            element.EffectObj.EffectObj.transform.localPosition = pos;
            element.EffectObj.EffectObj.transform.localScale = UnityEngine.Vector3.one;
            UIParticleRenderQuquq particle = element.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (particle == null)
            {
                particle = element.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            particle.Depth = 1000;
        }
    }
}
