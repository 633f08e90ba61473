// Stand-in for the publisher's SDK: how an ad play ended (Limted: the daily limit is reached).
public enum AdPlayResultCode
{
    Succ,
    Fail,
    Limted,
    NotAct,
}
