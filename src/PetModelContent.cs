/*
 * A pet model row: the model path.
 */
using System;

[Serializable]
public class PetModelContent : BaseContent
{
    public string Path;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Path = element.stringList[0];
    }
}
