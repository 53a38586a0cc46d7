/*
 * Holds an empty static Init, so calling it has no effect.
 */
using UnityEngine;

public class GA_Record
{
    public static void Init()
    {
    }


}
