// Stand-in for the publisher's SDK: the SDK-info provider registered with the analytics.
public interface ISDKInf
{
}
