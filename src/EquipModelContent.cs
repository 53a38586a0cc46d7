/*
 * An equipment model row: the icon name and the weapon model paths ([0] left hand, [1] right
 * hand, "0" for none).
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EquipModelContent : BaseContent
{
    public string Icon;
    public List<string> ModelPath;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Icon = element.stringList[0];
        ModelPath = element.stringContentList[0].list;
    }
}
