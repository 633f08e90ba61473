/*
 * Weapon panel for the current player: each time it is enabled, it shows only the weapon object
 * whose index equals PlayerDataMgr.instance.curPlayerId. It offers a one-key full-level purchase
 * unless that weapon is already at full level. SetOpenSelf creates or reshows the single instance
 * and registers it with UImgr's current-panel and Esc lists. The purchase goes through a
 * special-user billing step or straight to UImgr.SetOneKeyFullLevel, and a Success result hides
 * the button and opens the power panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponPanel : UIPanelBase 
{
	public static WeaponPanel instance;

	public GameObject[] playerWeapons;

	public GameObject btnOneKeyFullLevel;//一键满级按钮
	public GameObject btnHasFullLevel;//已经满级按钮（目前没地方用）

	//一键满级
	public Image oneKeyPriceImg;
	public Text oneKeyPriceText;
	public Image[] oneKeyPriceNumbers;

	public GameObject buyImgStrict;
	public GameObject buyImgLoose;

	void Awake()
	{
		// Set in Awake so the static SetOpenSelf can tell whether the panel already exists.
		instance = this;
	}

	void OnEnable()
	{
		// Refreshing here updates the button, price and weapon view every time the panel is
		// reshown, not only when it is created.
		SetInitInfo ();
	}

	//显示当前玩家的武器
	void SetInitInfo()
	{
		if(WeaponDataMgr.instance.GetWeaponIsFullLevel(PlayerDataMgr.instance.curPlayerId))
		{
			GameHelper.SetActiveSafely (btnOneKeyFullLevel, false);
		}
		else
		{
			ShowBtUI.instance.SetJudgeIsLooseUI (ShowBtUI.instance.isLooseUI, buyImgStrict, buyImgLoose);
			GameHelper.SetActiveSafely(btnOneKeyFullLevel,true);
			SetInitPrice ();
		}

		for (int i = 0; i < playerWeapons.Length; i++) 
		{
			if (i == PlayerDataMgr.instance.curPlayerId) {
				GameHelper.SetActiveSafely (playerWeapons [i], true);
			} else {
				GameHelper.SetActiveSafely (playerWeapons [i], false);
			}
		}
	}

	void SetInitPrice()
	{
		// The price is looked up for the current weapon's itemId at WeaponDataMgr.maxGrade under
		// the one-key full-level pay reason.
		UImgr.instance.SetShowThingPrice(oneKeyPriceImg,oneKeyPriceText,LPaymentConfigManager.GetPayConfigItem(WeaponDataMgr.instance.GetCurWeaponData().itemId,WeaponDataMgr.maxGrade,DealPayReason.一键满级,false),oneKeyPriceNumbers);
	}

	public static void SetOpenSelf()
	{
		if (instance == null) {
			GameObject panel = UImgr.SetOpenSelf(UImgr.instance.uipanels.weaponPanel);
			panel.transform.localPosition = new Vector3 (panel.transform.localPosition.x, panel.transform.localPosition.y, -800);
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

	public void SetBackFunc()
	{
		UImgr.instance.SetExecuteEscAction ();
	}

	//一键满级
	public void SetOneKeyFullLevel()
	{
		if(UImgr.instance.isSpecialUser)
		{
			UImgr.instance.SetSpecialBuyThing (WeaponDataMgr.instance.GetCurWeaponData ().itemId, WeaponDataMgr.maxGrade,SpecialBillintType.WeaponAwake, SetOneKeyFullLevelAction);
		}
		else
		{
			SetOneKeyFullLevelAction ();
		}
	}

	void SetOneKeyFullLevelAction()
	{
		UImgr.instance.SetOneKeyFullLevel (WeaponDataMgr.instance.GetCurWeaponData ().itemId, WeaponDataMgr.maxGrade, OnQuickUpgradeResult);
	}

    public void OnQuickUpgradeResult(PayResult result, int param1, int payType)
    {
        if (result.code == PayResultCode.Success)
        {
            //更新显示
            GameHelper.SetActiveSafely(btnOneKeyFullLevel, false);
            //更新战力界面
            PowerUpPanel.SetOpenSelf(UImgr.instance.GetCurTotalPower());
        }
    }
}
