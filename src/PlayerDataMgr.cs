using UnityEngine;

/// <summary>
/// The selected hero (saved as "curPlayerId") and the hero previewed on the selection screen.
/// </summary>
public class PlayerDataMgr : MonoBehaviour
{
    public static PlayerDataMgr instance;

    public int curPlayerId;
    public int curTempPlayerId;

    void Awake()
    {
        instance = this;
        curPlayerId = PowerData.GetSavedId("curPlayerId");
        curTempPlayerId = curPlayerId;
    }

    public int GetCurPlayerId()
    {
        return curPlayerId;
    }

    public int GetCurPlayerTruePower()
    {
        return PowerData.GetPower("players", curPlayerId, 0);
    }

    public int GetCurPlayerTempPower()
    {
        return PowerData.GetPower("players", curTempPlayerId, 0);
    }
}
