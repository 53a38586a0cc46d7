/*
 * One entry of a view's RecordTransform list: a "(Type)name" node, the element type its prefix
 * names and its transform. CPanel.AddElementBase wraps the node in the matching element.
 */
using UnityEngine;

[System.Serializable]
public class RecordTransformInfo
{
    public string Name;
    public eElementType type;
    public Transform trans;
}
