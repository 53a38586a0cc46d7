/*
 * One string list held as an object, so a table row can keep a list of string lists
 * (FileStreamElement.stringContentList).
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseStringContent
{
    public List<string> list;
}
