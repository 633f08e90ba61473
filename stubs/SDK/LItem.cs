// Stand-in for the publisher's SDK: one inventory record (owned count and upgrade level).
using UnityEngine;

public class LItem
{
    public readonly int id;
    public readonly string name;
    public readonly string spriteName;
    public int Count { get; internal set; }
    public int Level { get; set; }

    // An owned item, loaded from PlayerPrefs.
    internal LItem(int id, string name, string spriteName)
    {
        this.id = id;
        this.name = name;
        this.spriteName = spriteName;
        Count = PlayerPrefs.GetInt(CountKey, 0);
        Level = PlayerPrefs.GetInt(LevelKey, 0);
    }

    // An amount of an item inside a price (not saved).
    internal LItem(int id, int count)
    {
        this.id = id;
        name = "";
        spriteName = "";
        Count = count;
    }

    string CountKey { get { return "item_" + id + "_count"; } }
    string LevelKey { get { return "item_" + id + "_level"; } }

    public void Save()
    {
        PlayerPrefs.SetInt(CountKey, Count);
        PlayerPrefs.SetInt(LevelKey, Level);
        PlayerPrefs.Save();
    }
}
