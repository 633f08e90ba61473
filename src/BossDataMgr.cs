using UnityEngine;

/// <summary>
/// Which boss this run spawns (index into GameManager.bossPrefabs).
/// </summary>
public class BossDataMgr : MonoBehaviour
{
    public static BossDataMgr instance;

    public BossType currentBossType;

    void Awake()
    {
        instance = this;
    }
}
