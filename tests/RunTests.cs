/*
 * Drives a running level through GameFixture and EngineHost: each test builds the scene, usually
 * begins the run, steps frames or seconds, then asserts on player state, counters, pooled effects
 * and HUD values. The helpers read through Game and manager singletons, so they mean something
 * only after Build. F reads private fields by reflection, Obj and Road find scene objects by
 * hierarchy name, and Go places the player on the z axis. Box spawns trigger colliders on a chosen
 * layer and tag, so a test controls exactly what touches a pickup or enemy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

/// <summary>The run, input, score, pickups, enemies, effects, equipment and tools.</summary>
public class RunTests : GameFixture
{
    static PlayerControl P => Game.Player;
    /// <summary>
    /// Reads the state machine's current state directly, so Is checks the state at this instant
    /// rather than any transition.
    /// </summary>
    static ActionType St => P.m_stateMachine.m_curState;
    static int Coins => F<int>(Game, "m_coinNum");
    /// <summary>
    /// GetField with Instance and NonPublic finds private fields declared on the runtime type but
    /// not private fields of its base classes. A wrong name makes GetValue throw on the null
    /// FieldInfo, and a wrong T throws on the cast.
    /// </summary>
    static T F<T>(object o, string n) => (T)o.GetType().GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    static GameObject Obj(string n) => GameObject.Find("Managers/GroundManager/Road_Enemies(Clone)/" + n);
    static Transform Road(string n) => GroundManager.Instance.transform.Find(n + "(Clone)");
    /// <summary>
    /// Also sets x and y to zero, so any lateral offset or jump height is dropped.
    /// </summary>
    static void Go(float z) => P.transform.position = new Vector3(0, 0, z);
    /// <summary>
    /// Lists the clip name assigned to each MusicMgr source, with null for a source without a clip.
    /// Contains on it shows a clip was assigned, not that it is still playing.
    /// </summary>
    static string[] Sounds => MusicMgr.instance.audioSource.Select(a => a.clip?.name).ToArray();
    static EffectRecy[] Fx => PoolManager.Instance.GetComponentsInChildren<EffectRecy>();
    /// <summary>
    /// Compares by distance under 1e-3, so float rounding from transform math doesn't fail the
    /// check.
    /// </summary>
    static void Near(Vector3 a, Vector3 b) => Assert.True((a - b).magnitude < 1e-3f);
    static bool[] On(GameObject[] gs) => gs.Select(g => g.activeSelf).ToArray();
    static void Key(KeyCode k) { PressKey(k); Frame(); }
    static void Is(ActionType a) => Assert.Equal(a, St);
    void Run() { Build(); Game.SetBeginGame(); }

    /// <summary>
    /// Builds a trigger collider named "B" with the given layer and tag; the tests use layer 9 and
    /// layer 10 to see which layers pickups and enemies react to.
    /// </summary>
    static GameObject Box(Vector3 p, int layer, string tag = "Untagged")
    {
        GameObject g = new GameObject("B");
        g.layer = layer;
        g.tag = tag;
        g.transform.position = p;
        g.AddComponent<BoxCollider>().isTrigger = true;
        return g;
    }

    static NormalEnemyController Enemy(float y, float z, int layer, string tag = "Untagged") =>
        Box(new Vector3(0, y, z), layer, tag).AddComponent<NormalEnemyController>();

    [Fact]
    public void ClockCountsOnlyAfterBeginWhileAliveUnpausedAndNotWon()
    {
        Build();
        Seconds(1);
        Is(ActionType.Idle);
        Assert.Equal(0f, Game.gameLastTime);
        Game.SetBeginGame();
        Is(ActionType.Run);
        Seconds(1);
        Assert.Equal(1, Game.gameLastTime, 3);
        // A distance of 10 after one clock second means the run covers 10 units per second.
        Assert.Equal(10, Game.GetRunDistance(), 2);
        // Records the clock, applies one halting condition for half a second and asserts no time
        // passed. It then undoes the condition, so the next check starts from a running game.
        void Stops(System.Action on, System.Action off)
        {
            float t = Game.gameLastTime;
            on();
            Seconds(0.5f);
            Assert.Equal(t, Game.gameLastTime);
            off();
        }
        Stops(Game.Pause, Game.Resume);
        Assert.Equal(10, Game.GetRunDistance(), 2);
        Stops(Tools.PauseGame, Tools.ResumeGame);
        Stops(() => P.m_flags.m_hp = 0, () => P.m_flags.m_hp = 3);
        Stops(() => P.m_flags.isWin = true, () => P.m_flags.isWin = false);
        Seconds(0.5f);
        // The four halted half-seconds added nothing, so 1 + 0.5 gives 1.5.
        Assert.Equal(1.5f, Game.gameLastTime, 3);
    }

    [Fact]
    public void MountedBeginRidesAndMountHpListenersFollowTheMount()
    {
        Build();
        var hp = new List<float>();
        Callback_Void_FF cb = (h, m) => hp.Add(h);
        Game.AddMountHpListener(cb);
        // The test mount id together with the forced MotoReady state makes SetBeginGame start in
        // MountRun instead of Run.
        P.m_testMountID = 1;
        P.m_stateMachine.SetNewStateForcely(ActionType.MotoReady);
        Game.SetBeginGame();
        Is(ActionType.MountRun);
        P.SetHurt(1);
        Game.AddMountHpListener(cb);
        P.SetHurt(1);
        Game.RemoveMountHpListener(cb);
        P.SetHurt(1);
        // Across the three hurts, with the listener added twice and then removed, exactly one
        // report arrives, carrying hp 1.
        Assert.Equal(new[] { 1f }, hp);
    }

    [Fact]
    public void JumpDoubleJumpAttackUnlessGuideHoldsControlKeysInEditor()
    {
        Run();
        Game.Jump();
        Frames(3);
        Is(ActionType.Jump);
        Assert.True(P.transform.position.y > 0);
        Game.Jump();
        Is(ActionType.DJump);
        Frames(2);
        float v = P.m_physics.m_verticalSpeed;
        // A third press must leave vertical speed untouched: there is no jump beyond the double.
        Game.Jump();
        Assert.Equal(v, P.m_physics.m_verticalSpeed);
        Seconds(1);
        Is(ActionType.Run);
        Assert.Equal(0f, P.transform.position.y);
        // While the guide's _disControl flag is set, Jump and Attack calls change nothing.
        GuideMgr.Instance._disControl = true;
        Game.Jump();
        Game.Attack();
        Is(ActionType.Run);
        GuideMgr.Instance._disControl = false;
        // On the default platform Space and A are ignored; only after switching to WindowsEditor
        // do they map to jump and attack.
        Key(KeyCode.Space);
        Key(KeyCode.A);
        Is(ActionType.Run);
        SetPlatform(RuntimePlatform.WindowsEditor, true);
        Key(KeyCode.Space);
        Is(ActionType.Jump);
        Key(KeyCode.A);
        Is(ActionType.Attack);
        // Fetched before the attack, while the gear is still active, so it can be checked after
        // being hit.
        Gear g = Obj("Gear2").GetComponent<Gear>();
        Go(118);
        Game.Attack();
        Assert.False(g.gameObject.activeSelf);
        Assert.True(g.canSlowDown);
    }

    [Fact]
    public void AutoAttackHitsTwiceUnlessStopped()
    {
        Run();
        Gear g2 = Obj("Gear2").GetComponent<Gear>(), g3 = Obj("Gear3").GetComponent<Gear>();
        g2.m_hp = g3.m_hp = 3;
        Go(117);
        // Switching auto attack on hits once immediately, taking hp from 3 to 2.
        Game.SetAutoAttackOnUI();
        Assert.Equal(2, g2.m_hp);
        Frames(2);
        Assert.Equal(2, g2.m_hp);
        // No second hit lands within two frames, but one does within 0.3 seconds, taking hp from 2
        // to 1.
        Seconds(0.3f);
        Assert.Equal(1, g2.m_hp);
        Go(122.5f);
        // Switching on and straight off near Gear3 lets only the immediate hit land (3 to 2); the
        // delayed second never comes.
        Game.SetAutoAttackOnUI();
        Game.SetStopAutoAttackOnUI();
        Seconds(0.3f);
        Assert.Equal(2, g3.m_hp);
    }

    [Fact]
    public void CoinsAndScoreReachHudListenersAndMountEnergy()
    {
        Build();
        var s = new List<int>();
        var e = new List<float>();
        Callback_Void_I sc = s.Add;
        Callback_Void_FF ec = (a, m) => e.Add(a);
        Game.AddScoreListener(sc);
        Game.AddMountEnergyListener(ec);
        Game.AddCoin(3);
        Assert.Equal(3, Coins);
        Assert.Equal("3", FightUIPanelMgr.instance.coinText.text);
        Game.AddScore(0.6f);
        Game.AddScore(0.6f);
        Game.AddScore(150);
        // The score listener hears the running total cut to an integer. 0.6 gives 0 (truncation,
        // since rounding would give 1), 1.2 gives 1 and 151.2 gives 151.
        Assert.Equal(new[] { 0, 1, 151 }, s);
        Assert.Equal(151.2f, Game.GetScore(), 3);
        // Mount energy follows the same running total for 0.6 and 1.2, but the third report is 100
        // where the score reached 151.2.
        Assert.Equal(new[] { 0.6f, 1.2f, 100f }, e);
        Game.RemoveScoreListener(sc);
        Game.RemoveMountEnergyListener(ec);
        Game.AddScore(1);
        // After both removals AddScore(1) adds nothing: three reports each, six in all.
        Assert.Equal(6, s.Count + e.Count);
    }

    [Fact]
    public void AchievementsCountOnlyInEndlessOrWithoutUImgr()
    {
        var R = AchievementType.ReceiveCoin;
        Run();
        Seconds(1);
        // Outside Endless mode two coins are collected within a second, but none count toward
        // ReceiveCoin.
        Assert.Equal(2, Coins);
        Assert.Equal(0, Game.GetAchievementNum(R));
        UImgr.instance.currentLevelType = LevelType.Endless;
        Seconds(0.3f);
        Assert.Equal(1, Game.GetAchievementNum(R));
        Game.AddAchievemetnNum(R, 1.9f);
        // 1 plus 1.9 is 2.9, read back as 2.
        Assert.Equal(2, Game.GetAchievementNum(R));
        Assert.Equal(2, AchievementDataMgr.instance.GetTotal(R));
        UImgr.instance.currentLevelType = LevelType.Normal;
        Object.DestroyImmediate(UImgr.instance.gameObject);
        Game.AddAchievemetnNum(R, 0.2f);
        // With UImgr destroyed the level type no longer blocks counting. Adding 0.2 to the kept
        // 2.9 gives 3.1, read as 3; a total kept as a whole number would still be 2.
        Assert.Equal(3, AchievementDataMgr.instance.GetTotal(R));
    }

    [Fact]
    public void PlayerCollectsCoinsAndStar()
    {
        Run();
        Coin first = Road("Road_Start").GetComponentInChildren<Coin>();
        Seconds(0.8f);
        Assert.Equal(1, Coins);
        Assert.True(P.m_coinCollect.activeSelf);
        Assert.Contains("SoundCoin", Sounds);
        // On pickup the coin count, collect effect and SoundCoin clip are set at once, while the
        // coin itself rises above y 1 instead of vanishing.
        Assert.True(first.transform.position.y > 1);
        Seconds(0.7f);
        // By 1.5 seconds after pickup the coin is destroyed and no coin remains on the start road.
        Assert.True(first == null);
        Assert.Empty(Road("Road_Start").GetComponentsInChildren<Coin>());
        Go(42);
        Seconds(0.3f);
        Assert.Equal(100f, Game.GetScore());
        Assert.Contains("SoundStar", Sounds);
        Assert.Equal(3, Coins);
    }

    [Fact]
    public void CoinIgnoresOthersMagnetDropAndSpinWhenSeen()
    {
        Build();
        Coin[] c = Road("Road_Start").GetComponentsInChildren<Coin>();
        Box(c[0].transform.position, 9);
        // Moves c[2] 30 units behind the origin, out of view, so it can show that an unseen coin
        // doesn't spin.
        c[2].transform.position = Vector3.back * 30;
        Frame();
        Assert.Equal(0, Coins);
        Quaternion r1 = c[1].transform.rotation, r2 = c[2].transform.rotation;
        c[0].SetMoveToTargetPos();
        c[1].SetBeginDown();
        Frames(3);
        // SetMoveToTargetPos pulls c[0] back below z 6 within three frames, and it is destroyed
        // within a second.
        Assert.True(c[0].transform.position.z < 6);
        Seconds(1);
        Assert.True(c[0] == null);
        float y = c[1].transform.position.y;
        Assert.InRange(y, 0.1f, 0.5f);
        Frames(5);
        Assert.Equal(y, c[1].transform.position.y);
        // Only the coin in view has rotated.
        Assert.NotEqual(r1, c[1].transform.rotation);
        Assert.Equal(r2, c[2].transform.rotation);
    }

    [Fact]
    public void PlayerBreaksGreenBoxWithRewardAndPooledExplosion()
    {
        Run();
        GameObject box = Obj("GreenBox");
        Go(94.5f);
        Seconds(0.2f);
        P.m_physics.m_moveSpeed = 0;
        Assert.False(box.activeSelf);
        Assert.Equal(2, Coins);
        Assert.True(FightUIPanelMgr.instance.greenBoxAward.activeSelf);
        Assert.Equal(640, FightUIPanelMgr.instance.greenBoxAward.transform.position.x, 1);
        Assert.Contains("SoundGreenBox", Sounds);
        // Exactly one pooled EffectRecy exists, placed where the box was; within a second it
        // deactivates itself.
        EffectRecy fx = Fx.Single();
        Near(box.transform.position, fx.transform.position);
        Seconds(1);
        Assert.False(fx.gameObject.activeSelf);
        Assert.Empty(errors);
    }

    [Fact]
    public void GreenBoxBreaksForSkillLayerPaysOnlyWithHud()
    {
        Build();
        GameObject box = Obj("GreenBox"), box2 = Obj("GreenBox2");
        Box(box.transform.position, 9);
        Frame();
        // A layer 9 box leaves the green box intact, while a layer 10 box breaks it and pays 2
        // coins.
        Assert.True(box.activeSelf);
        Box(box.transform.position, 10);
        Frame();
        Assert.False(box.activeSelf);
        Assert.Equal(2, Coins);
        // With the fight HUD inactive, box2 still breaks but pays nothing, so Coins stays 2.
        FightUIPanelMgr.instance.gameObject.SetActive(false);
        Box(box2.transform.position, 10);
        Frame();
        Assert.False(box2.activeSelf);
        Assert.Equal(2, Coins);
    }

    [Fact]
    public void GayBossStageShrinksBoxesAndHidesThemInTransform()
    {
        GameScene.Build();
        Game.endlessModeDifficulty = EndlessModeDifficulty.Boss;
        BossDataMgr.instance.currentBossType = BossType.GayBoss;
        Transform b1 = Obj("GreenBox").transform, b2 = Obj("GreenBox2").transform;
        b2.position = Vector3.back * 50;
        Frame();
        Assert.Equal(Vector3.one, b1.localScale);
        // In the boss stage the box in view keeps scale one, while the one moved 50 units behind
        // is scaled to zero.
        Assert.Equal(Vector3.zero, b2.localScale);
        Game.isInGayBossTransformstate = true;
        b2.position = new Vector3(0, 0.5f, 50);
        Frame();
        // In the transform state the box is deactivated even when back in front at z 50.
        Assert.False(b2.gameObject.activeSelf);
    }

    [Fact]
    public void GearExplodesOnKillingHitSpinsWhenSeenHurtsPlayer()
    {
        Run();
        Gear g = Obj("Gear2").GetComponent<Gear>();
        Transform g1 = Obj("Gear").transform, g3 = Obj("Gear3").transform;
        g1.position = Vector3.back * 50;
        Frame();
        Quaternion r1 = g1.rotation, r3 = g3.rotation;
        Frames(3);
        Assert.Equal(r1, g1.rotation);
        Assert.NotEqual(r3, g3.rotation);
        g.m_hp = 2;
        g.OnHit(1, false);
        // At 2 hp a non-killing hit leaves the gear active, with no explosion and no death sound.
        Assert.True(g.gameObject.activeSelf);
        Assert.Empty(Fx);
        Assert.DoesNotContain("SoundGearDeath", Sounds);
        g.OnHit(1, false);
        Assert.False(g.gameObject.activeSelf);
        Near(g.transform.position, Fx.Single().transform.position);
        Assert.Contains("SoundGearDeath", Sounds);
        Go(124);
        Seconds(0.3f);
        // Running on from z 124 costs the player one hit, leaving 2 hp.
        Assert.Equal(2, P.m_flags.m_hp);
    }

    [Fact]
    public void AreaDamageRules()
    {
        Build();
        // Around z 200, with range argument 3 and damage 1, these are reached: 3.6 above, 2 ahead
        // on layer 0, and 0.8 behind.
        var hit = new[] { Enemy(3.6f, 200, 9), Enemy(1, 202, 0), Enemy(1, 199.2f, 9) };
        // These are not reached: 2.6 below, layer 10, the ChiLun tag, 1.5 behind and 4 ahead.
        var miss = new[] { Enemy(-2.6f, 200, 9), Enemy(1, 201, 10), Enemy(1, 201, 9, "ChiLun"), Enemy(1, 198.5f, 9), Enemy(1, 204, 9) };
        EneManager.Instance.ApplyDamage(new Vector3(0, 0, 200), 3, 1);
        // A hit enemy drops from 1 hp to 0, is marked canSlowDown and is deactivated; a missed one
        // keeps 1 hp and no mark.
        Assert.All(hit, e => Assert.True(e.m_hp == 0 && e.canSlowDown && !e.gameObject.activeSelf));
        Assert.All(miss, e => Assert.True(e.m_hp == 1 && !e.canSlowDown));
    }

    [Fact]
    public void PooledEffectReturnsInScaledTimeAndIsReused()
    {
        Build();
        PoolManager pool = PoolManager.Instance;
        GameObject fx = pool.GetItemByAssetPath(GameScene.GearExplodePath);
        fx.transform.SetParent(P.transform);
        fx.GetComponent<EffectRecy>().SetTime(1);
        GameObject c = pool.GetItemByAssetPath(Coin.m_effectFile);
        Seconds(0.9f);
        Game.Pause();
        Seconds(1);
        // 0.9 seconds of run plus 1 second paused leaves the effect active, so its lifetime of 1
        // counts only unpaused time.
        Assert.True(fx.activeSelf);
        Game.Resume();
        Seconds(0.2f);
        // 0.2 more unpaused seconds take it to 1.1, past the lifetime.
        Assert.False(fx.activeSelf);
        Assert.Same(pool.transform, fx.transform.parent);
        // A recycled effect goes back under the pool and is the object handed out next for the
        // same path.
        Assert.Same(fx, pool.GetItemByAssetPath(GameScene.GearExplodePath));
        c.GetComponent<EffectRecy>().RecycleSelf();
        Assert.Same(c, pool.GetItemByAssetPath(Coin.m_effectFile));
    }

    [Fact]
    public void DoMoveMovesTargetTwiceForThePlayerOnly()
    {
        Build();
        DoMove d = Road("Road_Coins").Find("DropTrigger").GetComponent<DoMove>();
        Transform t = d.m_target.transform;
        Box(d.transform.position, 9);
        Seconds(1);
        // After a second with only a layer 9 box on the trigger, the target is still at (0, 6,
        // 56).
        Near(new Vector3(0, 6, 56), t.position);
        d.isSecondMove = true;
        d.secondOffset = new Vector3(0, 0, 2);
        Game.SetBeginGame();
        Go(46.5f);
        Seconds(0.6f);
        Assert.Equal(1, t.position.y, 3);
        Assert.True(t.position.z < 58);
        Seconds(0.35f);
        // The player's touch first lowers the target from y 6 to 1. The second move then adds
        // secondOffset, taking z from 56 to 58.
        Near(new Vector3(0, 1, 58), t.position);
    }

    [Fact]
    public void EquipmentShowsGivenWingAndWeaponWithOffHand()
    {
        Build();
        EquipmentController e = P.m_playerModelTran.GetComponent<EquipmentController>();
        Assert.Equal(new[] { true, false, false, false }, On(e.allWingObjs));
        P.m_testWingId = 2;
        P.SetShowNewWing();
        Assert.Equal(new[] { false, false, true, false }, On(e.allWingObjs));
        P.TrialRoleHit(2);
        e.SetShowAppropriateWeapon(-1);
        e.SetDisappearCurWeapon(-1);
        // After TrialRoleHit(2), the -1 calls show weapon index 2 with its off-hand weapon, and
        // SetDisappearCurWeapon(-1) hides neither.
        Assert.Equal(new[] { false, false, true, false }, On(e.allWeaponObjs));
        Assert.True(e.kapoOtherHandWeapons[2].activeSelf);
        e.SetShowAppropriateWeapon(1);
        Assert.Equal(new[] { false, true, false, false }, On(e.allWeaponObjs));
        Assert.False(e.kapoOtherHandWeapons[2].activeSelf);
        e.SetShowAppropriateWeapon(2);
        e.SetDisappearCurWeapon(2);
        Assert.DoesNotContain(true, On(e.allWeaponObjs));
        Assert.False(e.kapoOtherHandWeapons[2].activeSelf);
    }

    [Fact]
    public void ToolsSetLayersDeepAndAddToParent()
    {
        Build();
        GameObject p = P.gameObject;
        Transform[] all = p.GetComponentsInChildren<Transform>(true);
        // The true argument includes inactive transforms, and at least one must exist, so the
        // layer changes are shown to reach inactive children too.
        Assert.Contains(all, t => !t.gameObject.activeInHierarchy);
        Tools.ChangeObjectToLayer(ref p, "PlayerSkill");
        Assert.All(all, t => Assert.Equal(10, t.gameObject.layer));
        Tools.ChangeChildLayer(p.transform, 8);
        Assert.All(all, t => Assert.Equal(8, t.gameObject.layer));
        GameObject fx = PoolManager.Instance.GetItemByAssetPath(GameScene.GearExplodePath);
        fx.transform.position = new Vector3(5, 5, 5);
        p.transform.rotation = Quaternion.Euler(0, 45, 0);
        p.transform.localScale = Vector3.one * 2;
        Quaternion q = Quaternion.Euler(0, 90, 0);
        // The parent is rotated 45 degrees and scaled by 2, so the checks below show that
        // position, scale and rotation are set as local values in the parent's space.
        Tools.addToParent(ref fx, ref p, Vector3.up, Vector3.one * 3, q);
        Assert.Same(p.transform, fx.transform.parent);
        Near(Vector3.up, fx.transform.localPosition);
        Near(Vector3.one * 3, fx.transform.localScale);
        Assert.True(q == fx.transform.localRotation);
    }

    [Fact]
    public void FrameRateSamplerReportsRealFramesPerSecond()
    {
        Build();
        example fr = Object.FindObjectOfType<example>();
        // Frames paced at about 10 ms of real time each: about 100 a second, whatever the frame step.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < 1.2)
        {
            EngineHost.Frame();
            System.Threading.Thread.Sleep(10);
        }
        float fps = F<float>(fr, "fps");
        // Sleeps of 10 ms give at most about 100 frames a second; the wide range allows for slow
        // scheduling.
        Assert.InRange(fps, 10f, 101f);
    }

    [Fact]
    public void SingletonFindsOrCreatesNamedObject()
    {
        Build();
        Assert.Same(GameObject.Find("Managers/PoolManager").GetComponent<PoolManager>(), PoolManager.Instance);
        EngineHost.Reset();
        PoolManager made = PoolManager.Instance;
        // After the reset, Instance creates a new object under this name and returns that same
        // object on later reads.
        Assert.Equal("(singleton) PoolManager", made.name);
        Assert.Same(made, PoolManager.Instance);
    }
}
