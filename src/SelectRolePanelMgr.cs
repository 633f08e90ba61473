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
		SetOpenPanel (instance, UImgr.instance.uipanels.selectRolePanel);
	}
}
