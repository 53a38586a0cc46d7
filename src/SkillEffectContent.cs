/*
 * A skill effect row; only its key is read (base.Init).
 */
using System;

[Serializable]
public class SkillEffectContent : BaseContent
{
}
