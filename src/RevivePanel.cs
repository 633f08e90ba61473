using UnityEngine;

/// <summary>
/// Shown when the player dies; cancelling gives up the run.
/// </summary>
public class RevivePanel : UIPanelBase
{
	public static RevivePanel instance;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf()
	{
		SetOpenPanel (instance, UImgr.instance.uipanels.revivePanel);
	}

	// Gives up the run: back to the main city.
	public void SetCancelRevive()
	{
		Tools.ResumeGame ();
		UImgr.instance.SetBackToMainCity (UImgr.instance.SetDisappearRunScene);
	}
}
