/*
 * Reads a pet row's name id and model key. ModelLoader uses that key to fetch the PetModelContent
 * from HolderManager.m_PetModelHolder on first access and caches the result. PetHolder serves
 * lookup.
 */
using System;
using UnityEngine;

/// <summary>
/// 宠物
/// </summary>
[System.Serializable]
public class PetContent : BaseContent
{
    public int PetName;
    public int ModelLoaderKey;
    private PetModelContent m_modelLoader;
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        PetName = element.intList[1];
        ModelLoaderKey = element.intList[2];
    }

    public PetModelContent ModelLoader
    {
        get
        {
            // A null lookup is not cached, so it runs again on every access. A stored model is
            // never cleared, even by a later Init.
            if (m_modelLoader == null) {
                m_modelLoader = HolderManager.m_PetModelHolder.GetStaticInfo(ModelLoaderKey);
            }
            return m_modelLoader;
        }
    }
}

//Holder
public class PetHolder : BaseHolder<PetContent>
{
}
