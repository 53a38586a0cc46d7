/*
 * The base timing curves the UI tweens use, by kind: SubCurve slows down towards the end,
 * AddCurve speeds up, LinerCurve and ConstantCurve move at an even pace, VariableCurve speeds up
 * and then slows down.
 */
using UnityEngine;

public class AnimationCurveTool
{
    public enum CurveBaseType
    {
        SubCurve,
        AddCurve,
        LinerCurve,
        ConstantCurve,
        VariableCurve
    }

    public static AnimationCurve BaseCurve(CurveBaseType type)
    {
        switch (type)
        {
            case CurveBaseType.SubCurve:
                return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0.4375f),
                    new Keyframe(0.5f, 0.75f), new Keyframe(0.75f, 0.9375f), new Keyframe(1f, 1f));
            case CurveBaseType.AddCurve:
                return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0.0625f),
                    new Keyframe(0.5f, 0.25f), new Keyframe(0.75f, 0.5625f), new Keyframe(1f, 1f));
            case CurveBaseType.VariableCurve:
                return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0.125f),
                    new Keyframe(0.5f, 0.5f), new Keyframe(0.75f, 0.875f), new Keyframe(1f, 1f));
            default:
                return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        }
    }
}
