/*
 * Drives the boss fight, the award-level portal, the trial hero and the audio through EngineHost's
 * simulated frames, and checks the state the game managers, the main camera and the object pool
 * are left in. Each test builds a fresh scene through the fixture, usually starts a run with Run,
 * and then alternates calls into the game with EngineHost.Seconds or Frame before asserting.
 * Pooled reads the first object pooled under a name, so tests that launch the same thing again
 * expect that one instance to be recycled. Several tests also require that no error was logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : GameFixture
{
    /// <summary>
    /// The follow camera's transform, which the tests compare with the boss camera and with the
    /// player's z.
    /// </summary>
    static Transform Cam => Game.m_mainCameraFollow.transform;
    static FightUIPanelMgr Hud => FightUIPanelMgr.instance;
    static PlayerControl P => Game.Player;

    /// <summary>
    /// Starts a run on a fresh scene and lets one second of frames pass, so the run is under way
    /// before the test acts.
    /// </summary>
    void Run() { Build(); Game.SetBeginGame(); EngineHost.Seconds(1); }
    /// <summary>
    /// Index 0 only: tests that reuse the result expect the pool to recycle one object per name, as
    /// the Single check at the end of PropsFlyToTheBossTheirWay confirms.
    /// </summary>
    static GameObject Pooled(string n) => UIObjectPool.instance.objectDict[n][0];

    [Fact]
    public void BossArrivesAndItsCameraFramesIt()
    {
        Run();
        Game.beginBossMode = true;
        Game.SetShowBossWarning();
        EngineHost.Seconds(2.9f);
        // After 2.9 s of warning there is still no boss and the warning banner is not yet shown.
        Assert.False(Game.currentBoss || Hud.bossWarning.activeSelf);
        Vector3 mainPos;
        // Steps one frame at a time and records the camera position before each step, until the
        // boss appears or 9 s of game time pass, so mainPos ends as the follow camera's position
        // on the frame before the switch.
        do { mainPos = Cam.position; EngineHost.Frame(); } while (Game.currentBoss == null && Time.time < 9);
        Assert.Equal(0, P.m_physics.m_moveSpeed);
        Assert.Same(Game.currentBoss, Pooled("StoneBoss"));
        BossCameraController bc = BossCameraController.instance;
        Vector3 aim = Game.currentBoss.transform.position + bc.m_offset;
        // In its first frame the boss camera moves from that position a Lerp fraction frameStep of
        // the way toward the boss plus m_offset; if frameStep were 0.25, it would be a quarter of
        // the way there.
        Assert.True(Vector3.Distance(Vector3.Lerp(mainPos, aim, EngineHost.frameStep), bc.transform.position) < 0.01f);
        // While the boss camera films, no camera counts as main, because Camera.main needs an
        // enabled camera on an active object tagged MainCamera.
        Assert.Null(Camera.main);
        EngineHost.Seconds(1);
        Assert.True(Hud.bossWarning.activeSelf && Vector3.Distance(aim, bc.transform.position) < 0.01f);
        EngineHost.Seconds(2.1f);
        // About two seconds after the camera reaches its aim, the follow camera is main again and
        // the boss camera object is inactive.
        Assert.True(Camera.main.gameObject == Cam.gameObject && !bc.gameObject.activeSelf);
        Assert.Empty(errors);
    }

    /// <summary>
    /// The z offset of the camera from the player 3.5 s after a boss spawns: -8 for StoneBoss and
    /// -14 for WolfBoss.
    /// </summary>
    [Theory]
    [InlineData(BossType.StoneBoss, -8f)]
    [InlineData(BossType.WolfBoss, -14f)]
    public void WolfAndCowKeepTheCameraFurtherBack(BossType type, float offsetZ)
    {
        Run();
        BossDataMgr.instance.currentBossType = type;
        Game.SetBornBoss();
        Assert.Equal(type + "(Clone)", Game.currentBoss.name);
        EngineHost.Seconds(3.5f);
        // Precision 3 compares to three decimal places.
        Assert.Equal(P.transform.position.z + offsetZ, Cam.position.z, 3);
    }

    [Fact]
    public void CountdownWaitsForTheRunEmptyListSpawnsNothing()
    {
        Build();
        Game.bossPrefabs = new GameObject[0];
        Game.beginBossMode = true;
        // Without SetBeginGame the countdown never runs, so beginBossMode is still set after 4 s.
        EngineHost.Seconds(4);
        Assert.True(Game.beginBossMode);
        Game.SetBeginGame();
        EngineHost.Seconds(3.1f);
        // After 3.1 s of the run the flag is cleared, an empty prefab list gives no boss, the
        // player's speed is not positive, and the main camera still exists.
        Assert.False(Game.beginBossMode || Game.currentBoss || P.m_physics.m_moveSpeed > 0 || !Camera.main);
        Assert.Empty(errors);
    }

    [Fact]
    public void PropsFlyToTheBossTheirWay()
    {
        Run();
        GameObject prop = Resources.Load("Prop/AttackBossThing") as GameObject;
        Vector3 from = new Vector3(3, 1, 20);
        // No boss yet: 20 ahead.
        Game.SetBornSingleAttackBossThing(prop, from);
        GameObject a = Pooled("AttackBossThing");
        Game.beginBossMode = true;
        // After 3.1 s the prop has ended exactly 20 units ahead of its start and has been put
        // away.
        EngineHost.Seconds(3.1f);
        Assert.False(a.activeSelf);
        Assert.Equal(from + Vector3.forward * 20, a.transform.position);
        Game.SetBornSingleAttackBossThing(prop, from);
        EngineHost.Frames(3);
        // With a boss present, three frames in, the prop travels straight at it: the cosine
        // between its path and the line to the boss is above 0.999.
        Assert.True(Vector3.Dot((a.transform.position - from).normalized, (Game.currentBoss.transform.position - from).normalized) > 0.999f);
        EngineHost.Seconds(2);
        Assert.False(a.activeSelf);
        foreach (bool left in new[] { true, false })
        {
            Game.SetBornMultiAttackBossThing(prop, from, left);
            EngineHost.Frames(3);
            // The multi variant swings to the side it is given: an x below the start's 3 means it
            // went left.
            Assert.Equal(left, a.transform.position.x < 3);
            EngineHost.Seconds(2);
        }
        Game.SetBornSingleForwardAttackBossThing(prop, from);
        EngineHost.Seconds(0.5f);
        // The forward variant keeps the start's x and y and moves only along z, from 20 down to
        // between 9 and 11 after half a second.
        Assert.Equal(new Vector3(3, 1, a.transform.position.z), a.transform.position);
        Assert.InRange(a.transform.position.z, 9, 11);
        EngineHost.Seconds(1);
        Assert.False(a.activeSelf);
        // Every launch above reused the same single pooled object.
        Assert.Single(UIObjectPool.instance.objectDict["AttackBossThing"]);
    }

    [Fact]
    public void PortalEntersAndLeavesTheAwardLevel()
    {
        Run();
        UImgr.instance.currentLevelType = LevelType.Endless;
        Game.endlessModeDifficulty = EndlessModeDifficulty.Difficulty;
        Game.isBornGoblin = true;
        P.m_testPetID = 1;
        P.SetBornPet();
        P.m_testMountID = 2;
        P.m_stateMachine.SetNewStateForcely(ActionType.MountRun);
        Game.SetTriggerTransportDoor_Award();
        // Entering stores the old difficulty and switches to AwardLevel; joining both into one
        // string checks them in one assert.
        Assert.Equal("Difficulty AwardLevel", Game.oldDifficulty + " " + Game.endlessModeDifficulty);
        Assert.True(Game.sheildJumpBtn && P.m_flags.m_isUltraMode && Game.isInAwardLevel && Pooled("EnterTransportEffect").activeSelf);
        Assert.False(Hud.skillBtn.activeSelf || P.m_flags.m_isEquipMount);
        // On entry the main camera culls everything but layer 8.
        Assert.Equal(1 << 8, Camera.main.cullingMask);
        EngineHost.Seconds(0.95f);
        Assert.True(P.currentPet == null && P.m_mount == null);
        // Just before the first second ends, pet and mount are gone and the camera sits within 0.2
        // of the player's transportShowFirstPoint.
        Assert.True(Vector3.Distance(Cam.localPosition, P.transportShowFirstPoint.localPosition) < 0.2f);
        EngineHost.Seconds(0.1f);
        Assert.False(Cam.parent || Game.sheildJumpBtn || Game.skyCamera.activeSelf);
        Assert.True(Game.curGoblin.activeSelf && Game.AwardLevelObj.activeSelf && Hud.awardLevelWarning.activeSelf);
        Assert.Equal(5 * P.m_physics.m_originalMoveSpeed, P.m_physics.m_moveSpeed);
        // Just after that second the camera is unparented, the player runs at five times the
        // original speed, and every layer but 17 is drawn.
        Assert.Equal(~(1 << 17), Camera.main.cullingMask);
        Game.SetTriggerTransportDoor_Award();
        // Leaving restores the difficulty and the skill button at once; the rest follows over the
        // next second.
        Assert.True(Game.endlessModeDifficulty == EndlessModeDifficulty.Difficulty && Hud.skillBtn.activeSelf);
        EngineHost.Seconds(1.05f);
        float z = GroundManager.instance.currentRoad.transform.Find("BirthPos").position.z;
        Assert.InRange(P.transform.position.z, z, z + 1);
        Assert.Equal(Vector3.forward, P.transform.forward);
        // After leaving, the player stands within one unit past the current road's BirthPos, faces
        // +z, has the camera 8 units behind, and moves at the original speed.
        Assert.Equal(P.transform.position.z - 8, Cam.position.z, 3);
        Assert.Equal(P.m_physics.m_originalMoveSpeed, P.m_physics.m_moveSpeed);
        Assert.True(P.currentPet && Game.skyCamera.activeSelf && !Game.AwardLevelObj.activeSelf && !Game.isInAwardLevel);
        // A mask of -1 has every bit set, so every layer is drawn again.
        Assert.Equal(-1, Camera.main.cullingMask);
        Assert.Empty(errors);
    }

    [Fact]
    public void OutsideEndlessLeavingKeepsThePlace()
    {
        Run();
        Game.SetTriggerTransportDoor_Award();
        EngineHost.Seconds(1.1f);
        // Outside endless mode no goblin is spawned.
        Assert.Null(Game.curGoblin);
        Game.SetTriggerTransportDoor_Award();
        float z = P.transform.position.z;
        EngineHost.Seconds(1.1f);
        // Leaving lets the player continue from where it stood, within 2 units ahead, rather than
        // being placed at a road's BirthPos as in the endless case.
        Assert.InRange(P.transform.position.z, z, z + 2);
    }

    [Fact]
    public void CameraAndSceneSwitches()
    {
        Run();
        Game.SetDisappearEnterTransportEffect();
        Game.SetCameraCullingWhenEnterAwardLevel();
        Assert.Equal(CameraClearFlags.Skybox, Camera.main.clearFlags);
        Game.ResetAwardLevelScene();
        // Resetting the award scene draws layers 8 and 17 only and shows the sky camera again.
        Assert.True(Camera.main.cullingMask == (1 << 8 | 1 << 17) && Game.skyCamera.activeSelf);
        Game.SetAwardLevelScene();
        Assert.True(Game.AwardLevelObj.activeSelf && !Game.skyCamera.activeSelf);
        Game.SetResetCameraCullingWhenEnterBossLevel();
        Assert.True(Camera.main.cullingMask == -1 && Game.skyCamera.activeSelf);
        Game.SetShowEnterTransportEffect();
        GameObject fx = Pooled("EnterTransportEffect");
        // The entry effect appears five units to the player's left.
        Assert.Equal(P.transform.position + Vector3.left * 5, fx.transform.position);
        Game.SetDisappearEnterTransportEffect();
        Assert.False(fx.activeSelf);
        Game.SetBornGoblin();
        // The goblin spawns 30 units ahead of the current road's StartPoint.
        Assert.Equal(GroundManager.instance.currentRoad.StartPoint.position + new Vector3(0, 0, 30), Game.curGoblin.transform.position);
        Game.SetDelayDestroyObj(Game.curGoblin, 0.5f);
        EngineHost.Seconds(0.4f);
        Assert.True(Game.curGoblin);
        EngineHost.Seconds(0.2f);
        // With a 0.5 s delay, the goblin is still alive at 0.4 s and gone by 0.6 s; a destroyed
        // Unity object tests as false.
        Assert.False(Game.curGoblin);
        Assert.Empty(errors);
    }

    [Fact]
    public void TrialHeroWaitsOnItsMountThenRuns()
    {
        Run();
        Hud.SetActiveFightUIBackImg(true);
        Game.SetGuideTrialRoleInfo(new Vector3(0, 0, 30));
        Game.SetTrialRoleInGuide();
        Assert.Equal(new Vector3(0, 0, 30), P.transform.position);
        // One joined string checks role 3, mount and pet clones numbered 4, the HUD's mount id
        // text, and the MotoReady state.
        Assert.Equal("3 Mount4(Clone) Pet4(Clone) 4 MotoReady", P.m_testRoleID + " " + P.m_mount.name + " " + P.currentPet.name + " " + Hud.mountIdText.text + " " + P.m_stateMachine.m_curState);
        Assert.True(P.m_playerModelTran.Find("Wings/Wing3").gameObject.activeSelf);
        float energy = MountDataMgr.instance.GetCurMountEnergy(4);
        // The trial mount starts full: current and maximum energy both equal the mount data's
        // value for mount 4, which must be positive.
        Assert.True(energy > 0 && energy == P.m_currentMountEnergyPoint && energy == P.m_maxMountEnergyPoint);
        Game.StartCoroutine(Game.SetDelayTrailRoleRun());
        EngineHost.Seconds(0.95f);
        Assert.Equal(30, P.transform.position.z);
        EngineHost.Seconds(0.1f);
        Assert.True(P.m_stateMachine.m_curState == ActionType.MountRun && Hud.backImg.activeSelf);
        EngineHost.Seconds(0.3f);
        // The delayed run waits about a second: the player is still at z 30 at 0.95 s, in MountRun
        // with the back image shown by 1.05 s, then moving with the image hidden by 1.35 s.
        Assert.True(!Hud.backImg.activeSelf && P.transform.position.z > 30);
    }

    // Plays of clip over frames (a counted source's clip is cleared).
    static int Plays(MusicClipFight clip, int frames = 0)
    {
        int n = 0;
        // Checks frames + 1 times and steps one frame after each check, so frames 45 gives 46
        // checks; source 0 holds the BGM and is skipped, and clearing a counted clip keeps a sound
        // that is still assigned from being counted twice.
        for (int f = 0; f <= frames; f++, EngineHost.Frame())
            foreach (AudioSource s in MusicMgr.instance.audioSource.Skip(1))
                if (s.clip && s.clip.name == clip + "") { n++; s.clip = null; }
        return n;
    }

    [Theory]
    [InlineData(0, MusicClipFight.SoundAlySkill, 20)]
    [InlineData(1, MusicClipFight.SoundNawaSkill, 20)]
    [InlineData(2, MusicClipFight.SoundAlySkillSlogan, 0)]
    [InlineData(3, MusicClipFight.SoundEnterAwardLevel, 1)]
    public void EachHeroPlaysItsSkillSound(int hero, MusicClipFight clip, int times)
    {
        Run();
        Assert.Contains(MusicMgr.instance.audioSource[0].clip.name, new[] { "BGMFightOne", "BGMFightSecond", "BGMFightThird" });
        P.m_testRoleID = hero;
        Game.SetPlayRoleSkillMusic();
        int first = Plays(clip, 45);
        // Both windows together, 46 and 91 checks, must hold the hero's whole count: 20 repeats, a
        // single play, or none.
        Assert.Equal(times, first + Plays(clip, 90));
        // Repeated sounds are spread out, with 9 to 11 of the 20 in the first window; a single
        // play or none must fall entirely within it.
        Assert.InRange(first, times > 1 ? 9 : times, times > 1 ? 11 : times);
    }

    [Fact]
    public void SwitchesSilenceTheirChannelAndAreKept()
    {
        Run();
        AudioSource[] src = MusicMgr.instance.audioSource;
        Game.SetPlayRoleSkillMusic();
        Assert.Equal(1, Plays(MusicClipFight.SoundAlySkill));
        MusicMgr.instance.SetSwitch(MusicType.Sound, false);
        Assert.True(src.Skip(1).All(s => s.mute && !s.isPlaying));
        // Turning Sound off mutes and stops every source after index 0, and no effect plays in the
        // next 30 frames.
        Assert.Equal(0, Plays(MusicClipFight.SoundAlySkill, 30));
        MusicMgr.instance.SetSwitch(MusicType.BGM, false);
        Assert.True(src[0].mute);
        Build();
        // After a rebuild, BGM is still muted and sound still off, so both switches survive the
        // new scene through the saved prefs.
        Assert.True(MusicMgr.instance.audioSource[0].mute && !MusicMgr.instance.isSoundOpen);
        MusicMgr.instance.SetSwitch(MusicType.BGM, true);
        Assert.True(MusicMgr.instance.audioSource[0].isPlaying);
    }

    [Fact]
    public void BgmIsAFightTrackOnlyWhileFighting()
    {
        Build(false);
        Assert.Null(MusicMgr.instance.audioSource[0].clip);
        UImgr.isInFighting = true;
        // Select is lazy, so SetPlayBGM runs when Assert.Equal enumerates the sequence; every call
        // must pick one of the three fight tracks, and all three must turn up.
        var seen = Enumerable.Range(0, 40).Select(i => { Game.SetPlayBGM(); return MusicMgr.instance.audioSource[0].clip.name; });
        Assert.Equal(new[] { "BGMFightOne", "BGMFightSecond", "BGMFightThird" }, seen.Distinct().OrderBy(s => s));
    }

    [Fact]
    public void FirstMeetingsSavedInvertedAndKept()
    {
        string[] names = { "StoneBoss", "GayBoss", "WolfBoss", "CowBoss", "IceObtacle", "AttackBossProp" };
        Build();
        foreach (string n in names)
        {
            // Each flag is a GameManager property found by reflection as isFirstMeet plus the
            // name.
            var p = typeof(GameManager).GetProperty("isFirstMeet" + n);
            // The StoneBoss flag is saved under isFirstMeetStoneBos; the other flags use their
            // property name as the key.
            string key = n == "StoneBoss" ? "isFirstMeetStoneBos" : "isFirstMeet" + n;
            Assert.True((bool)p.GetValue(Game));
            p.SetValue(Game, false);
            Assert.Equal(1, PlayerPrefs.GetInt(key));
            Build();
            Assert.False((bool)p.GetValue(Game));
            p.SetValue(Game, true);
            // A fresh save reads true, writing false stores 1, and a rebuild reads false back, so
            // the stored int is the inverse of the flag; writing true stores 0.
            Assert.Equal(0, PlayerPrefs.GetInt(key));
        }
    }
}
