/*
 * A script row: the check type (eScriptCheckType, values up to 9999), the action and value for a
 * true and a false result, and the two comparisons (sign and value) joined by Relation.
 */
using System;

[Serializable]
public class ScriptContent : BaseContent
{
    public int ScriptType;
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
        ScriptType = element.intList[1];
        TrueAction = element.intList[2];
        TrueValue = element.stringList[0];
        FalseAction = element.intList[3];
        FalseValue = element.stringList[1];
        Sign1 = element.byteList[0];
        Value1 = element.intList[4];
        Sign2 = element.byteList[1];
        Value2 = element.intList[5];
        Relation = element.byteList[2];
    }
}
