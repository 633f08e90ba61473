using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of scene prefabs (bosses, boss camera, attack props, goblin, portal effect),
/// keyed by prefab name. A copy is free while it is inactive.
/// </summary>
public class UIObjectPool : MonoBehaviour
{
    public static UIObjectPool instance;

    // Made in advance by SetPreSpawnPrefab: preSpawnNums[i] copies of preSpawnPrefabs[i].
    public GameObject[] preSpawnPrefabs;
    public int[] preSpawnNums;

    public Dictionary<string, List<GameObject>> objectDict = new Dictionary<string, List<GameObject>>();

    void Awake()
    {
        instance = this;
    }

    public GameObject GetObjectByName(GameObject prefab, Transform parent = null, bool isActive = true, bool worldPositionStays = false, Vector3 pos = default(Vector3))
    {
        List<GameObject> list = GetList(prefab.name);
        GameObject obj = list.Find(go => !go.activeSelf);
        if (obj == null)
        {
            obj = Instantiate(prefab);
            list.Add(obj);
        }
        obj.transform.SetParent(parent, worldPositionStays);
        obj.transform.position = pos;
        GameHelper.SetActiveSafely(obj, isActive);
        return obj;
    }

    public void SetPreSpawnPrefab()
    {
        for (int i = 0; i < preSpawnPrefabs.Length; i++)
        {
            List<GameObject> list = GetList(preSpawnPrefabs[i].name);
            for (int n = list.Count; n < preSpawnNums[i]; n++)
            {
                GameObject obj = Instantiate(preSpawnPrefabs[i]);
                obj.transform.SetParent(transform, false);
                GameHelper.SetActiveSafely(obj, false);
                list.Add(obj);
            }
        }
    }

    private List<GameObject> GetList(string prefabName)
    {
        List<GameObject> list;
        if (!objectDict.TryGetValue(prefabName, out list))
        {
            list = new List<GameObject>();
            objectDict.Add(prefabName, list);
        }
        // UImgr destroys the copies when a fight is left; drop them here.
        list.RemoveAll(go => go == null);
        return list;
    }
}
