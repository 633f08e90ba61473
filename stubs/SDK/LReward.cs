// Stand-in for the publisher's SDK: what a purchase grants.
public class LReward
{
    public int id;
    public int count;
}
