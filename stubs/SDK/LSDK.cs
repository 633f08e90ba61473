// Stand-in for the publisher's SDK: the platform SDK object.
using UnityEngine;

public class LSDK
{
    public void ExitGame()
    {
        Debug.Log("SDK: the game exits");
        Application.Quit();
    }
}
