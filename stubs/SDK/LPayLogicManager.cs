// Stand-in for the publisher's SDK: the billing service. No payment can be made here, so every deal
// answers Cancel and changes nothing, unless a test has set nextResult for the next deal.
using System;
using System.Runtime.CompilerServices;

// Only the tests reach the billing and ad hooks.
[assembly: InternalsVisibleTo("Tests")]

public static class LPayLogicManager
{
    // Test hook: the answer to the next deal only (reset to Cancel once answered).
    internal static PayResultCode nextResult = PayResultCode.Cancel;

    public static void dealBuy(object ctx, int itemId, int count, bool needCheckConfirm, Action<PayResult, int, int> cb)
    {
        PayResultCode code = TakeResult();
        if (code == PayResultCode.Success)
            LItemManager.Instance.AddItem(itemId, count);
        Answer(cb, code, itemId);
    }

    public static void dealUpgrade(object ctx, int itemId, int toLevel, Action<PayResult, int, int> cb, bool flag)
    {
        PayResultCode code = TakeResult();
        if (code == PayResultCode.Success)
            SetLevel(itemId, toLevel);
        Answer(cb, code, itemId);
    }

    public static void dealQuickUpgrade(object ctx, int itemId, int maxGrade, Action<PayResult, int, int> cb)
    {
        PayResultCode code = TakeResult();
        if (code == PayResultCode.Success)
            SetLevel(itemId, maxGrade);
        Answer(cb, code, itemId);
    }

    static PayResultCode TakeResult()
    {
        PayResultCode code = nextResult;
        nextResult = PayResultCode.Cancel;
        return code;
    }

    static void SetLevel(int itemId, int level)
    {
        LItem item = LItemManager.Instance.GetItem(itemId);
        item.Level = level;
        item.Save();
    }

    static void Answer(Action<PayResult, int, int> cb, PayResultCode code, int itemId)
    {
        if (cb != null)
            cb(new PayResult(code), itemId, 0);
    }
}
