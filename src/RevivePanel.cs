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
		if (instance == null) {
			UImgr.SetOpenSelf (UImgr.instance.uipanels.revivePanel);
		} else {
			UImgr.SetShowPanel (instance.gameObject);
		}

		UImgr.instance.SetAddCurPanel (instance.gameObject);
		UImgr.instance.SetAddEscAction (instance.SetExitSelf);
	}

	public void SetExitSelf()
	{
		GameHelper.SetActiveSafely(this.gameObject, false);
	}

	// Gives up the run: back to the main city.
	public void SetCancelRevive()
	{
		Tools.ResumeGame ();
		UImgr.instance.SetBackToMainCity (UImgr.instance.SetDisappearRunScene);
	}
}
