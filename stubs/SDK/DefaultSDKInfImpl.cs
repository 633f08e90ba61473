// Stand-in for the publisher's SDK: the default SDK-info provider.
public class DefaultSDKInfImpl : ISDKInf
{
}
