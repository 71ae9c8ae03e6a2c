/*
 * Holds two small helpers: a pool that reuses instances of T, and a Products lookup that returns
 * null instead of throwing. The pool creates a new T only when it is empty and keeps just what
 * callers hand back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每次调用会new对象，回收利用
/// </summary>
/// <typeparam name="T"></typeparam>
public class LittlePool<T> where T : new()
{
    private List<T> m_Pools = new List<T>();

    public T Take
    {
        get
        {
            T v;
            int count = m_Pools.Count;
            if (count > 0)
            {
                // Taking from the end means RemoveAt shifts nothing, and the item most recently
                // given back comes out first.
                v = m_Pools[count - 1];
                m_Pools.RemoveAt(count - 1);
            }
            else
            {
                v = new T();
            }
            return v;
        }
    }
    public void GiveBack(T value)
    {
        m_Pools.Add(value);
    }
}

public static class ProductsDicExtensions
{

    /// <summary>
    /// 根据key得到Products,不存在时为空
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static Products GetProductDto(this Dictionary<string, Products> dic, string key)
    {
        Products p = null;

        // A null or empty key returns null without touching the dictionary.
        if (!string.IsNullOrEmpty(key) && dic.ContainsKey(key))
        {
            p = dic[key];
        }
            

        return p;
    }
}
