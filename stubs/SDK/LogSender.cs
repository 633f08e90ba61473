// Stand-in for the publisher's SDK: the analytics log sender; prints what it would send.
using UnityEngine;

public class LogSender
{
    public void SendPageLog(bool isPage, string from, string to, string mark)
    {
        Debug.Log("PageLog page=" + isPage + " from=" + from + " to=" + to + " mark=" + mark);
    }
}
