using UnityEngine;

public class TriggerBehaviour : MonoBehaviour
{
    public TriggerBehaviourCallback enterCallback;
    public TriggerBehaviourCallback exitCallback;
    string m_name;

    void Awake()
    {
        m_name = transform.name;
    }

    // Called when an other collider enters the trigger
    void OnTriggerEnter(Collider other)
    {
        if (other.isTrigger)
        {   // We only want to work with non-trigger colliders (and the CharacterController)
            return;
        }
        if (enterCallback != null)
        {
            enterCallback(m_name, other.gameObject);
        }
    }

    // Called when an other collider exits the trigger
    void OnTriggerExit(Collider other)
    {
        if (other.isTrigger)
        { // We only want to work with non-trigger colliders  (and the CharacterController
            return;
        }

        if (exitCallback != null)
        {
            exitCallback(m_name, other.gameObject);
        }
    }
}
