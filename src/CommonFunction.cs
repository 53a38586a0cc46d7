/*
 * Picks one sound ID per entry, where each entry holds '$'-separated alternatives and one of them
 * is chosen uniformly at random.
 */
using System.Collections.Generic;
using System;
public class CommonFunction
{
    public static List<int> GetSounds(List<string> sounds)
    {
        List<int> list = new List<int>();
        for (int i = 0, imax = sounds.Count; i < imax; i++)
        {
            string[] multi = sounds[i].Split('$');
            // The int form of Range excludes its upper bound, so every index is valid: "12$15"
            // yields 12 or 15, and a non-numeric part throws.
            int random = UnityEngine.Random.Range(0, multi.Length);
            int soundId = Convert.ToInt32(multi[random]);
            list.Add(soundId);
        }
        return list;
    }
}
