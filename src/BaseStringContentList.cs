/*
 * One list of string lists held as an object: an item of FileStreamElement.stringContentListList.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseStringContentList
{
    public List<BaseStringContent> list;
}
