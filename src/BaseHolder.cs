/*
 * Keeps one static data table as a dictionary of records keyed by int. Init builds the dictionary
 * from parsed file elements, and each record reads its own fields and key. GetStaticInfo then
 * looks records up, so Init must run first or every lookup returns null.
 */
using System;
using System.Collections.Generic;

public abstract class BaseHolder<T> where T : BaseContent, new()
{
    protected Dictionary<int, T> m_Dict;

    protected BaseHolder()
    {
    }

    public void Init(List<FileStreamElement> arraylist)
    {
        // Calling Init again replaces the whole table instead of merging into it.
        if (this.m_Dict == null)
        {
            this.m_Dict = new Dictionary<int, T>();
        }
        else
        {
            this.m_Dict.Clear();
        }
        foreach (FileStreamElement current in arraylist)
        {
            T t = Activator.CreateInstance<T>();
            t.Init(current);
            // On a duplicate key the first record is kept, and the later one is only logged.
            if (this.m_Dict.ContainsKey(t.Key))
            {
                UnityEngine.Debug.Log(base.GetType().ToString() + "has the same key:" + t.Key);
            }
            else
            {
                this.m_Dict.Add(t.Key, t);
            }
        }
    }

    // 获得所有的值
    public Dictionary<int,T> GetDict()
    {
        return m_Dict;
    }

    public T GetStaticInfo(uint key)
    {
        // Key 0 returns null without logging; any other missing key logs an error and also returns
        // null.
        if (key == 0u)
        {
            return default(T);
        }
        if (this.m_Dict == null)
        {
            return default(T);
        }
        T result = default(T);
        // The uint key is cast to int, so values above int.MaxValue become negative keys.
        this.m_Dict.TryGetValue((int)key, out result);
        if (result == null)
        {
            UnityEngine.Debug.LogError("can't fing id:" + key + " in staticdata:" + base.GetType().ToString());
        }
        return result;
    }
    public T GetStaticInfo(int key)
    {
        if (key == 0)
        {
            return default(T);
        }
        if (this.m_Dict == null)
        {
            return default(T);
        }
        T result = default(T);
        this.m_Dict.TryGetValue(key, out result);
        if (result == null)
        {
            UnityEngine.Debug.LogError("can't fing id:" + key + " in staticdata:" + base.GetType().ToString());
        }
        return result;
    }
}
