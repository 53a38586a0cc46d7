/*
 * Sits on a town npc's model: a tap on the npc (as the town camera delivers it) walks the player
 * there, the same as tapping its name.
 */
using UnityEngine;

public class NpcClickReceiver : MonoBehaviour
{
    void Awake()
    {
        if (GetComponent<Collider>() == null)
        {
            gameObject.AddComponent<BoxCollider>();
        }
    }

    void OnClick()
    {
        if (SingletonObject<UIManager>.GetInst().IsLocked)
        {
            return;
        }
        uint npcID;
        if (uint.TryParse(gameObject.name, out npcID))
        {
            SingletonObject<NpcUIManager>.GetInst().SetDestPosition(npcID);
        }
    }
}
