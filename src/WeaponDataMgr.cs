using UnityEngine;

/// <summary>
/// Each hero's weapon; its grade is the weapon item's level.
/// </summary>
public class WeaponDataMgr : MonoBehaviour
{
    public static WeaponDataMgr instance;

    public static int maxGrade
    {
        get { return PowerData.weaponMaxGrade; }
    }

    void Awake()
    {
        instance = this;
    }

    // The weapon of the selected hero.
    public WeaponData GetCurWeaponData()
    {
        WeaponData data = new WeaponData();
        data.playerId = PlayerDataMgr.instance.curPlayerId;
        data.itemId = PowerData.GetItemId("weapons", data.playerId);
        return data;
    }

    public bool GetWeaponIsFullLevel(int playerId)
    {
        return PowerData.GetLevel("weapons", playerId) >= maxGrade;
    }

    public int GetCurWeaponTruePower()
    {
        return PowerData.GetPower("weapons", PlayerDataMgr.instance.curPlayerId, 0);
    }
}
