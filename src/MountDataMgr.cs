using UnityEngine;

/// <summary>
/// The equipped mount (saved as "curMountId"), its power and each mount's energy.
/// </summary>
public class MountDataMgr : MonoBehaviour
{
    public static MountDataMgr instance;

    public int curMountId;

    void Awake()
    {
        instance = this;
        curMountId = PowerData.GetSavedId("curMountId");
    }

    public float GetCurMountEnergy(int mountId)
    {
        return PowerData.GetMountEnergy(mountId);
    }

    public int GetCurMountTruePower()
    {
        return PowerData.GetPower("mounts", curMountId, 0);
    }

    // Power after the next upgrade.
    public int GetCurMountTempPower()
    {
        return PowerData.GetPower("mounts", curMountId, 1);
    }
}
