using UnityEngine;

/// <summary>
/// Win panel; while it exists the level counts as won.
/// </summary>
public class SuccessPanel : UIPanelBase
{
	public static SuccessPanel instance;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf()
	{
		if (instance == null) {
			UImgr.SetOpenSelf (UImgr.instance.uipanels.successPanel);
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
}
