using UnityEngine;

/// <summary>
/// Hero selection panel; opened after loading when coming back from a fight.
/// </summary>
public class SelectRolePanelMgr : UIPanelBase
{
	public static SelectRolePanelMgr instance;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf()
	{
		if (instance == null) {
			UImgr.SetOpenSelf (UImgr.instance.uipanels.selectRolePanel);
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
