using UnityEngine;

/// <summary>
/// Chooses between the strict and the loose look of the buy buttons.
/// </summary>
public class ShowBtUI : MonoBehaviour
{
    public static ShowBtUI instance;

    public bool isLooseUI;

    void Awake()
    {
        instance = this;
    }

    public void SetJudgeIsLooseUI(bool isLoose, GameObject strictImg, GameObject looseImg)
    {
        GameHelper.SetActiveSafely(strictImg, !isLoose);
        GameHelper.SetActiveSafely(looseImg, isLoose);
    }
}
