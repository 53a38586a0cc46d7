/*
 * Plain data pair of a panel name and a time value.
 */
using UnityEngine;

public class LockInfo
{
    public string panelName;
    public float time;
}
