// Stand-in for the publisher's SDK: the inventory, one cached record per item id, names from a small table.
using System.Collections.Generic;

public class LItemManager
{
    public static readonly LItemManager Instance = new LItemManager();

    // id -> { name, spriteName }; ids as in the game's ItemID.
    static readonly Dictionary<int, string[]> table = new Dictionary<int, string[]>
    {
        { 1, new[] { "钻石", "icon_diamond" } },
        { 2, new[] { "金币", "icon_coin" } },
        { 3, new[] { "人民币", "icon_rmb" } },
        { 4, new[] { "关卡进度", "icon_level" } },
        { 5, new[] { "复活", "icon_revive" } },
        { 101, new[] { "充能之心", "icon_pet1" } },
        { 102, new[] { "帕鲁", "icon_pet2" } },
        { 103, new[] { "安迪", "icon_pet3" } },
        { 104, new[] { "菲拉", "icon_pet4" } },
        { 105, new[] { "纳娅", "icon_pet5" } },
        { 201, new[] { "摩托车", "icon_mount1" } },
        { 202, new[] { "三眼狐狸", "icon_mount2" } },
        { 203, new[] { "巴里白虎", "icon_mount3" } },
        { 204, new[] { "隆卡龙", "icon_mount4" } },
        { 205, new[] { "普威白虎", "icon_mount5" } },
        { 206, new[] { "坐骑6", "icon_mount6" } },
        { 301, new[] { "呆萌之翼", "icon_wing1" } },
        { 302, new[] { "炙热之翼", "icon_wing2" } },
        { 303, new[] { "静谧之翼", "icon_wing3" } },
        { 304, new[] { "清新之翼", "icon_wing4" } },
        { 401, new[] { "BAXO", "icon_weapon1" } },
        { 402, new[] { "裂魔导弹枪", "icon_weapon2" } },
        { 403, new[] { "狩猎之弓", "icon_weapon3" } },
        { 404, new[] { "元素之戒", "icon_weapon4" } },
        { 1001, new[] { "赛亚", "icon_player1" } },
        { 1002, new[] { "阿莱", "icon_player2" } },
        { 1003, new[] { "卡波", "icon_player3" } },
        { 1004, new[] { "纳瓦", "icon_player4" } },
    };

    readonly Dictionary<int, LItem> items = new Dictionary<int, LItem>();
    // The save file the cached records were read from; another file is another player.
    string m_prefsPath;

    public LItem GetItem(int itemId)
    {
        if (m_prefsPath != UnityEngine.EngineHost.prefsPath)
        {
            items.Clear();
            m_prefsPath = UnityEngine.EngineHost.prefsPath;
        }
        LItem item;
        if (!items.TryGetValue(itemId, out item))
        {
            string[] info;
            if (!table.TryGetValue(itemId, out info))
                info = new[] { "", "" };
            item = new LItem(itemId, info[0], info[1]);
            items[itemId] = item;
        }
        return item;
    }

    public void AddItem(int itemId, int delta)
    {
        LItem item = GetItem(itemId);
        item.Count += delta;
        item.Save();
    }
}
