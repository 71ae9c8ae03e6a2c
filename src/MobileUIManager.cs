/*
 * Keeps a single manager instance, which on Start finds every MobileUIBase under it, including
 * inactive ones, registers each by its exact type and calls its Init. GetWindow looks panels up by
 * that type, so it needs Start to have run. An unregistered type throws KeyNotFoundException, and
 * two panels of one type make Dictionary.Add throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MobileUIManager : MonoBehaviour
{
    private static MobileUIManager _instance;
    public static MobileUIManager Instance
    {
        get { return _instance; }
    }
    private Dictionary<Type, MobileUIBase> dict = new Dictionary<Type, MobileUIBase>();
    private MobileUIBase[] mobileUIBase;

    List<MobileUIBase> _listPop = new List<MobileUIBase>();

    void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        // The instance is kept when a duplicate object is destroyed.
        _instance = this;
    }

    void Start()
    {
        mobileUIBase = transform.GetComponentsInChildren<MobileUIBase>(true);
        for (int i = 0; i < mobileUIBase.Length; i++)
        {
            dict.Add(mobileUIBase[i].GetType(), mobileUIBase[i]);
            mobileUIBase[i].Init();
        }
    }

    public static T GetWindow<T>() where T : MobileUIBase
    {
        return _instance.dict[typeof(T)] as T;
    }
}
