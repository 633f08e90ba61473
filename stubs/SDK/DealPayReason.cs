// Stand-in for the publisher's SDK: why a payment is made.
public enum DealPayReason
{
    Buy,
    Upgrade,
    一键满级,
}
