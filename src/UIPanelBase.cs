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

    /// <summary>
    /// Opens a panel the way WeaponPanel does: created from the prefab the first time (its Awake
    /// sets instance), reshown after, with its role-info panel where it needs one, then pushed
    /// with its back action.
    /// </summary>
    protected static void SetOpenPanel(UIPanelBase instance, GameObject prefab)
    {
        if (instance == null)
        {
            instance = UImgr.SetOpenSelf(prefab).GetComponent<UIPanelBase>();
        }
        else
        {
            UImgr.SetShowPanel(instance.gameObject);
        }
        UImgr.SetOpenOtherThings(instance);
        UImgr.instance.SetAddCurPanel(instance.gameObject);
        UImgr.instance.SetAddEscAction(instance.SetExitSelf);
    }

    public void SetExitSelf()
    {
        GameHelper.SetActiveSafely(this.gameObject, false);
    }
}
