/*
 * Reads a text row holding one Simplified Chinese string and one English string, from
 * stringList[0] and [1] in that order, after base.Init. GUITextHolder serves lookup.
 */
using UnityEngine;

[System.Serializable]
public class GUITextContent : BaseContent
{
    public string SimpleChinese;
    public string English;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        SimpleChinese = element.stringList[0];
        English = element.stringList[1];
    }
}
//Holder
public class GUITextHolder : BaseHolder<GUITextContent>
{
}
