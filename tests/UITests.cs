/*
 * Covers UImgr's screen flow: start-up reading saved progress and server parameters, the
 * curOpenedPanels and backActions stacks driven by Escape, and confirmation and tip dialogs. It
 * also covers digit splitting, camera shake, timed scene fading, saved settings and Android focus.
 * Esc presses Escape and steps one frame so the key is handled, and Fight builds, drops the guide
 * and begins a run. Start builds the scene, opens the fight HUD and runs the caller's setup before
 * the first frame is stepped, so the values it sets are in place when that frame runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class UITests : GameFixture
{
    static UImgr UI => UImgr.instance;
    static void Esc() { EngineHost.PressKey(KeyCode.Escape); EngineHost.Frame(); }
    static bool On(UIPanelBase p) => p != null && p.gameObject.activeSelf;
    /// <summary>
    /// True only when the UI pool holds at least one entry and every entry has been destroyed; an
    /// empty pool gives false, so the check can't pass vacuously.
    /// </summary>
    static bool PoolGone { get { var l = UIObjectPool.instance.objectDict.Values.SelectMany(x => x).ToList(); return l.Count > 0 && l.All(o => o == null); } }
    void Fight() { Build(); UI.guideIndex = GuideIndex.None; Game.SetBeginGame(); }
    static void Start(Action before) { GameScene.Build(true); FightUIPanelMgr.SetOpenSelf(); before(); EngineHost.Frame(); }

    [Fact]
    public void StartUpReadsServerSdkAndProgress()
    {
        LBaseData.serverParams["pushGift"] = 1;
        // The finally clears the static server parameters even if start-up throws, so later tests
        // don't inherit pushGift.
        try { Start(() => RankDataMgr.instance.curRankLevel = 3); }
        finally { LBaseData.serverParams.Clear(); }
        Assert.True(UI.isPushGiftP && !UI.isRandomDispRole && UI.canGetAward && On(LoadingPanelMgr.instance));
        // Saved item 4 holds the level count, and curLevelId is one less, as the next theory also
        // expects.
        Assert.True(LItemManager.Instance.GetItem(4).Count == 2 && UI.curLevelId == 1);
        Assert.True(UI.guideIndex == GuideIndex.FirstStep && RankDataMgr.instance.oldRankLevel == 3);
        Assert.Null(LJoymeng.Instance.sdkInf);
        LJoymeng.Init();
        // sdkInf stays null until Init sets a DefaultSDKInfImpl.
        Assert.IsType<DefaultSDKInfImpl>(LJoymeng.Instance.sdkInf);
        EngineHost.SetPlatform(RuntimePlatform.Android, false);
        UnityEngine.Object.DestroyImmediate(new GameObject("UI2").AddComponent<UImgr>().gameObject);
        // Merely creating a UImgr on Android sets the target frame rate to 45, even though it is
        // destroyed at once.
        Assert.Equal(45, Application.targetFrameRate);
        Assert.Empty(errors);
    }

    [Theory]
    [InlineData(true, GuideIndex.FirstStep, 6, 26)]
    public void StartUnlocksOrKeepsProgress(bool unlock, GuideIndex guide, int saved, int count)
    {
        LItemManager.Instance.AddItem(4, saved);
        LPlayerUtils.Save("guideIndex", (int)guide);
        Start(() => UI.isUnlockLevel = unlock);
        Assert.True(LItemManager.Instance.GetItem(4).Count == count && UI.curLevelId == count - 1);
        Assert.Equal(unlock, UI.unlockAllLevel);
        // Unlocking raises a saved 6 to 26 with curLevelId 25, and replaces the saved FirstStep
        // guide with None.
        Assert.Equal(unlock ? GuideIndex.None : guide, UI.guideIndex);
    }

    /// <summary>
    /// Rows: day 0 claimed today may claim; day 7 last claimed five days ago may not; day 3 claimed
    /// today may not; day 3 claimed yesterday may.
    /// </summary>
    [Theory]
    [InlineData(0, 0, true)]
    [InlineData(7, -5, false)]
    [InlineData(3, 0, false)]
    [InlineData(3, -1, true)]
    public void SevenDayAward(int day, int lastClaim, bool can)
    {
        LPlayerUtils.Save("dayIndex", day);
        // 864000000000 ticks of 100 ns make one day, so this saves today's day number shifted by
        // lastClaim days.
        LPlayerUtils.Save("oldDayCount", (int)(DateTime.Now.Ticks / 864000000000) + lastClaim);
        Build();
        Assert.Equal(can, UI.canGetAward);
    }

    [Fact]
    public void PanelsOpenStackAndBackPopsThem()
    {
        Build(false);
        UI.guideIndex = GuideIndex.None;
        SelectRolePanelMgr.SetOpenSelf();
        RectTransform rt = SelectRolePanelMgr.instance.GetComponent<RectTransform>();
        Assert.Same(UI.transform, rt.parent);
        // The panel is stretched to fill its parent, with full anchors and zero size delta.
        Assert.True(rt.anchorMin == Vector2.zero && rt.anchorMax == Vector2.one && rt.sizeDelta == Vector2.zero);
        // The panel is also registered in GuideMgr's private _allUIPanel under its prefab name.
        Assert.Same(rt, ((Dictionary<string, Transform>)typeof(GuideMgr).GetField("_allUIPanel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GuideMgr.Instance))["SelectRolePanel"]);
        SelectRolePanelMgr.instance.isNeedRoleInfoPanel = true;
        SelectRolePanelMgr.SetOpenSelf();
        // Opening again with isNeedRoleInfoPanel places the role info panel inside it.
        Assert.Same(rt, RoleInfoPanelMgr.instance.transform.parent);
        TreasureOpenPanel.SetOpenSelf();
        PackagePanel.SetOpenSelf();
        Transform limbs = UI.limbPanelParent;
        Assert.Same(limbs, TreasureOpenPanel.instance.transform.parent);
        TreasureOpenPanel.SetOpenSelf();
        // Reopening TreasureOpenPanel moves it to the end instead of adding a second entry.
        Assert.Equal(new[] { "SelectRolePanel(Clone)", "PackagePanel(Clone)", "TreasureOpenPanel(Clone)" }, UI.curOpenedPanels.Select(p => p.name));
        Assert.Equal(3, UI.backActions.Count);
        int calls = 0;
        UI.exitPanelCall = () => calls++;
        UI.canExecuCallBack = true;
        Esc();
        Assert.True(!On(TreasureOpenPanel.instance) && On(PackagePanel.instance) && calls == 1);
        Assert.True(UI.curOpenedPanels.Count == 2 && UI.backActions.Count == 2);
        // Escape with canExecuCallBack pops one level from both stacks, runs exitPanelCall once
        // and plays UI clip 3.
        Assert.Contains(MusicMgr.instance.audioSource, s => s.clip == MusicMgr.instance.audioClipsUI[3]);
        limbs.SetSiblingIndex(0);
        UImgr.SetShowPanel(TreasureOpenPanel.instance.gameObject);
        Assert.True(On(TreasureOpenPanel.instance) && !EngineHost.quitRequested);
        // SetShowPanel reactivates the panel and moves the limb parent to the last sibling,
        // without requesting quit.
        Assert.Equal(UI.transform.childCount - 1, limbs.GetSiblingIndex());
        Assert.Empty(errors);
    }

    [Fact]
    public void StacksMoveRepeatsUpCutAndExitWithOnePanel()
    {
        Build();
        UI.backActions.Clear();
        int ran = 0;
        Action a = () => ran++, b = () => { }, c = () => { }, d = () => { };
        foreach (Action x in new[] { a, b, c, b }) UI.SetAddEscAction(x);
        // Adding b again moves it to the end: a, b, c, b becomes a, c, b.
        Assert.Equal(new[] { a, c, b }, UI.backActions);
        UI.SetAddEscAction(d);
        UI.SetDeleteUnnecessaryEscAction(c);
        // Deleting at c removes everything above c but keeps c; a value that isn't present changes
        // nothing.
        Assert.Equal(new[] { a, c }, UI.backActions);
        UI.SetDeleteUnnecessaryEscAction(d);
        Assert.Equal(2, UI.backActions.Count);
        GameObject hud = UI.curOpenedPanels[0], p = new GameObject("P"), q = new GameObject("Q");
        foreach (GameObject x in new[] { p, q, p }) UI.SetAddCurPanel(x);
        // Panels follow the same rule: hud, p, q, p becomes hud, q, p.
        Assert.Equal(new[] { hud, q, p }, UI.curOpenedPanels);
        UI.SetDeleteUnnecessaryPanel(hud);
        Assert.Equal(new[] { hud }, UI.curOpenedPanels);
        UI.exitPanelCall = () => ran += 10;
        UI.SetExecuteEscAction();
        // With only the HUD open, Escape requests quit and runs neither the top back action nor
        // exitPanelCall.
        Assert.True(EngineHost.quitRequested && ran == 0 && UI.backActions.Count == 2);
    }

    [Fact]
    public void ClearsAndClickLock()
    {
        Build();
        TreasureOpenPanel.SetOpenSelf();
        GameObject temp = new GameObject("Temp"), item = new GameObject("Item");
        UI.tempOpenPanelList.Add(temp);
        OtherUpgradePanel.tempItems.Add(item);
        UI.SetClearLimbPanels();
        UI.SetClearPrefabs();
        EngineHost.Frame();
        Assert.True(TreasureOpenPanel.instance == null && temp == null && UI.tempOpenPanelList.Count + OtherUpgradePanel.tempItems.Count == 0);
        Assert.DoesNotContain(UI.curOpenedPanels, p => p == null);
        // Clearing removes the limb panel and the temporary panels and items, leaves no null in
        // the panel stack and destroys every pooled UI object.
        Assert.True(PoolGone);
        Tools.PauseGame();
        Assert.True(UI.SetBtnPublicFunc() && !UI.SetBtnPublicFunc());
        EngineHost.Seconds(0.15f);
        Assert.False(UI.SetBtnPublicFunc());
        EngineHost.Seconds(0.1f);
        // The click lock holds between 0.15 and 0.25 seconds even while paused, so it counts
        // unscaled time.
        Assert.True(UI.SetBtnPublicFunc());
    }

    [Fact]
    public void FightBackKeyAsksToContinueWhenRunning()
    {
        Build();
        Game.SetBeginGame();
        // Escape does nothing while guideIndex is not None, or while stateBeforeBeginGame is set.
        Esc();
        Assert.False(On(WhetherContinuePanel.instance));
        UI.guideIndex = GuideIndex.None;
        Game.stateBeforeBeginGame = true;
        Esc();
        Assert.False(On(WhetherContinuePanel.instance));
        Game.stateBeforeBeginGame = false;
        Esc();
        // Otherwise Escape opens the continue dialog and stops time; No restores time, and both
        // stacks return to one entry.
        Assert.True(On(WhetherContinuePanel.instance) && Time.timeScale == 0);
        WhetherContinuePanel.instance.SetBtnNo();
        Assert.True(!On(WhetherContinuePanel.instance) && Time.timeScale == 1);
        Assert.True(UI.curOpenedPanels.Count == 1 && UI.backActions.Count == 1);
        Assert.Empty(errors);
    }

    [Fact]
    public void PausedBackKeyTipSecondTipPackage()
    {
        Fight();
        TipPanel.SetOpenSelf("t");
        SecondTipPanel.SetOpenSelf("s");
        Esc();
        // Escape closes the top tip first, and time stays stopped until the last tip closes.
        Assert.True(!On(SecondTipPanel.instance) && On(TipPanel.instance) && Time.timeScale == 0);
        Esc();
        Assert.True(!On(TipPanel.instance) && Time.timeScale == 1);
        Tools.PauseGame();
        PackagePanel.SetOpenSelf();
        TreasureOpenPanel.SetOpenSelf();
        Esc();
        // While paused by Tools.PauseGame, Escape closes neither the package nor the treasure
        // panel.
        Assert.True(On(PackagePanel.instance) && On(TreasureOpenPanel.instance));
        UI.SetDeleteUnnecessaryPanel(PackagePanel.instance.gameObject);
        UI.SetDeleteUnnecessaryEscAction(PackagePanel.instance.SetExitSelf);
        Esc();
        // After both stacks are cut at the package panel, Escape closes it and only the HUD
        // remains.
        Assert.True(!On(PackagePanel.instance) && UI.curOpenedPanels.Count == 1);
    }

    [Fact]
    public void DeadBackKeyThenWonExits()
    {
        Fight();
        Game.Player.SetHurt(1000);
        RevivePanel.SetOpenSelf();
        TipPanel.SetOpenSelf("t");
        Esc();
        // After death, Escape first closes the tip over RevivePanel, then leaves the fight and
        // destroys RevivePanel.
        Assert.True(!On(TipPanel.instance) && On(RevivePanel.instance));
        Esc();
        Assert.True(!UImgr.isInFighting && RevivePanel.instance == null);
        Fight();
        Game.Player.m_flags.isWin = true;
        Esc();
        // After a win, Escape requests quit.
        Assert.True(EngineHost.quitRequested);
    }

    [Fact]
    public void YesGoesBackToTheMainCity()
    {
        Fight();
        Game.SetAwardLevelScene();
        Esc();
        WhetherContinuePanel.instance.SetBtnYes();
        Assert.True(!UImgr.isInFighting && UImgr.isBackFromFight && Time.timeScale == 1);
        // Yes leaves the fight, marks isBackFromFight, restores time and trims both stacks to one
        // entry.
        Assert.True(UI.curOpenedPanels.Count == 1 && UI.backActions.Count == 1);
        EngineHost.Frame();
        Assert.True(FightUIPanelMgr.instance == null);
        Assert.True(PoolGone);
        Assert.True(On(LoadingPanelMgr.instance) && !On(SelectRolePanelMgr.instance));
        EngineHost.Seconds(1.1f);
        // The loading panel shows first. Within 1.1 seconds it gives way to SelectRolePanel, and
        // the run scene objects are hidden.
        Assert.True(On(SelectRolePanelMgr.instance) && !On(LoadingPanelMgr.instance));
        Assert.False(Game.AwardLevelObj.activeSelf || UI.sceneManager.activeSelf);
        Assert.Empty(errors);
    }

    [Fact]
    public void NumbersToDigits()
    {
        Build();
        // SetAnalysisNumber pads to eight digits but keeps all nine of a longer number;
        // SetAnalNumber doesn't pad, and 0 gives a single 0.
        Assert.Equal(new[] { 0, 0, 0, 0, 1, 2, 3, 4 }, UI.SetAnalysisNumber(1234));
        Assert.Equal(9, UI.SetAnalysisNumber(123456789).Count);
        Assert.Equal(new[] { 1, 2, 3, 4 }, UI.SetAnalNumber(1234));
        Assert.Equal(new[] { 0 }, UI.SetAnalNumber(0));
    }

    [Fact]
    public void CameraShakeAndForcedStop()
    {
        Build();
        Transform cam = UI.uiCamera.transform;
        cam.localPosition = new Vector3(0, 0, -100);
        UI.SetShakeMainCamera(0.5f, new Vector3(20, 20, 0));
        EngineHost.Seconds(0.2f);
        Assert.NotEqual(new Vector3(0, 0, -100), cam.localPosition);
        EngineHost.Seconds(0.4f);
        // The 0.5-second shake moves the UI camera, then puts it back exactly where it started.
        Assert.Equal(new Vector3(0, 0, -100), cam.localPosition);
        UI.SetShakeMainCamera(0.5f, new Vector3(20, 20, 0));
        EngineHost.Seconds(0.2f);
        UI.SetForcePauseCamAction();
        cam.localPosition = new Vector3(5, 5, -3000);
        EngineHost.Seconds(0.5f);
        // After the forced stop the shake no longer writes the position, so a position set by hand
        // survives past the shake's end.
        Assert.Equal(new Vector3(5, 5, -3000), cam.localPosition);
    }

    [Fact]
    public void SloganOneSecondLaterRestarts()
    {
        Build();
        AudioSource voice = MusicMgr.instance.audioSource[1];
        voice.clip = new AudioClip("old");
        voice.Play();
        PlayerDataMgr.instance.curTempPlayerId = 3;
        UI.SetPlayRoleSolganFunc();
        EngineHost.Seconds(0.6f);
        UI.SetPlayRoleSolganFunc();
        EngineHost.Seconds(0.6f);
        // The second call, 0.6 seconds in, restarts a one-second delay. At 1.2 seconds the old
        // clip remains; at 1.7 the SoundZsSolgan clip plays for player id 3.
        Assert.Equal("old", voice.clip.name);
        EngineHost.Seconds(0.5f);
        Assert.True(voice.isPlaying && voice.clip == MusicMgr.instance.audioClipsUI[(int)MusicClipUI.SoundZsSolgan]);
    }

    [Fact]
    public void DensityAndRunSceneDisappears()
    {
        Build();
        UI.ObtacleDifficulty = new[] { 1f, 1.5f, 2f };
        foreach (var (from, to) in new[] { (1f, 1.5f), (2f, 2f), (1.2f, 1.2f) })
        {
            UI.obtacleDifficulty = from;
            UI.SetAddObtacleDiffEndlessMode();
            // Each step moves to the next listed value; the last value stays, and a value not in
            // the list, 1.2, is left unchanged.
            Assert.Equal(to, UI.obtacleDifficulty);
        }
        Game.SetAwardLevelScene();
        UI.SetDisappearRunScene();
        EngineHost.Seconds(0.9f);
        // At 0.9 seconds the scene is still shown, and stopping the fade keeps it shown.
        Assert.True(UI.sceneManager.activeSelf && Game.AwardLevelObj.activeSelf);
        UI.SetStopDisappearRunScene();
        EngineHost.Seconds(0.5f);
        Assert.True(UI.sceneManager.activeSelf);
        UI.gameObject.SetActive(false);
        UI.SetDisappearRunScene();
        UI.gameObject.SetActive(true);
        EngineHost.Seconds(1.2f);
        // A fade started while the UImgr object is inactive never completes.
        Assert.True(UI.sceneManager.activeSelf);
        UI.SetDisappearRunScene();
        EngineHost.Seconds(1.1f);
        // A normal start hides both the scene and the award level within 1.1 seconds.
        Assert.False(UI.sceneManager.activeSelf || Game.AwardLevelObj.activeSelf);
    }

    [Fact]
    public void CloseEffect()
    {
        Build();
        Tools.PauseGame();
        GameObject fx = new GameObject("Fx"), panel = new GameObject("Panel"), gone = new GameObject("Gone");
        fx.SetActive(false);
        UI.StartCoroutine(UI.SetDelayShowClosePanelEffect(fx, panel));
        UI.StartCoroutine(UI.SetDelayShowClosePanelEffect(new GameObject("Fx2"), gone));
        UnityEngine.Object.Destroy(gone);
        EngineHost.Seconds(0.15f);
        Assert.False(fx.activeSelf);
        EngineHost.Seconds(0.1f);
        // Even while paused, the effect appears between 0.15 and 0.25 seconds, and the panel is
        // hidden by 0.45.
        Assert.True(fx.activeSelf && panel.activeSelf);
        EngineHost.Seconds(0.2f);
        Assert.False(panel.activeSelf);
        // The run whose panel was destroyed mid-delay must finish without logged errors.
        Assert.Empty(errors);
    }

    [Fact]
    public void SavedSettingsSurviveARestart()
    {
        Build();
        Assert.True(UI.isNeedUIGuide && UI.isFirstShowGiftPanel && UI.isFirstClickStartGameBtn);
        Assert.False(UI.unlockAllLevel || UI.isVip || UI.isFirstEnterEndlessMode);
        UI.unlockAllLevel = UI.isVip = UI.isFirstEnterEndlessMode = true;
        UI.isNeedUIGuide = UI.isFirstShowGiftPanel = UI.isFirstClickStartGameBtn = false;
        UI.guideIndex = GuideIndex.SecondStep;
        UI.theHighestScore = 4321;
        UI.passLevelNum = 7;
        UI.SetPassLevelNum();
        GameScene.Build(false);
        Assert.True(UI.unlockAllLevel && UI.isVip && UI.isFirstEnterEndlessMode);
        Assert.False(UI.isNeedUIGuide || UI.isFirstShowGiftPanel || UI.isFirstClickStartGameBtn);
        Assert.True(UI.guideIndex == GuideIndex.SecondStep && UI.theHighestScore == 4321 && UI.passLevelNum == 7);
        // The three first-time flags are saved as 1 while they read false.
        foreach (string k in new[] { "isNeedUIGuide", "isFirstShowGiftPanel", "isFirstClickStartGameBtn" })
            Assert.Equal(1, PlayerPrefs.GetInt(k));
    }

    [Fact]
    public void AndroidFocus()
    {
        Fight();
        TipPanel.SetOpenSelf("t");
        TipPanel.instance.SetBtnNo();
        MusicMgr music = MusicMgr.instance;
        music.SetSwitch(MusicType.Sound, false);
        Time.timeScale = 1.5f;
        EngineHost.SendApplicationFocus(false);
        // On the default platform, losing focus leaves time alone.
        Assert.Equal(1.5f, Time.timeScale);
        EngineHost.SetPlatform(RuntimePlatform.Android, false);
        EngineHost.SendApplicationFocus(false);
        // On Android, losing focus stops time, opens the continue dialog and mutes the background
        // music.
        Assert.True(Time.timeScale == 0 && On(WhetherContinuePanel.instance) && !music.isBGMOpen && music.audioSource[0].mute);
        EngineHost.SendApplicationFocus(true);
        // Regaining focus restores the earlier 1.5 and the music, but sound that was switched off
        // before stays off.
        Assert.True(Time.timeScale == 1.5f && music.isBGMOpen && !music.audioSource[0].mute && !music.isSoundOpen);
        WhetherContinuePanel.instance.SetBtnNo();
        TipPanel.SetOpenSelf("t");
        EngineHost.SendApplicationFocus(false);
        EngineHost.SendApplicationFocus(true);
        // With a tip open, regaining focus keeps time stopped; the same holds after
        // Tools.PauseGame.
        Assert.Equal(0, Time.timeScale);
        TipPanel.instance.SetBtnNo();
        Tools.PauseGame();
        EngineHost.SendApplicationFocus(false);
        EngineHost.SendApplicationFocus(true);
        Assert.True(Time.timeScale == 0 && music.isBGMOpen);
        Assert.Empty(errors);
    }

    [Fact]
    public void TipsAndConsumeInfo()
    {
        Build();
        UI.ShowTips("hi");
        Assert.True(UI.TipsPanel.activeSelf && UI.tipsText.text == "hi");
        UI.SetTempConsumeInfo(ConsumeType.Upgrade, 401);
        // SetTempConsumeInfo stores the type and id and turns on isShowConsumeTargetName.
        Assert.True(UI.isShowConsumeTargetName && UI.consumeType == ConsumeType.Upgrade && UI.consumeItemId == 401);
    }
}
