/*
 * One list of float lists held as an object: an item of FileStreamElement.floatContentListList.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseFloatContentList
{
    public List<BaseFloatContent> list;
}
