/*
 * A script row: the check type, the action and value for a true and a false result, and the
 * two comparisons (sign and value) joined by Relation.
 */
using System;

[Serializable]
public class ScriptContent : BaseContent
{
    public byte ScriptType;
    public int TrueAction;
    public string TrueValue;
    public int FalseAction;
    public string FalseValue;
    public byte Sign1;
    public int Value1;
    public byte Sign2;
    public int Value2;
    public byte Relation;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        ScriptType = element.byteList[0];
        TrueAction = element.intList[1];
        TrueValue = element.stringList[0];
        FalseAction = element.intList[2];
        FalseValue = element.stringList[1];
        Sign1 = element.byteList[1];
        Value1 = element.intList[3];
        Sign2 = element.byteList[2];
        Value2 = element.intList[4];
        Relation = element.byteList[3];
    }
}
