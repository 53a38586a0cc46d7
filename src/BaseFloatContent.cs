/*
 * One float list held as an object, so a table row can keep a list of float lists
 * (FileStreamElement.floatContentList).
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseFloatContent
{
    public List<float> list;
}
