/*
 * Data holders: a chosen item element with its data, and an award entry.
 */
using UnityEngine;

public class TransformSelect
{
    public ItemElement selectElement;

    public ItemData data;
}

public class TransformAward
{
    public int itemID;

    public byte quality;

    public int num;
}
