/*
 * One row of a static data table. The columns are kept by type in parallel lists, and each
 * Content's Init reads them by fixed position; intList[0] is always the row key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FileStreamElement
{
    public List<int> intList;
    public List<byte> byteList;
    public List<string> stringList;
    public List<bool> boolList;
    public List<float> floatList;
    public List<Vector3> vector3List;
    public List<Color> colorList;
    public List<BaseIntContent> intContentList;
    public List<BaseIntContentList> intContentListList;
    public List<BaseStringContent> stringContentList;
    public List<BaseStringContentList> stringContentListList;
    public List<BaseFloatContent> floatContentList;
    public List<BaseFloatContentList> floatContentListList;
}
