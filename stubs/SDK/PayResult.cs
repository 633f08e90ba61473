// Stand-in for the publisher's SDK: the result handed to a payment callback.
public class PayResult
{
    public PayResultCode code;

    public PayResult(PayResultCode code)
    {
        this.code = code;
    }

    public override string ToString()
    {
        return code.ToString();
    }
}
