/*
 * Plain holder pairing an item's data with a double value.
 */
using UnityEngine;

public class OtherWenshenAttr {
    public ItemData data;
    public double value;
}
