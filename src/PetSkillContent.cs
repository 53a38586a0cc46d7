/*
 * A pet skill row; only its key is read (base.Init).
 */
using System;

[Serializable]
public class PetSkillContent : BaseContent
{
}
