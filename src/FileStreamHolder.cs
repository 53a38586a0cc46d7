/*
 * The asset of one static data table file (resources/staticdata/<name>.unity3d): its rows, which
 * a holder's Init turns into Content records.
 */
using System.Collections.Generic;
using UnityEngine;

public class FileStreamHolder : ScriptableObject
{
    public List<FileStreamElement> content;
}
