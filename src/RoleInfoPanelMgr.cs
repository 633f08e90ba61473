using UnityEngine;

/// <summary>
/// Role-info sub-panel. UImgr.SetOpenOtherThings opens it and parents it under the panel that
/// asked for it, so it is not pushed on the back stacks: it closes with that panel.
/// </summary>
public class RoleInfoPanelMgr : UIPanelBase
{
	public static RoleInfoPanelMgr instance;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf()
	{
		if (instance == null) {
			UImgr.SetOpenSelf (UImgr.instance.uipanels.roleInfoPanel);
		} else {
			UImgr.SetShowPanel (instance.gameObject);
		}
	}
}
