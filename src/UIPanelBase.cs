using UnityEngine;

/// <summary>
/// Base of the UI panels that UImgr opens.
/// </summary>
public class UIPanelBase : MonoBehaviour
{
    // Parented under UImgr.limbPanelParent and drawn above the other panels.
    public bool isLimbPanel;
    // Opening the panel also opens the role-info panel inside it.
    public bool isNeedRoleInfoPanel;
    // Destroyed by UImgr.SetClearLimbPanels.
    public bool needDestroy;
}
