using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Upgrade panel for the other equipment. tempItems caches its item entries; UImgr clears it
/// with the pooled prefabs.
/// </summary>
public class OtherUpgradePanel : UIPanelBase
{
	public static List<GameObject> tempItems = new List<GameObject>();
}
