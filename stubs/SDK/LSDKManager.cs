// Stand-in for the publisher's SDK: holds the platform SDK object.
public class LSDKManager
{
    public static readonly LSDKManager Instance = new LSDKManager();

    public readonly LSDK sdkInstance = new LSDK();
}
