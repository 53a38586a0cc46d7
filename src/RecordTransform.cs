/*
 * Sits on the root of every panel and component view and lists the view's "(Type)name" nodes
 * for CPanel. The list is made on first read by walking the root and its children: every node
 * whose name starts with a known "(Type)" prefix is recorded, and a child that carries its own
 * RecordTransform (a nested component) is left to that one. A list copied from another
 * instance is made again for this one.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecordTransform : MonoBehaviour
{
    private List<RecordTransformInfo> m_transList;

    public List<RecordTransformInfo> TransList
    {
        get
        {
            if (m_transList == null || m_transList.Count == 0 || !IsInThisView(m_transList[0].trans))
            {
                m_transList = new List<RecordTransformInfo>();
                Record(transform);
            }
            return m_transList;
        }
    }

    private bool IsInThisView(Transform trans)
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            if (t == transform)
            {
                return true;
            }
        }
        return false;
    }

    private void Record(Transform node)
    {
        eElementType type;
        if (GetElementType(node.name, out type))
        {
            RecordTransformInfo info = new RecordTransformInfo();
            info.Name = node.name;
            info.type = type;
            info.trans = node;
            m_transList.Add(info);
        }

        for (int i = 0; i < node.childCount; i++)
        {
            Transform child = node.GetChild(i);
            if (child.GetComponent<RecordTransform>() != null)
            {
                continue;
            }
            Record(child);
        }
    }

    private static bool GetElementType(string name, out eElementType type)
    {
        type = eElementType.eBtn;
        if (string.IsNullOrEmpty(name) || name[0] != '(')
        {
            return false;
        }
        int end = name.IndexOf(')');
        if (end < 0)
        {
            return false;
        }
        switch (name.Substring(1, end - 1))
        {
            case "Button": type = eElementType.eBtn; return true;
            case "Label": type = eElementType.eLabel; return true;
            case "Sprite": type = eElementType.eSprite; return true;
            case "Toggle": type = eElementType.eCheckbox; return true;
            case "ScrollBar": type = eElementType.eScrollBar; return true;
            case "ProgressBar": type = eElementType.eProgressBar; return true;
            case "PopupList": type = eElementType.ePopupList; return true;
            case "Input": type = eElementType.eInput; return true;
            case "TabButton": type = eElementType.eTabBtn; return true;
            case "Texture": type = eElementType.eUITexture; return true;
            case "DynamicComponent":
            case "DynamicComponent2": type = eElementType.eDynamicComponent; return true;
            case "Slider": type = eElementType.eSlider; return true;
            default: return false;
        }
    }
}
