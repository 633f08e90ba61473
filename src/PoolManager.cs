using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools RecycleAble objects by resource path. Pooled copies wait, hidden, under this object.
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    // Resource paths filled by Init, each with its RecycleAble.m_NeedInitNum copies.
    public string[] m_initPaths;

    private Dictionary<string, Stack<RecycleAble>> m_pools = new Dictionary<string, Stack<RecycleAble>>();

    public void Init()
    {
        for (int i = 0; i < m_initPaths.Length; i++)
        {
            string resPath = m_initPaths[i];
            GameObject prefab = Resources.Load(resPath) as GameObject;
            int needNum = prefab.GetComponent<RecycleAble>().m_NeedInitNum;
            for (int n = GetPool(resPath).Count; n < needNum; n++)
            {
                PutItemInPool(CreateItem(resPath, prefab));
            }
        }
    }

    public GameObject GetItemByAssetPath(string resPath)
    {
        Stack<RecycleAble> pool = GetPool(resPath);
        RecycleAble item = null;
        // Copies destroyed while pooled (e.g. with their scene) are skipped.
        while (item == null && pool.Count > 0)
        {
            item = pool.Pop();
        }
        if (item == null)
        {
            item = CreateItem(resPath, Resources.Load(resPath) as GameObject);
        }
        item.Active();
        return item.gameObject;
    }

    public void PutItemInPool(RecycleAble item)
    {
        item.ResetData();
        GetPool(item.resPath).Push(item);
    }

    /// <summary>
    /// Shows a pooled effect at pos; it goes back to the pool after time seconds.
    /// </summary>
    public void SetEffectPosAndTime(string resPath, Vector3 pos, float time)
    {
        GameObject effect = GetItemByAssetPath(resPath);
        effect.transform.position = pos;
        effect.GetComponent<EffectRecy>().SetTime(time);
    }

    private RecycleAble CreateItem(string resPath, GameObject prefab)
    {
        RecycleAble item = Instantiate(prefab).GetComponent<RecycleAble>();
        item.resPath = resPath;
        return item;
    }

    private Stack<RecycleAble> GetPool(string resPath)
    {
        Stack<RecycleAble> pool;
        if (!m_pools.TryGetValue(resPath, out pool))
        {
            pool = new Stack<RecycleAble>();
            m_pools.Add(resPath, pool);
        }
        return pool;
    }
}
