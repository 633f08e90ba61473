// Stand-in for the publisher's SDK: the ad service. No ad can be shown here, so every video is
// reported as not watched to the end (NotAct), unless a test has set nextResult for the next one.
using System;

public static class GMGSDK
{
    // Test hook: the result of the next video only (reset to NotAct once answered).
    internal static AdPlayResultCode nextResult = AdPlayResultCode.NotAct;

    public static void ShowAdAndVideo(int position, Action<bool, PushType, AdPlayResultCode, int> callback)
    {
        AdPlayResultCode code = nextResult;
        nextResult = AdPlayResultCode.NotAct;
        callback(code == AdPlayResultCode.Succ, PushType.Video, code, 0);
    }
}
