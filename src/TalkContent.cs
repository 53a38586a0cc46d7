/*
 * A talk row; only its key is read (base.Init).
 */
using System;

[Serializable]
public class TalkContent : BaseContent
{
}
