// Stand-in for the publisher's SDK: the analytics. OnInit is raised by the first Init() only.
using System;

public class LJoymeng
{
    public static readonly LJoymeng Instance = new LJoymeng();

    public static event Action OnInit;
    static bool initialised;

    public ISDKInf sdkInf { get; private set; }
    public readonly LogSender logSender = new LogSender();

    public static void Init()
    {
        if (initialised)
            return;
        initialised = true;
        if (OnInit != null)
            OnInit();
    }

    // Host hook: back to the start-of-process state (not initialised, no listeners, nothing registered).
    public static void Reset()
    {
        initialised = false;
        OnInit = null;
        Instance.sdkInf = null;
    }

    public void RegisterSDKInf(ISDKInf inf)
    {
        sdkInf = inf;
    }
}
