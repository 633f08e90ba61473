using LitJson;
using UnityEngine;

/// <summary>
/// Reads Resources/Data/PowerData.json: per hero, pet, mount, wing and weapon (indexed by id) the
/// item id, base power and power per level; mount energy; the weapon max grade; the default ids.
/// </summary>
public static class PowerData
{
    private static JsonData m_data;

    private static JsonData Data
    {
        get
        {
            if (m_data == null)
            {
                m_data = JsonMapper.ToObject((Resources.Load("Data/PowerData") as TextAsset).text);
            }
            return m_data;
        }
    }

    public static int weaponMaxGrade
    {
        get { return (int)Data["weaponMaxGrade"]; }
    }

    /// <summary>
    /// The saved id under key, or the data file's default.
    /// </summary>
    public static int GetSavedId(string key)
    {
        return LPlayerUtils.GetInt(key, (int)Data["defaults"][key]);
    }

    public static int GetItemId(string group, int id)
    {
        return (int)Data[group][id]["itemId"];
    }

    public static int GetLevel(string group, int id)
    {
        return LItemManager.Instance.GetItem(GetItemId(group, id)).Level;
    }

    /// <summary>
    /// Power at the owned level plus levelsUp (1 previews the next upgrade); a negative id
    /// (nothing equipped) has none.
    /// </summary>
    public static int GetPower(string group, int id, int levelsUp)
    {
        if (id < 0)
        {
            return 0;
        }
        JsonData item = Data[group][id];
        return (int)item["basePower"] + (int)item["powerPerLevel"] * (GetLevel(group, id) + levelsUp);
    }

    public static float GetMountEnergy(int mountId)
    {
        return (int)Data["mounts"][mountId]["energy"];
    }
}
