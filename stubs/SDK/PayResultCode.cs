// Stand-in for the publisher's SDK: the outcome of a payment.
public enum PayResultCode
{
    Success,
    Fail,
    Cancel,
}
