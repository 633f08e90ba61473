// Stand-in for the publisher's SDK: the kind of ad an ad callback is about.
public enum PushType
{
    Video,
    Interstitial,
}
