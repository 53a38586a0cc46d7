// Stand-in for NGUI's HUD Text add-on: each Add shows a floating label under this object that is removed once its stay time and fade time have passed.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    // How long an entry still floats and fades once its stay time is over (real time, as UI text ignores the time scale).
    private const float FadeDuration = 1f;

    private class Entry
    {
        public float time;
        public float stay;
        public UILabel label;
    }

    public Font trueTypeFont;

    private List<Entry> mList = new List<Entry>();

    public void Add(object obj, Color c, float stayDuration)
    {
        GameObject go = new GameObject("HUDText" + mList.Count);
        go.layer = gameObject.layer;
        go.transform.parent = transform;

        UILabel label = go.AddComponent<UILabel>();
        label.trueTypeFont = trueTypeFont;
        label.color = c;
        label.text = obj == null ? string.Empty : obj.ToString();

        Entry entry = new Entry();
        entry.stay = stayDuration;
        entry.label = label;
        mList.Add(entry);
    }

    void Update()
    {
        float delta = Time.unscaledDeltaTime;
        for (int i = mList.Count - 1; i >= 0; --i)
        {
            Entry entry = mList[i];
            entry.time += delta;
            if (entry.time > entry.stay + FadeDuration)
            {
                mList.RemoveAt(i);
                if (entry.label != null)
                    Destroy(entry.label.gameObject);
            }
        }
    }
}
