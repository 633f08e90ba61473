using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tip dialog. In a fight it pauses the game while it shows (UImgr's back key relies on that).
/// </summary>
public class TipPanel : UIPanelBase
{
	public static TipPanel instance;

	public Text tipText;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf(string str)
	{
		if (instance == null) {
			UImgr.SetOpenSelf (UImgr.instance.uipanels.tipPanel);
		} else {
			UImgr.SetShowPanel (instance.gameObject);
		}

		instance.tipText.text = str;
		if (UImgr.isInFighting) {
			Tools.PauseGame ();
		}

		UImgr.instance.SetAddCurPanel (instance.gameObject);
		UImgr.instance.SetAddEscAction (instance.SetExitSelf);
	}

	public void SetBtnNo()
	{
		// As WhetherContinuePanel: in a fight the panel only hides itself.
		if (UImgr.isInFighting) {
			SetExitSelf ();
			// Hidden in place, so its entries come off the back stacks here.
			UImgr.instance.curOpenedPanels.Remove (gameObject);
			UImgr.instance.backActions.Remove (SetExitSelf);
			Tools.ResumeGame ();
		} else {
			UImgr.instance.SetExecuteEscAction ();
		}
	}

	public void SetExitSelf()
	{
		GameHelper.SetActiveSafely(this.gameObject, false);
	}
}
