/*
 * Each Awake stores its component as the shared instance, so the last one awakened wins; both
 * getters return null before any Awake.
 */
using UnityEngine;

/// <summary>
/// Singleton behaviour.
/// </summary>
public class SingletonBehaviour<S>:MonoBehaviour where S : MonoBehaviour {

	private static S mSingleton;

	public virtual void Awake()
	{
		mSingleton = this as S;
	}

	public static S GetInst()
	{
		return mSingleton;
	}

    public static S GetInstance()
    {
        return mSingleton;
    }
}
