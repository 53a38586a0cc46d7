/*
 * A particle effect row: the effect path, placement, timing (LastTime -1 is endless), sort, bind
 * bone, flight arguments and the explosion effect it spawns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ParticleContent : BaseContent
{
    public string Path;
    public Vector3 Offset;
    public float OffsetAngel;
    public float OriginTime;
    public float LastTime;
    public float DelayTime;
    public bool AffectedByTimeScale;
    public Vector3 Scale;
    public int Sort;
    public string BindPoint;
    public List<float> FlyArgs;
    public List<float> FlySpeed;
    public List<float> FlyOrbitList;
    public float ChaseRadius;
    public int ExlposionID;

    /// <summary>
    /// Each field is read by its position within one typed list of the element, so the indexes must
    /// follow the table's column order. Index 0 of intList is not read here, so Sort is intList[1]
    /// and ExlposionID is intList[2].
    /// </summary>
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Path = element.stringList[0];
        Offset = element.vector3List[0];
        OffsetAngel = element.floatList[0];
        OriginTime = element.floatList[1];
        LastTime = element.floatList[2];
        DelayTime = element.floatList[3];
        AffectedByTimeScale = element.boolList[0];
        Scale = element.vector3List[1];
        Sort = element.intList[1];
        BindPoint = element.stringList[1];
        // Entries 0, 1 and 2 of floatContentList give FlyArgs, FlySpeed and FlyOrbitList, in that
        // order.
        FlyArgs = element.floatContentList[0].list;
        FlySpeed = element.floatContentList[1].list;
        FlyOrbitList = element.floatContentList[2].list;
        // ChaseRadius comes after the four timing floats, at floatList[4].
        ChaseRadius = element.floatList[4];
        ExlposionID = element.intList[2];
    }
}
