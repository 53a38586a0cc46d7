/*
 * Animates a stack of award entries in real time: each entry pops up in scale, rises and fades,
 * and is removed once the longest curve has run. Add appends an entry, evicting the one that
 * starts moving earliest once there are ten, and keeps the list sorted by movement start. Update
 * evaluates the three curves for each entry and then stacks the entries vertically, newer ones
 * below older ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class HUDGameObject : MonoBehaviour
{
    protected class Entry
    {
        public int index;
        /// <summary>
        /// 开始时间
        /// </summary>
        public float time;
        /// <summary>
        /// 显示时间
        /// </summary>
        public float stay;
        public float offset;
        public float val;
        public HUDAwardComponent award;
        public float size;

        /// <summary>
        /// This is when the rise and fade begin, and the list is kept sorted by it.
        /// </summary>
        public float movementStart { get { return time + stay; } }
    }

    public CDynamicComponent ItemCDynamicComponent = null;
	/// <summary>
	/// Times past the last key use the curve's wrap mode, so with Unity's default clamping the
	/// offset holds at 60 after 3 s and the scale holds at 1.3 after 0.15 s.
	/// </summary>
	public AnimationCurve offsetCurve = new AnimationCurve(
		new Keyframe(0.3f, 0f),
        new Keyframe(3f, 60f)
        );

	public AnimationCurve alphaCurve = new AnimationCurve(
		new Keyframe(1f, 1f),
		new Keyframe(3f, 0f)
		);
	public AnimationCurve scaleCurve = new AnimationCurve(
		new Keyframe(0f, 0f),
        new Keyframe(0.15f, 1.3f)
		);

	private List<Entry> mList = new List<Entry>();

    private static int Comparison(Entry a, Entry b)
    {
        if (a.movementStart < b.movementStart) return -1;
        if (a.movementStart > b.movementStart) return 1;
        return 0;
    }

    public bool isVisible {
		get { return mList.Count != 0; }
	}

	private Entry Create () {
		Entry ent = new Entry();
		ent.time = Time.realtimeSinceStartup;
		mList.Add(ent);
		return ent;
	}

    private void Delete(Entry ent)
    {
        mList.Remove(ent);
		ent.award.SetActive(false);
        ItemCDynamicComponent.RemoveItem(ent.award.GetPanel());
    }

    public void Add(HUDAwardComponent obj, float stayDuration)
    {
        if (!this.enabled) return;

        // With ten entries already present, the first one, which has the earliest movement start,
        // is removed before the new one is added.
        if (mList.Count >= 10)
        {
            Delete(mList[0]);
        }

        float index = 0;
        Entry ent = Create();
        ent.stay = stayDuration;
		ent.award = obj;
        ent.size = 50f;
        ent.val = index;
		// The entry starts almost invisible, and Update grows it along scaleCurve.
		ent.award.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        mList.Sort(Comparison);
    }

    private void OnDisable()
    {
        int i = mList.Count;

        while (i > 0)
        {
            Entry ent = mList[--i];
            if (ent.award != null)
            {
                ent.award.gameObject.SetActive(false);
            }
            else
            {
                mList.RemoveAt(i);
            }
        }
    }

#region UPDATE

    private void Update()
    {
        var now = RealTime.time;

		Keyframe[] keys = offsetCurve.keys;
		Keyframe[] alphaKeys = alphaCurve.keys;
		Keyframe[] scaleKeys = scaleCurve.keys;
        float maxOffsetTime = keys[keys.Length - 1].time;
        float maxAlphaTime = alphaKeys[alphaKeys.Length - 1].time;
        float maxScaleTime = scaleKeys[scaleKeys.Length - 1].time;
        // An entry is deleted once its elapsed time exceeds the latest key of the three curves,
        // which is 3 s with the default curves.
        float maxTime = Mathf.Max(maxScaleTime, Mathf.Max(maxOffsetTime, maxAlphaTime));
        

        int i = mList.Count;
        while (i > 0)
        {
            // Walking backwards lets Delete remove the current entry without skipping any other.
            Entry ent = mList[--i];
            float elapsed = now - ent.movementStart;
            ent.offset = offsetCurve.Evaluate(elapsed);

			ent.award.PanelAlpha = alphaCurve.Evaluate(elapsed);

			// Update the scale as well
			float scale = scaleCurve.Evaluate(now - ent.time);
			if (scale < 0.001f)
			{
				scale = 0.001f;
			}
			ent.award.ElementObj.transform.localScale = new Vector3(scale, scale, scale);

			if (elapsed > maxTime)
			{
				Delete(ent);
			}
			else ent.award.SetActive(true);
        }

        // Newest entries are placed first, and each older one sits at its own offset or just above
        // the previous one, whichever is higher. Example with both scales at 1.3: the newest, at
        // offset 0, sits at y 0 and adds round(1.3*50)=65; an older one at offset 10 sits at
        // max(65,10)=65.
        float cumulative = 0f;
        i = mList.Count;
        while (i > 0)
        {
            Entry ent = mList[--i];
            cumulative = Mathf.Max(cumulative, ent.offset);
			ent.award.ElementObj.transform.localPosition = new Vector3(0f, cumulative, 0f);
            cumulative += Mathf.Round(ent.award.ElementObj.transform.localScale.y * ent.size);
        }
    }
#endregion
}
