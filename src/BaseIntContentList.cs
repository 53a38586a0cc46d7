/*
 * One list of int lists held as an object: an item of FileStreamElement.intContentListList.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseIntContentList
{
    public List<BaseIntContent> list;
}
