/*
 * Fills a TitleContent from one row: two icon paths from stringList and three integers from
 * intList indexes 1 to 3.
 */
using System;


[Serializable]
public class TitleContent : BaseContent
{
    public string Icon;
    public string BgIcon;
    public int Award;
    public int AwardRare;
    public int EffectID;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Icon = element.stringList[0];
        BgIcon = element.stringList[1];
        // intList index 0 is not read here.
        Award = element.intList[1];
        AwardRare = element.intList[2];
        EffectID = element.intList[3];
    }
}

public class TitleHolder : BaseHolder<TitleContent>
{
    
}
