/*
 * Forwards trigger contacts from an object's collider to a delegate. Also defines the record a
 * particle carries for reporting hits: loader key, hit callback and the byScript flag.
 */
using System;
using UnityEngine;

// 挂载到角色transform根部
public class CCollision : MonoBehaviour
{
    public delegate void OnCollision(Collider collider, Collider myCollider);
    public OnCollision Callback;

    void OnTriggerEnter(Collider collider)
    {
        // Only contacts with non-trigger colliders are reported; Callback must be set first, as it
        // is invoked without a null check.
        if (collider.isTrigger)
            return;
        Callback(collider, GetComponent<Collider>());
    }
}

public class CParticleHitInfo
{    
    public readonly UInt32 skillLoaderKey;  //对象key
    public readonly ParticleHitCallback hitCallback; //回调
    public bool byScript;   //结束时通知服务器

    public CParticleHitInfo(UInt32 key, ParticleHitCallback callback, bool bScript)
    {
        skillLoaderKey = key;
        hitCallback = callback;
        byScript = bScript;
    }
}
