/*
 * Adds one star sprite to a dynamic component, drawn full or empty. When isEvolve is set it also
 * starts a particle and a UI sound. Once the particle loads, OnLoadCompleted moves it to a fixed
 * offset and gives it a render depth one above the star, so the effect draws over it.
 */
using UnityEngine;

public class MercenaryStarComponent
{
    private CSprite spr_star;

    public MercenaryStarComponent(CDynamicComponent parent, bool isEvolve, bool isEmpty)
    {
        CPanel comp = parent.AddItem("component_mercenary_star");
        spr_star = comp.GetElementBase("(Sprite)star") as CSprite;

        if (isEmpty)
        {
            spr_star.spriteName = "star_empty";
        }
        else
        {
            spr_star.spriteName = "star_full";
        }

        if (isEvolve)
        {
 	        spr_star.CreateParticle(10002701, OnLoadCompleted);
            SingletonObject<CMusicManager>.GetInst().CreateUISound(1183, false);
        }
    }

    private void OnLoadCompleted(params object[] args) 
    {
        CSprite spr_star_ = spr_star;

        // Any missing link in the sprite-to-effect chain skips all of the setup.
        if (spr_star_ != null && spr_star_.EffectObj != null
            && spr_star_.EffectObj.EffectObj != null)
        {
            
            spr_star_.EffectObj.EffectObj.transform.localPosition = new Vector3(301.4f, 190.4f, 0f);

            // 特效的层级
            UIParticleRenderQuquq effectRenderer = spr_star_.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (null == effectRenderer)
            {
                effectRenderer = spr_star_.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            // A star at depth 10 puts its effect at depth 11.
            effectRenderer.Depth = spr_star_.Depth + 1;
            effectRenderer.enabled = true;
        }
    }
}
