/*
 * A drop object row; only its key is read (base.Init).
 */
using System;

[Serializable]
public class DropObjectContent : BaseContent
{
}
