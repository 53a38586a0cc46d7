/*
 * A talk row: one line of a dialogue. NextID chains the lines of one story (0 ends it); NpcID is
 * the speaker (-1 the hero, 0 nobody, else a town NPC or monster id); Text is the line's text id;
 * DialogType (eDialogType) and NameType (eNpcNameType) lay out the dialogue screen.
 */
using System;

[Serializable]
public class TalkContent : BaseContent
{
    public int NextID;
    public int NpcID;
    public int Text;
    public byte DialogType;
    public byte NameType;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        NextID = element.intList[1];
        NpcID = element.intList[2];
        Text = element.intList[3];
        DialogType = element.byteList[0];
        NameType = element.byteList[1];
    }
}
