using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fight HUD: coins, mount info, skill button, warnings and the portal animations.
/// </summary>
public class FightUIPanelMgr : UIPanelBase
{
	public static FightUIPanelMgr instance;

	// dark backdrop shown during road guides
	public GameObject backImg;

	// coin count of this run
	public Text coinText;

	// reward shown where a green box broke
	public GameObject greenBoxAward;

	// mount panel
	public GameObject mountInfo;
	public Text mountIdText;
	public Text mountEnergyText;

	// skill button
	public GameObject skillBtn;

	// boss warning
	public GameObject bossWarning;

	// portal enter/leave effects, shown for transportTime
	public GameObject enterTransportEffect;
	public GameObject leaveTransportEffect;
	public float transportTime = 1f;

	// award-level warning, shown for awardLevelWarningTime
	public GameObject awardLevelWarning;
	public float awardLevelWarningTime = 2f;

	int m_coinNum;

	void Awake()
	{
		instance = this;
	}

	public static void SetOpenSelf()
	{
		SetOpenPanel (instance, UImgr.instance.uipanels.fightUIPanel);
	}

	public void SetActiveFightUIBackImg(bool isactive)
	{
		GameHelper.SetActiveSafely (backImg, isactive);
	}

	public void SetAddCoin(int num)
	{
		m_coinNum += num;
		coinText.text = m_coinNum.ToString ();
	}

	// screenPos is the broken box's screen point.
	public void SetAttachGreenBox(Vector3 screenPos)
	{
		greenBoxAward.transform.position = screenPos;
		GameHelper.SetActiveSafely (greenBoxAward, true);
	}

	public void SetIntiMountInfo(int mountId)
	{
		GameHelper.SetActiveSafely (mountInfo, true);
		mountIdText.text = mountId.ToString ();
		mountEnergyText.text = MountDataMgr.instance.GetCurMountEnergy (mountId).ToString ();
	}

	public void SetDisAppearMountInfo()
	{
		GameHelper.SetActiveSafely (mountInfo, false);
	}

	public void SetDisappearSkillBtn()
	{
		GameHelper.SetActiveSafely (skillBtn, false);
	}

	public void SetShowSkillBtn()
	{
		GameHelper.SetActiveSafely (skillBtn, true);
	}

	public void SetBossAppearFunc()
	{
		GameHelper.SetActiveSafely (bossWarning, true);
	}

	// The portal animations run in scaled time, like the camera tween GameManager starts with
	// them. They are run by GameManager's StartCoroutine.
	public IEnumerator SetEnterTransportDoor(int difficulty)
	{
		GameHelper.SetActiveSafely (enterTransportEffect, true);
		yield return new WaitForSeconds (transportTime);
		GameHelper.SetActiveSafely (enterTransportEffect, false);
	}

	public IEnumerator SetLeaveTransportDoor(int difficulty)
	{
		GameHelper.SetActiveSafely (leaveTransportEffect, true);
		yield return new WaitForSeconds (transportTime);
		GameHelper.SetActiveSafely (leaveTransportEffect, false);
	}

	public IEnumerator SetShowEnterAwardLevelWarning()
	{
		GameHelper.SetActiveSafely (awardLevelWarning, true);
		yield return new WaitForSeconds (awardLevelWarningTime);
		GameHelper.SetActiveSafely (awardLevelWarning, false);
	}

	// Pauses and asks whether to go back to the main city.
	public void SetToWhetherContinuePanel()
	{
		Tools.PauseGame ();
		WhetherContinuePanel.SetOpenSelf (SetYesBackToMainCity, SetNoContinue, ConstString.whetherBackToMainCity);
	}

	// In a fight the dialog only hides itself, so its entries come off the back stacks here.
	void SetNoContinue()
	{
		UImgr.instance.curOpenedPanels.Remove (WhetherContinuePanel.instance.gameObject);
		UImgr.instance.backActions.RemoveAll (a => a.Target == (object)WhetherContinuePanel.instance);
		Tools.ResumeGame ();
	}

	void SetYesBackToMainCity()
	{
		Tools.ResumeGame ();
		UImgr.instance.SetBackToMainCity (UImgr.instance.SetDisappearRunScene);
	}
}
