using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Upgrade panel for the other equipment. tempItems caches its item entries; UImgr clears it
/// with the pooled prefabs.
/// </summary>
public class OtherUpgradePanel : UIPanelBase
{
	public static OtherUpgradePanel instance;

	public static List<GameObject> tempItems = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf()
	{
		if (instance == null) {
			UImgr.SetOpenSelf (UImgr.instance.uipanels.otherUpgradePanel);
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
