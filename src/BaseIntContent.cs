/*
 * One int list held as an object, so a table row can keep a list of int lists
 * (FileStreamElement.intContentList).
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseIntContent
{
    public List<int> list;
}
