// Stand-in for the publisher's SDK: the price of an item for one pay reason (0 means no such price).
using System.Collections.Generic;

public class LPayItem
{
    public int priceInCoin;
    public int priceInDiamond;
    public int priceInRMB;
    // Fragments asked for (Count is the amount), or null.
    public List<LItem> priceInFragments;
    internal readonly List<LReward> rewards = new List<LReward>();

    public List<LReward> GetRewards()
    {
        return rewards;
    }
}
