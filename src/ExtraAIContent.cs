/*
 * An extra AI row; only its key is read (base.Init).
 */
using System;

[Serializable]
public class ExtraAIContent : BaseContent
{
}
