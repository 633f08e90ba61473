using UnityEngine;

/// <summary>
/// The equipped pet (saved as "curPetId") and its power.
/// </summary>
public class PetDataMgr : MonoBehaviour
{
    public static PetDataMgr instance;

    public int curPetId;

    void Awake()
    {
        instance = this;
        curPetId = PowerData.GetSavedId("curPetId");
    }

    public int GetCurPetTruePower()
    {
        return PowerData.GetPower("pets", curPetId, 0);
    }

    // Power after the next upgrade.
    public int GetCurPetTempPower()
    {
        return PowerData.GetPower("pets", curPetId, 1);
    }
}
