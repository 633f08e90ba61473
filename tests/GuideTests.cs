/*
 * Tests the tutorial guides on a freshly built game: each test calls Build, steps the engine with
 * EngineHost.Frame, opens panels or runs the player, then checks the GuideUI objects under UImgr's
 * panel clones, Time.timeScale, the saved guideIndex preference and the errors list of logged
 * messages. Panel guides appear on a panel's next frame, road guides fire from a trigger the
 * player touches, and in-game guides are shown by index. Next and Press invoke a button's onClick
 * and then run a frame so the guide can react.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuideTests : GameFixture
{
    static GuideMgr Guide { get { return GuideMgr.Instance; } }
    static GameObject Panel(string name) { return GameObject.Find("UImgr/" + name + "(Clone)"); }
    /// <summary>
    /// Includes inactive children, so a guide whose objects are hidden is still found.
    /// </summary>
    static GuideUI[] Guides(string panel) { return Panel(panel).GetComponentsInChildren<GuideUI>(true); }
    static void Next(GuideUI g) { g._btnClickToNext.onClick.Invoke(); EngineHost.Frame(); }
    static void Press(string path) { GameObject.Find(path).GetComponent<Button>().onClick.Invoke(); EngineHost.Frame(); }

    void OpenWeapon() { WeaponPanel.SetOpenSelf(); EngineHost.Frame(); }

    /// <summary>
    /// Opening WeaponPanel adds no guide until the next frame; then the first talk shows over a
    /// black background with the step's button lifted to sorting order 100, the last talk hides the
    /// dialogue box for a finger on the button, and pressing the button moves the step from 0 to 1.
    /// </summary>
    [Fact]
    public void PanelGuideTalksOneByOneThenPointsAtTheLiftedButtonAndItsClickAdvancesTheStep()
    {
        Build();
        WeaponPanel.SetOpenSelf();
        Assert.Empty(Guides("WeaponPanel"));
        EngineHost.Frame();
        GuideUI g = Guides("WeaponPanel").Single();
        GameObject btn = WeaponPanel.instance.btnOneKeyFullLevel;
        Assert.True(g._blackBackground.activeSelf);
        Canvas c = btn.GetComponent<Canvas>();
        Assert.True(c.overrideSorting);
        Assert.Equal(100, c.sortingOrder);
        Assert.Equal("This is your weapon.", g._dialgueText.text);
        Assert.Same(g._dirctionTrans[0], g._dialguePlayers[0].transform.parent);
        Assert.Equal(2, g._dialguePlayers[0].GetComponent<Animator>().GetInteger("Action"));
        Assert.False(g._fingerObj.activeSelf);
        Next(g);
        Assert.Equal("Tap here to raise it to its top level.", g._dialgueText.text);
        Assert.False(g._dialguePlayers[0].activeSelf);
        Assert.Same(g._dirctionTrans[1], g._dialguePlayers[1].transform.parent);
        Next(g);
        Assert.False(g._btnClickToNext.transform.parent.gameObject.activeSelf);
        Assert.True(g._fingerObj.activeInHierarchy);
        Assert.Same(btn.transform, g._fingerObj.transform.parent);
        Press("UImgr/WeaponPanel(Clone)/BtnOneKeyFullLevel");
        Assert.Equal(1, Guide.GetCurrentGuideIndex());
        Assert.Empty(errors);
    }

    /// <summary>
    /// Only the row with both flags set shows a guide.
    /// </summary>
    [Theory]
    [InlineData(true, true, 1)]
    [InlineData(true, false, 0)]
    [InlineData(false, true, 0)]
    public void PanelGuideNeedsBothFlags(bool uiGuide, bool needGuide, int shown)
    {
        Build();
        UImgr.instance.isNeedUIGuide = uiGuide;
        UImgr.instance._isNeedGuide = needGuide;
        OpenWeapon();
        Assert.Equal(shown, Guides("WeaponPanel").Length);
    }

    [Fact]
    public void AStepShowsOnceOnAPanelContainingItsNameUntilTheStageEndsWhichClearsFingersShowsItAgainAndSaves()
    {
        Build();
        // The step's panel name becomes "Weapon": TipPanel does not contain it and gets no guide,
        // WeaponPanel does.
        Guide._guideContexts[0]._panelName = "Weapon";
        TipPanel.SetOpenSelf("tip");
        EngineHost.Frame();
        Assert.Empty(Guides("TipPanel"));
        OpenWeapon();
        WeaponPanel.instance.SetExitSelf();
        // A second opening in the same stage adds no further guide.
        OpenWeapon();
        Assert.Single(Guides("WeaponPanel"));
        // Ending the stage lets the step show again on the next opening.
        Guide.CurStageGuideComplet();
        WeaponPanel.instance.SetExitSelf();
        OpenWeapon();
        GuideUI again = Guides("WeaponPanel").Last();
        Assert.Equal("This is your weapon.", again._dialgueText.text);
        GameObject finger = again._fingerObj;
        Guide.CurGuideComplet();
        Guide.CurGuideComplet();
        // Two steps finished and the stage ended: the finger is destroyed after a frame and 2 is
        // saved.
        Guide.CurStageGuideComplet();
        EngineHost.Frame();
        Assert.True(finger == null);
        Assert.Equal(2, PlayerPrefs.GetInt("guideIndex"));
        Assert.Empty(errors);
    }

    [Fact]
    public void AReopenedPanelWhoseFingerWasDestroyedGetsOnlyTheFingerBack()
    {
        Build();
        OpenWeapon();
        // Each pass destroys the panel, reopens it, checks the finger is on the button again and
        // finishes two steps, four in all before the final press.
        GuideUI g = null;
        // The second time the step is past the last one, and the finger is rebuilt from what was saved.
        for (int i = 0; i < 2; i++)
        {
            Object.Destroy(WeaponPanel.instance.gameObject);
            EngineHost.Frame();
            OpenWeapon();
            g = Guides("WeaponPanel").Single();
            Assert.Same(WeaponPanel.instance.btnOneKeyFullLevel.transform, g._fingerObj.transform.parent);
            Guide.CurGuideComplet();
            Guide.CurGuideComplet();
        }
        // After the passes only the finger remains: no black background and no dialogue box.
        Assert.False(g._blackBackground.activeSelf);
        Assert.False(g._btnClickToNext.transform.parent.gameObject.activeSelf);
        Press("UImgr/WeaponPanel(Clone)/BtnOneKeyFullLevel");
        Assert.Equal(4, Guide.GetCurrentGuideIndex());
        Assert.Empty(errors);
    }

    [Fact]
    public void AStepButtonMissingFromThePanelLogsAnError()
    {
        Build();
        Guide._guideContexts[0]._buttonName = "BtnNone";
        OpenWeapon();
        // The logged error names the missing button.
        Assert.Contains("找不到 'BtnNone'", errors);
    }

    void RunTo(float distance)
    {
        // Stops after 600 frames so a run that never reaches the distance cannot loop forever.
        for (int i = 0; i < 600 && Game.GetRunDistance() < distance; i++) EngineHost.Frame();
    }

    [Fact]
    public void RoadGuideTakesControlTalksPausedThenWaitsForItsButtonAndSwitchesInTheTrialHero()
    {
        Build();
        // The trial role is placed at z 103; by 100.3 the guide has taken control, so a jump
        // leaves y at 0.
        Game.SetGuideTrialRoleInfo(new Vector3(0, 0, 103));
        Game.SetBeginGame();
        RunTo(100.3f);
        Assert.True(Guide._disControl);
        Game.Jump();
        EngineHost.Frame();
        Assert.Equal(0f, Game.Player.transform.position.y);
        RunTo(101.5f);
        EngineHost.Frame();
        // At 101.5 the guide is on FightUIPanel with a transparent background, the game paused and
        // the trigger gone.
        GuideUI g = Guides("FightUIPanel").Single();
        Assert.True(FightUIPanelMgr.instance.backImg.activeSelf);
        Assert.Equal(0f, g._blackBackground.GetComponent<Image>().color.a);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(GameObject.FindObjectOfType<RoadGuideTrigger>() != null);
        Next(g);
        Assert.False(Guide._disControl);
        // Control returns with the last talk, but time stays stopped until the lifted jump button
        // is pressed, which restores timeScale 1, drops its sorting override and switches to trial
        // role 3.
        Assert.Equal(0f, Time.timeScale);
        Canvas c = GameObject.Find("UImgr/FightUIPanel(Clone)/BtnJump").GetComponent<Canvas>();
        Assert.Equal(100, c.sortingOrder);
        Press("UImgr/FightUIPanel(Clone)/BtnJump");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(c.overrideSorting);
        Assert.True(Game.guideChangeRole);
        Assert.Equal(3, Game.Player.m_testRoleID);
        Assert.Empty(Guides("FightUIPanel"));
        Assert.Empty(errors);
    }

    static TalkContext Talk(string text, bool pause)
    {
        return new TalkContext { _dialogue = text, _isPauseGame = pause, _dialogueRoles = new List<TalkContext.DialogueRole>() };
    }

    // A road trigger placed on the player, fired by the next frame's contact.
    RoadGuideTrigger Trigger(string panel)
    {
        // A box trigger collider at the player's position; _disControl is set true beforehand so
        // the tests can watch it cleared at the end.
        RoadGuideTrigger t = new GameObject("T", typeof(BoxCollider), typeof(RoadGuideTrigger)).GetComponent<RoadGuideTrigger>();
        t.GetComponent<BoxCollider>().isTrigger = true;
        t.transform.position = Game.Player.transform.position;
        t._panelName = panel;
        t._btnName = "";
        // The first talk pauses the game and the second does not.
        t._talks = new List<TalkContext> { Talk("a", true), Talk("b", false) };
        Guide._disControl = true;
        EngineHost.Frame();
        return t;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ButtonlessRoadGuidePausesPerTalkAndEndsWithControlBackAndTheTrialHero(bool trial)
    {
        Build();
        if (trial) Game.SetGuideTrialRoleInfo(Vector3.zero);
        Trigger("FightUIPanel");
        GuideUI g = Guides("FightUIPanel").Single();
        Assert.Equal(0f, Time.timeScale);
        Next(g);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Guide._disControl);
        Next(g);
        Assert.False(Guide._disControl);
        Assert.Empty(Guides("FightUIPanel"));
        // Only the run with a trial role set switches role and shows backImg.
        Assert.Equal(trial, Game.guideChangeRole);
        Assert.Equal(trial, FightUIPanelMgr.instance.backImg.activeSelf);
    }

    [Fact]
    public void RoadGuideOnAnUnregisteredPanelLogsAnErrorAndShowsNothing()
    {
        Build();
        RoadGuideTrigger t = Trigger("ShopPanel");
        // An unregistered panel disables the trigger, logs an error naming ShopPanel and creates
        // no GuideUI.
        Assert.False(t.gameObject.activeSelf);
        Assert.Contains("please call Sam Lee to check the PanelNameShopPanel", errors);
        Assert.Empty(GameObject.FindObjectsOfType<GuideUI>());
    }

    [Fact]
    public void InGameGuideShowsACopyOfItsTalksAndRejectsIndexesPastTheList()
    {
        Build();
        for (int i = 0; i < 2; i++)
        {
            Guide.ShowGuideWithIndex(0);
            GuideUI g = Guides("FightUIPanel").Single();
            Assert.Equal("Boxes and gears break when you attack them.", g._dialgueText.text);
            Next(g);
            Press("UImgr/FightUIPanel(Clone)/BtnAttack");
        }
        // Shown and finished twice, the step's own list still holds its single talk, so each
        // showing works on a copy.
        Assert.Single(Guide._guideContxetsInGame[0]._talks);
        // An index equal to the list's length is refused with a logged error.
        Guide.ShowGuideWithIndex(Guide._guideContxetsInGame.Length);
        Assert.Equal(new[] { "guide: guideIndex > _guideContexsInGame.Length" }, errors);
    }

    [Fact]
    public void InGameGuideWithNoTalksLiftsItsButtonAtOnceAndThePressResumesPlay()
    {
        Build();
        // With no talks the attack button is lifted and the game paused at once.
        Guide._guideContxetsInGame[0]._talks.Clear();
        Guide.ShowGuideWithIndex(0);
        Canvas c = GameObject.Find("UImgr/FightUIPanel(Clone)/BtnAttack").GetComponent<Canvas>();
        Assert.True(c != null && c.overrideSorting && c.sortingOrder == 100);
        Assert.Equal(0f, Time.timeScale);
        Press("UImgr/FightUIPanel(Clone)/BtnAttack");
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Guides("FightUIPanel"));
    }

    [Fact]
    public void RoleHeadResetsItsPendingActionAndGetsItBackAfterFourUnscaledSeconds()
    {
        Build();
        Guide.ShowGuideWithIndex(0);
        GuideUI g = Guides("FightUIPanel").Single();
        Animator head = g._dialguePlayers[1].GetComponent<Animator>();
        Assert.Equal(0f, Time.timeScale);
        EngineHost.Frame();
        // A frame after showing, the second speaker's Action is -1; it turns to 3 after about 4 s
        // of unscaled time, although timeScale is 0.
        Assert.Equal(-1, head.GetInteger("Action"));
        float start = Time.unscaledTime;
        while (head.GetInteger("Action") == -1 && Time.unscaledTime < start + 5) EngineHost.Frame();
        Assert.Equal(3, head.GetInteger("Action"));
        Assert.InRange(Time.unscaledTime - start, 3.95f, 4.1f);
        Next(g);
        Press("UImgr/FightUIPanel(Clone)/BtnAttack");
        // Five more seconds after the guide ends must log no error.
        EngineHost.Seconds(5);
        Assert.Empty(errors);
    }

    [Fact]
    public void KeyPDeletesTheSavedStepAndReplaysInGameGuideZeroAndKeyLFinishesTheStage()
    {
        Build();
        OpenWeapon();
        GameObject finger = Guides("WeaponPanel")[0]._fingerObj;
        // P deletes the saved step and shows in-game guide 0; L, two frames later, saves step 0
        // and destroys the panel guide's finger.
        EngineHost.PressKey(KeyCode.P);
        EngineHost.Frame();
        Assert.False(PlayerPrefs.HasKey("guideIndex"));
        Assert.Single(Guides("FightUIPanel"));
        EngineHost.PressKey(KeyCode.L);
        EngineHost.Frames(2);
        Assert.Equal(0, PlayerPrefs.GetInt("guideIndex", -1));
        Assert.True(finger == null);
    }

    [Fact]
    public void SavedStepIsReadBackAfterARestartAndAFirstRunStartsAtZero()
    {
        Build();
        // A first run saves step 0 at once.
        Assert.Equal(0, Guide.GetCurrentGuideIndex());
        Assert.True(PlayerPrefs.HasKey("guideIndex"));
        Guide.CurGuideComplet();
        // A finished step is not saved until the stage ends, so a rebuild reads 0; after the stage
        // ends it reads 1.
        Build();
        Assert.Equal(0, Guide.GetCurrentGuideIndex());
        Guide.CurGuideComplet();
        Guide.CurStageGuideComplet();
        Build();
        Assert.Equal(1, Guide.GetCurrentGuideIndex());
    }
}
