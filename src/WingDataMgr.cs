using UnityEngine;

/// <summary>
/// The equipped wing (saved as "curWingId") and its power.
/// </summary>
public class WingDataMgr : MonoBehaviour
{
    public static WingDataMgr instance;

    public int curWingId;

    void Awake()
    {
        instance = this;
        curWingId = PowerData.GetSavedId("curWingId");
    }

    public int GetCurWingTruePower()
    {
        return PowerData.GetPower("wings", curWingId, 0);
    }

    // Power after the next upgrade.
    public int GetCurWingTempPower()
    {
        return PowerData.GetPower("wings", curWingId, 1);
    }
}
