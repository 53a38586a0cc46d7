/*
 * Parents a loaded effect to the game camera at its local origin and stretches it to the screen's
 * aspect ratio, using a 1024 by 600 screen as the reference shape.
 */
using System;
using UnityEngine;


public class CCameraParticle : CParticle
{
    public CCameraParticle(UInt32 uiParticleIndex, UInt32 uiParticleType)
        : base(uiParticleIndex, uiParticleType, false)
    {

    }

    protected override void LoadParticleCompleted(GameObject o, params object[] args)
    {
        base.LoadParticleCompleted(o, args);
        if (o == null)
        {
            return;
        }

        //设置摄像头为父亲
        GameObject cameraObject = SingletonObject<CCamera>.GetInst().GetCameraObj();
        MyTrans.parent = cameraObject.transform;
        MyTrans.localPosition = Vector3.zero;
        MyTrans.localRotation = Quaternion.identity;

        //设置大小
        float aspect = SingletonObject<CCamera>.GetInst().GetCamera().aspect;
        float baseAspect = 1024/600.0f;
        // mulObj is the screen's aspect relative to 1024/600 (about 1.707). For example, 16:9
        // (1.778) gives about 1.042 on both axes.
        float mulObj = aspect/baseAspect;
        float sizeX = mulObj;
        float sizeY = mulObj;

        // Below an aspect of 1.6 only the width is scaled: 4:3 (1.333) gives X of about 0.781
        // while Y stays 1.
        if(aspect < 1.6f)
        {
            sizeY = 1.0f;
        }

        MyTrans.localScale = new Vector3(sizeX, sizeY, 1);
        

        SetActive(o, true);
    }
}
