// Stand-in for the publisher's SDK: the price configuration, a small table keyed by item id and pay reason.
using System.Collections.Generic;

public static class LPaymentConfigManager
{
    static readonly Dictionary<(int, DealPayReason), LPayItem> table = new Dictionary<(int, DealPayReason), LPayItem>
    {
        { (401, DealPayReason.一键满级), new LPayItem { priceInRMB = 25 } },
        { (402, DealPayReason.一键满级), new LPayItem { priceInRMB = 25 } },
        { (403, DealPayReason.一键满级), new LPayItem { priceInRMB = 25 } },
        { (404, DealPayReason.一键满级), new LPayItem { priceInRMB = 25 } },
        { (1002, DealPayReason.Buy), new LPayItem { priceInRMB = 6 } },
        { (1, DealPayReason.Buy), new LPayItem { priceInRMB = 6, rewards = { new LReward { id = 1, count = 10 } } } },
        { (1001, DealPayReason.Upgrade), new LPayItem { priceInDiamond = 20, priceInRMB = 30 } },
        // A weapon's upgrade to the top grade (the special users' "weapon awakening") costs what its one-key upgrade does.
        { (401, DealPayReason.Upgrade), new LPayItem { priceInRMB = 25 } },
        { (402, DealPayReason.Upgrade), new LPayItem { priceInRMB = 25 } },
        { (403, DealPayReason.Upgrade), new LPayItem { priceInRMB = 25 } },
        { (404, DealPayReason.Upgrade), new LPayItem { priceInRMB = 25 } },
        { (101, DealPayReason.Upgrade), new LPayItem { priceInCoin = 500 } },
        { (102, DealPayReason.Upgrade), new LPayItem { priceInFragments = new List<LItem> { new LItem(602, 5) } } },
        { (201, DealPayReason.Upgrade), new LPayItem { priceInCoin = 300, priceInFragments = new List<LItem> { new LItem(701, 3) } } },
        { (301, DealPayReason.Upgrade), new LPayItem { priceInCoin = 800, priceInDiamond = 40 } },
    };

    // The price does not depend on the count/grade or the flag here; null when the item has no such price.
    public static LPayItem GetPayConfigItem(int itemId, int countOrGrade, DealPayReason reason, bool flag)
    {
        LPayItem item;
        return table.TryGetValue((itemId, reason), out item) ? item : null;
    }
}
