using UnityEngine;

/// <summary>
/// The player's rank (level and stage) and the snapshot taken to spot a rank-up.
/// </summary>
public class RankDataMgr : MonoBehaviour
{
    public static RankDataMgr instance;

    public int curRankLevel;
    public int curRankStage;
    public int oldRankLevel;
    public int oldRankStage;

    void Awake()
    {
        instance = this;
    }
}
