/*
 * An aura row; only its key is read (base.Init).
 */
using System;

[Serializable]
public class AuraContent : BaseContent
{
}
