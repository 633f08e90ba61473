// Stand-in for the publisher's SDK: the integer parameters the server sends.
using System.Collections.Generic;

public static class LBaseData
{
    // No server here: empty unless a test fills it.
    public static Dictionary<string, int> serverParams = new Dictionary<string, int>();

    public static int GetServerParamI(string key, int defaultValue)
    {
        int value;
        return serverParams.TryGetValue(key, out value) ? value : defaultValue;
    }
}
