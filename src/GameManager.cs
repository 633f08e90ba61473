/*
 * Manages one run of the fight scene, with other scripts reaching this single MonoBehaviour
 * through its static instance. Awake loads the level's roads and creates the player from a
 * Resources prefab at the current road's start point. It then points the main camera's follow
 * script at the player. SetBeginGame releases the run; after that, Update adds up play time and
 * counts down to a boss appearing. Score, coin and achievement totals are kept here and pushed to
 * listeners and UI managers. Entering and leaving the award level takes two steps:
 * SetTriggerTransportDoor_Award switches endlessModeDifficulty, then the SetDelayInitPlayerInfo
 * coroutine reconfigures the player, camera layers and scene objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using LitJson;
using DG.Tweening;
/// <summary>
/// Scripts reach this component either through the public static field instance or through the
/// Instance property. Awake sets instance to itself, while Instance can also find the object by
/// scene path if it is read before Awake has run.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake from PlayerDataMgr when that manager exists, and then forced to 0 for level ids
    /// 25 and 26.
    /// </summary>
    public int m_playerID;
    public CameraFollow m_mainCameraFollow;

    /// <summary>
    /// Assigned in Awake. Many methods below go through it instead of this, so it must point at the
    /// live manager.
    /// </summary>
    public static GameManager instance;
    [HideInInspector]
    public GroundManager groundManager;
    
    /// <summary>
    /// Created by CreatePlayer during Awake. Most members dereference Player without a check, so
    /// they can only be used after Awake.
    /// </summary>
    private PlayerControl m_player;
    private int m_coinNum;
    private float m_score;
    /// <summary>
    /// Cleared at the start of Awake, then filled by other scripts; every entry is deactivated when
    /// the player enters the award level.
    /// </summary>
    public List<GameObject> exitTransportDoors;

    /// <summary>
    /// Multicast delegate built by AddScoreListener and RemoveScoreListener; AddScore invokes it
    /// with the running total truncated to int.
    /// </summary>
    private Callback_Void_I m_scoreCallback;

    //******************boss战专用*************************
    //记录玩家进入boss战的难度系数(增加boss战血量)
    public EndlessModeDifficulty endlessModeDifficulty;
    //记录玩家碰了几个发光小怪物
    [HideInInspector]
    public int enterBossModeNum;
    //进入boss模式前设置的难度系数
    public EndlessModeDifficulty oldDifficulty;
    
    /// <summary>
    /// Indexed by BossDataMgr.currentBossType cast to int in SetBornBoss, so it must have an entry
    /// for every boss type that can be chosen.
    /// </summary>
    public GameObject[] bossPrefabs;
    public GameObject currentBoss;
    [HideInInspector]
    public bool beginBossMode;
    //boss出现的提醒时间
    public float timeBeforeShowBoss = 3f;
    //玩家开始boss战准备时间
    private float timerBeforeShowBoss;
    //boss战相机
    public GameObject cameraForBoss;
    /*绿色巨石boss的开头对话 0*/
    public Transform stoneBossFirstTran;
    /*绿色巨石boss的结尾对话 1*/
    public Transform stoneBossTheLastTran;
    /*嘿起来boss的结尾对话 2*/
    public Transform gayBossTheLastTran;
    //野狼boss开头攻击
    public Transform wolfBossFirstTran;
    //野牛boss开头攻击
    public Transform cowBossFirstTran;
    //玩家boss战开始位置
    [HideInInspector]
    public Vector3 oldPlayerPos;
    //boss战开始时设为true 禁止玩家摇晃，平肩膀，按空格跳跃
    public bool sheildJumpBtn;

    public float m_testSuccessDistance = 100;

    /// <summary>
    /// Running per-achievement totals, indexed by AchievementType cast to int; any type whose value
    /// is 30 or more would throw IndexOutOfRangeException.
    /// </summary>
    private float[] m_achievementNum = new float[30];

    /// <summary>
    /// Lazy accessor: if Awake has not yet assigned instance, it looks up the GameObject at path
    /// Managers/GameManager and caches its component.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("Managers/GameManager").GetComponent<GameManager>();
            }
            return instance;
        }
    }

    public PlayerControl Player
    {
        get
        {
            return m_player;
        }
    }

    /// <summary>
    /// Seconds of active play in this run, advanced only by Update.
    /// </summary>
    private float thisGameLastTime = 0;
    public float gameLastTime
    {
        get { return thisGameLastTime; }
    }
    #region main
    [System.NonSerialized]
    public int reviveTimes = 0;
    public bool isExistGoblin;
    //1个天空相机
    public GameObject skyCamera;
    //奖励关卡资源
    public GameObject AwardLevelObj;
    //进入奖励关卡
    public bool isInAwardLevel = false;
    
    public GameObject enterTransportEffect;

    public bool isInBossState = false;

    //积分加成
    public float scoreAdditionProp = 0;
    public bool guideChangeRole = false;
    public bool beginGuideTrialRole = false;
    public int trialRoleId = 3;
    public bool gameOver = false;

    /// <summary>
    /// Wrapper class, because Unity's Inspector cannot serialize an array of arrays directly; each
    /// element holds one step's effect objects.
    /// </summary>
    [Serializable]
    public class MountAttackStepEffect
    {
        public GameObject[] mountAttackEffects;
    }
    public MountAttackStepEffect[] mountAttackStepEffect;
    public GameObject goblin;
    //将boss的第一次及最后一次的对话放在这两个对象，然后等第一次的跑到最后一次，第二次的跑到最后一次
    public GameObject killBossDialogFirstCharacter;
    public GameObject killBossDialogTheLastCharacter;
    /// <summary>
    /// Stored by SetGuideTrialRoleInfo and read by SetTrialRoleInGuide; it stays Vector3.zero if
    /// the second is called without the first.
    /// </summary>
    private Vector3 trialRolePos;
    
    //根据boss出现的次数，将bossAppearIndex设置成-1 代表该boss不会再出现了。
    public int[] bossAppearIndex = new int[] { 0,1, 2, 3 };
    //每次使用前根据bossAppearIndex 更新 tempBossAppearIndex
    public List<int> tempBossAppearIndex = new List<int>();

    public bool outFromAwardLevel = false;
    public int curBossIndex;

    public bool isInGayBossTransformstate = false;

    public GameObject[] test_Players;
    public GameObject[] test_Mounts;

    public int roadNumNeedToEnterBossMode = 2;
    /// <summary>
    /// The order matters here: roads must be loaded and built before currentRoad.StartPoint is
    /// read, and the player must exist before the camera is told to follow it.
    /// </summary>
    void Awake()
    {
        exitTransportDoors.Clear();
        // Called before instance is assigned; SetPlayBGM uses only static managers, so it does not
        // depend on this.
        SetPlayBGM();

        instance = this;
        //强制为简单
        if (UImgr.instance != null && UImgr.instance.currentLevelType == LevelType.Endless)
        {
            // In endless mode, both the current and the saved difficulty start as Easy, so leaving
            // an award level before any other change restores Easy.
            endlessModeDifficulty = EndlessModeDifficulty.Easy;
            oldDifficulty = endlessModeDifficulty;
        }
        if (PlayerDataMgr.instance != null)
        {
            m_playerID = PlayerDataMgr.instance.GetCurPlayerId();
        }
        if (UImgr.instance != null && (UImgr.instance.curLevelId == 25 || UImgr.instance.curLevelId == 26))
        {
            m_playerID = 0;
        }

        groundManager = GroundManager.Instance;
        groundManager.LoadLevelInfo();
        groundManager.CreateAllRoad();

        // The object pools are only prepared during a fight; SetBornBoss,
        // SetShowEnterTransportEffect and SetBornGoblin all draw from UIObjectPool.
        if (UImgr.instance != null && UImgr.isInFighting)
        {
            PoolManager.Instance.Init();
            UIObjectPool.instance.SetPreSpawnPrefab();
        }

        Transform birthPoint = groundManager.currentRoad.StartPoint;

        //create player

        CreatePlayer(birthPoint);
        if (m_mainCameraFollow == null)
        {
            m_mainCameraFollow = Camera.main.GetComponent<CameraFollow>();
        }
        // The second argument passes the player's starting z position to the follow script.
        m_mainCameraFollow.SetFollowTarget(Player.transform, Player.transform.position.z);

        if (UImgr.instance != null && UImgr.isInFighting)
        {
            for (int i = 0; i < bossAppearIndex.Length; i++)
                tempBossAppearIndex.Add(bossAppearIndex[i]);
        }
    }
    #endregion

    void Start()
    {

    }

  

    /// <summary>
    /// Loads Player/Player from Resources and parents the new object to this manager's parent. It
    /// places the player at the birth point facing world +z, and calls Initialize only after that
    /// placement.
    /// </summary>
    private void CreatePlayer(Transform birthPoint)
    {
        UnityEngine.Object playerObj = Resources.Load("Player/Player");
        GameObject playerGo = Instantiate(playerObj) as GameObject;
        m_player = playerGo.GetComponent<PlayerControl>();
        playerGo.transform.SetParent(transform.parent);
        playerGo.transform.position = birthPoint.transform.position;
        playerGo.transform.forward = Vector3.forward;
        m_player.Initialize();
    }

	/// <summary>
	/// Per frame: it first adds play time, then steps the boss countdown, and in the Editor only it
	/// maps Space to Jump and A to Attack.
	/// </summary>
	void Update () 
    {
        // Play time stops before SetBeginGame is called, after the player's hp reaches 0, and
        // after isWin is set.
        if (!stateBeforeBeginGame && Player.m_flags.m_hp > 0 && !Player.m_flags.isWin)
        {
            thisGameLastTime += Time.deltaTime;
        }

        // Example: with timeBeforeShowBoss at 3, about 180 frames at 60 fps pass before the boss
        // spawns. Clearing beginBossMode and the timer makes SetBornBoss run only once for each
        // request.
        if (beginBossMode && !stateBeforeBeginGame)
        {
           
            timerBeforeShowBoss += Time.deltaTime;
            if (timerBeforeShowBoss >= timeBeforeShowBoss)
            {
                beginBossMode = false;
                timerBeforeShowBoss = 0;
                // The player is halted as the boss is created.
                Player.m_physics.m_moveSpeed = 0;
                //**************************开始加载boss */
                SetBornBoss();
            }
        }

        #region

        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Player.Jump();
            }

            else if (Input.GetKeyDown(KeyCode.A))
            {
                Player.Attack();
            }
        }

        #endregion
    }

    /// <summary>
    /// Shared tag check for any component, using TagKey.Player.
    /// </summary>
    public static bool GetIsPlayer<T>(T obj) where T : Component
    {
        return obj.CompareTag(TagKey.Player);
    }

    /// <summary>
    /// Jump from the UI is ignored while GuideMgr has control disabled.
    /// </summary>
    public void Jump() 
    {
        if (GuideMgr.Instance._disControl == false)
        {
            Player.Jump();
        }
    }

    /// <summary>
    /// Stopping by string name only affects coroutines that were started by the same string, which
    /// SetAutoAttackOnUI does.
    /// </summary>
    public void SetStopAutoAttackOnUI()
    {
        StopCoroutine("SetDleayAutoAttackOnUI");
    }

    public void SetAutoAttackOnUI()
    {
        StartCoroutine("SetDleayAutoAttackOnUI");
    }

    /// <summary>
    /// Fires two attacks 0.1 seconds apart in scaled time; stopping it between the two cancels the
    /// second one.
    /// </summary>
    private IEnumerator SetDleayAutoAttackOnUI()
    {
        Player.Attack();
        yield return new WaitForSeconds(0.1f);
        Player.Attack();
    }

    /// <summary>
    /// Like Jump, this is blocked while the guide has disabled control.
    /// </summary>
    public void Attack() 
    {
        if (GuideMgr.Instance._disControl == false)
        {
            Player.Attack();
        }
    }

    /// <summary>
    /// Read straight from the player's flags; this class does not track distance itself.
    /// </summary>
    public float GetRunDistance()
    {
        return m_player.m_flags.Distance;
    }

    public int GetAchievementNum(AchievementType type)
    {
        // The stored float is truncated: after one AddAchievemetnNum with num 0.5 this returns 0,
        // and after two it returns 1.
        return (int)m_achievementNum[(int) type];
    }

    /// <summary>
    /// Counts only in endless mode, or when no UImgr exists; in other level types the call returns
    /// without changing anything.
    /// </summary>
    public void AddAchievemetnNum(AchievementType type, float num = 1)
    {
        if (UImgr.instance != null && UImgr.instance.currentLevelType != LevelType.Endless)
        {
            return;
        }
        m_achievementNum[(int)type] += num;
        if (AchievementDataMgr.instance != null)
        {
            // AchievementDataMgr receives the new total truncated to int, not the amount just
            // added.
            AchievementDataMgr.instance.SetRefresh(type,(int)m_achievementNum[(int) type]);
        }
    }

    /// <summary>
    /// A timeScale of 0 freezes Time.deltaTime and WaitForSeconds, so Update's timers and this
    /// class's delayed coroutines stop until Resume.
    /// </summary>
    public void Pause()
    {
        Time.timeScale = 0;
    }

    public void Resume()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// The total is kept here, and the UI is told the amount added rather than the total.
    /// </summary>
    public void AddCoin(int num)
    {
        m_coinNum += num;

        if (FightUIPanelMgr.instance != null)
        {
            FightUIPanelMgr.instance.SetAddCoin(num);
        }        
    }

    public void AddScoreListener(Callback_Void_I callBack)
    {
        m_scoreCallback += callBack;
    }

    public void RemoveScoreListener(Callback_Void_I callBack)
    {
        m_scoreCallback -= callBack;
    }

    /// <summary>
    /// Subscribes directly on the player, so it must be called after Awake has created m_player.
    /// </summary>
    public void AddMountEnergyListener(Callback_Void_FF callback)
    {
        m_player.m_mounteneryChangeCallback += callback;
    }

    public void RemoveMountEnergyListener(Callback_Void_FF callback)
    {
        m_player.m_mounteneryChangeCallback -= callback;
    }

    /// <summary>
    /// Only attaches if a mount exists at call time; a mount created later does not get this
    /// listener.
    /// </summary>
    public void AddMountHpListener(Callback_Void_FF callback)
    {
        if (m_player.m_mount != null)
        {
            m_player.m_mount.m_hpCallBack += callback;
        }
    }

    public void RemoveMountHpListener(Callback_Void_FF callback)
    {
        if (m_player.m_mount != null)
        {
            m_player.m_mount.m_hpCallBack -= callback;
        }
    }

    /// <summary>
    /// Each point added also goes to the player's mount energy. Listeners get the running total
    /// truncated to int, so a total of 10.7 is reported as 10.
    /// </summary>
    public void AddScore(int num)
    {
        m_score += num;

        Player.m_flags.SetAddMountEnergy(num);

        if (m_scoreCallback != null) 
        {
            m_scoreCallback((int)m_score);    
        }
 
    }

    /// <summary>
    /// Float overload with the same steps, for fractional amounts.
    /// </summary>
    public void AddScore(float num)
    {
        m_score += num;

        Player.m_flags.SetAddMountEnergy(num);
        if (m_scoreCallback != null)
        {
            m_scoreCallback((int)m_score);
        }
    }

    public float GetScore()
    {
        return m_score;
    }
  
    /// <summary>
    /// Spawns the boss chosen by BossDataMgr from the pool and places a separate boss camera at the
    /// main camera's position and rotation. It then turns the main camera off and hands the boss to
    /// BossCameraController. Nothing happens if no boss prefabs are assigned.
    /// </summary>
    public void SetBornBoss()
    {
        if (bossPrefabs.Length == 0)
            return;

        GameObject bossObj = UIObjectPool.instance.GetObjectByName(bossPrefabs[(int)BossDataMgr.instance.currentBossType]);
        currentBoss = bossObj;

        GameObject bossCamera = UIObjectPool.instance.GetObjectByName(cameraForBoss, null, true, false, Camera.main.transform.position);
        bossCamera.transform.rotation = Camera.main.transform.rotation;
        // Only the wolf and cow bosses turn on the follow script's z offset.
        if (BossDataMgr.instance.currentBossType == BossType.WolfBoss || BossDataMgr.instance.currentBossType == BossType.CowBoss)
        {
            CameraFollow.instace.SetOffsetZ(true);
        }

        GameHelper.SetActiveSafely(Camera.main.gameObject, false);
        //进入boss模式，播放相机动画，攻击boss事件完成后，正常相机跟随玩家攻击boss
        BossCameraController.instance.SetTarget(currentBoss);
    }

    /// <summary>
    /// The move coroutine runs on this manager, so it stops if this manager's GameObject is
    /// disabled or destroyed.
    /// </summary>
    public void SetBornMultiAttackBossThing(GameObject attackthing,Vector3 pos,bool isleft = false)
    {
        GameObject thingObj = UIObjectPool.instance.GetObjectByName(attackthing, null, true, false, pos);

        // isleft must be set before SetMultiMove starts, since the coroutine body first runs
        // inside StartCoroutine.
        thingObj.GetComponent<AttackBossThingController>().isleft = isleft;
        StartCoroutine(thingObj.GetComponent<AttackBossThingController>().SetMultiMove());
    }
    public void SetBornSingleAttackBossThing(GameObject attackthing,Vector3 pos)
    {
        GameObject thingObj = UIObjectPool.instance.GetObjectByName(attackthing, null, true, false, pos);
        StartCoroutine(thingObj.GetComponent<AttackBossThingController>().SetSingleMove());
    }
    public void SetBornSingleForwardAttackBossThing(GameObject attackthing, Vector3 pos)
    {
        GameObject thingObj = UIObjectPool.instance.GetObjectByName(attackthing, null, true, false, pos);
        StartCoroutine(thingObj.GetComponent<AttackBossThingController>().SetSingleForwardMove());
    }
   
    /// <summary>
    /// Toggles the portal. Outside the award level it enters: it saves the difficulty into
    /// oldDifficulty before switching to AwardLevel and passes AwardLevel as an int. Inside the
    /// award level it leaves, restores oldDifficulty and passes that value as an int.
    /// </summary>
    public void SetTriggerTransportDoor_Award()
    {
        //***停止所有的传送门
        //玩家停止加速，记录方才的显示状态
        GameHelper.SetActiveSafely(Player.mountAppearEffect, false);
        // Stops the player at the portal in both directions; leaving restores speed later in
        // SetDelayInitPlayerInfo.
        Player.m_physics.m_moveSpeed = 0;
        if (endlessModeDifficulty != EndlessModeDifficulty.AwardLevel)
        {
            // Entering: exit portals are hidden, jumping is blocked, any pet is destroyed and the
            // skill button is hidden.
            for (int i = 0; i < instance.exitTransportDoors.Count; i++)
            {
                GameHelper.SetActiveSafely(instance.exitTransportDoors[i], false);
            }
            instance.sheildJumpBtn = true;
            if (Player.currentPet != null)
                Destroy(Player.currentPet.gameObject);
            if (FightUIPanelMgr.instance != null)
            {
                FightUIPanelMgr.instance.SetDisappearSkillBtn();
            }
            oldDifficulty = endlessModeDifficulty;
            endlessModeDifficulty = EndlessModeDifficulty.AwardLevel;
            StartCoroutine(SetDelayInitPlayerInfo((int)EndlessModeDifficulty.AwardLevel));
        }
        else
        {
            // Leaving: skill cooldown is re-enabled and the skill button shown again.
            instance.outFromAwardLevel = true;
            Player.m_flags.canCDInSkillState = true;
            if (FightUIPanelMgr.instance != null)
            {
                FightUIPanelMgr.instance.SetShowSkillBtn();
            }
            endlessModeDifficulty = oldDifficulty;
            StartCoroutine(SetDelayInitPlayerInfo((int)endlessModeDifficulty));
        }
        
        
    }
    [HideInInspector]
    public bool isBornGoblin = false;
    /// <summary>
    /// The branch is chosen by endlessModeDifficulty, which SetTriggerTransportDoor_Award has
    /// already switched. The difficulty argument is only forwarded to FightUIPanelMgr's door
    /// coroutines, which must exist when this runs.
    /// </summary>
    private IEnumerator SetDelayInitPlayerInfo(int difficulty)
    {
        if(endlessModeDifficulty == EndlessModeDifficulty.AwardLevel)
        { 
        // Entering: the model is reattached to the player with a zeroed local pose, and any mount
        // is destroyed with speed reset.
        Player.m_flags.m_isUltraMode = true;
        SetShowEnterTransportEffect();
        Player.m_playerModelTran.SetParent(Player.transform);
        Player.m_playerModelTran.transform.localPosition = Vector3.zero;
        Player.m_playerModelTran.transform.localEulerAngles = Vector3.zero;
        if (Player.m_mount != null)
        {
            Player.m_flags.m_isEquipMount = false;
            Destroy(Player.m_mount.gameObject);
            Player.m_physics.ResetSpeedLoseMount();
        }

        Player.m_stateMachine.SetNewStateForcely(ActionType.Run);

        isInAwardLevel = true;

        Player.m_flags.m_isMountHit = false;

        Player.m_flags.isHitTransport = true;

        // Main camera culling drops to a single layer during the transition, and the camera is
        // moved onto the player by SetCameraFirstStepInTransportShowState.
        instance.SetCameraCullingWhenEnterAwardLevel();
        //跳关卡的时候连跳人物消失
        if(FightUIPanelMgr.instance != null)
        {
            FightUIPanelMgr.instance.SetDisAppearMountInfo();
        }
        //第一步进入传送门，相机不跟随玩家
        SetCameraFirstStepInTransportShowState();
        // Waits for the UI's door animation to finish before any of the steps below.
        yield return StartCoroutine(FightUIPanelMgr.instance.SetEnterTransportDoor(difficulty));
        }
        else
        {
            yield return StartCoroutine(FightUIPanelMgr.instance.SetLeaveTransportDoor(difficulty));
        }

        // After leaving in endless mode, the player is placed at the current road's BirthPos
        // child, which is looked up once and cached on the road, and the camera resumes following.
        if (UImgr.instance.currentLevelType == LevelType.Endless && endlessModeDifficulty!=EndlessModeDifficulty.AwardLevel)
        {
            if (GroundManager.instance.currentRoad.birthTran == null)
            {
                GroundManager.instance.currentRoad.birthTran = GroundManager.instance.currentRoad.transform.FindChild("BirthPos");
            }
            Transform birthPoint = GroundManager.instance.currentRoad.birthTran;
            Player.transform.position = birthPoint.position;
            Player.transform.forward = Vector3.forward;
            CameraFollow.instace.Refollow(); 
        }
        

        if (endlessModeDifficulty == EndlessModeDifficulty.AwardLevel)
        {
            // The goblin spawns only if another script has set isBornGoblin.
            if(isBornGoblin)
                SetBornGoblin();
            instance.sheildJumpBtn = false;
            // Detaches the main camera, which SetCameraFirstStepInTransportShowState had parented
            // to the player.
            Camera.main.transform.SetParent(null);
            
            Player.m_flags.SetHitDragAcce(9999, 5);
            SetAwardLevelScene();
            if (FightUIPanelMgr.instance != null)
            {
                StartCoroutine(FightUIPanelMgr.instance.SetShowEnterAwardLevelWarning());
            }
        }
        else
        {
            // After leaving: a pet is recreated if one is configured, speed goes back to its
            // original value, and the award scene is reversed.
            if (Player.m_testPetID > -1)
            {
                Player.SetBornPet();
            }

            isInAwardLevel = false;
            Player.m_flags.dragonAcceLastTime = 0;
            Player.m_physics.m_moveSpeed = Player.m_physics.m_originalMoveSpeed;
            ResetAwardLevelScene();
            Player.m_flags.m_isMountHit = true;
        }
    }

    [HideInInspector]
    public GameObject curGoblin;
    public void SetBornGoblin()
    {
        // Placed 30 units along +z from the current road's start point.
        curGoblin = UIObjectPool.instance.GetObjectByName(goblin, null, true, false, groundManager.currentRoad.StartPoint.position + new Vector3(0, 0, 30));
    }

    /// <summary>
    /// True until SetBeginGame; while it is true, Update neither counts play time nor runs the boss
    /// countdown.
    /// </summary>
    public bool stateBeforeBeginGame = true;
    /// <summary>
    /// Releases the run and forces MountRun or Run depending on whether a mount is equipped.
    /// </summary>
    public void SetBeginGame()
    {
        stateBeforeBeginGame = false;
        if (Player.m_flags.m_isEquipMount)
        {
            Player.m_stateMachine.SetNewStateForcely(ActionType.MountRun);
        }
        else
        {
            Player.m_stateMachine.SetNewStateForcely(ActionType.Run);
        }
    }

    GameObject tempEnterTransportEffet;
    public void SetDelayDestroyObj(GameObject go,float delaytime)
    {
        Destroy(go, delaytime);
    }

    /// <summary>
    /// After the transition mask, this switches to every layer except bit 17. Example: -1 with bit
    /// 17 cleared, then ResetAwardLevelScene ORs bit 17 back in, giving -1 again.
    /// </summary>
    public void SetAwardLevelScene()
    {
        GameHelper.SetActiveSafely(skyCamera, false);
        Camera.main.cullingMask = -1;
        Camera.main.cullingMask &= ~(1 << 17);
        GameHelper.SetActiveSafely(AwardLevelObj, true);
    }

    /// <summary>
    /// Only sets bit 17, so it restores full culling only when the mask was all other layers, as
    /// SetAwardLevelScene leaves it.
    /// </summary>
    public void ResetAwardLevelScene()
    {
        GameHelper.SetActiveSafely(skyCamera, true);
        Camera.main.cullingMask |= 1 << 17;     
        GameHelper.SetActiveSafely(AwardLevelObj, false);
    }

    /// <summary>
    /// Shows only layer 8 against the skybox while the portal animation plays.
    /// </summary>
    public void SetCameraCullingWhenEnterAwardLevel()
    {
        GameHelper.SetActiveSafely(skyCamera, false);
        Camera.main.cullingMask = 1 << 8;
        Camera.main.clearFlags = CameraClearFlags.Skybox;
    }

    public void SetResetCameraCullingWhenEnterBossLevel()
    {
        GameHelper.SetActiveSafely(skyCamera, true);
        Camera.main.cullingMask = -1;
    }

    /// <summary>
    /// Parents the main camera to the player and turns off its follow script, then tweens it over 1
    /// second to transportShowFirstPoint's local position using DOTween.
    /// </summary>
    public void SetCameraFirstStepInTransportShowState()
    {
        Camera.main.transform.SetParent(Player.transform);
        m_mainCameraFollow.enabled = false;
        Camera.main.transform.DOLocalMove(Player.transportShowFirstPoint.localPosition, 1);
    }

    ///*****进入传送门*****
    public void SetShowEnterTransportEffect()
    {
       // Spawned 5 units along -x from the player; the reference is kept so
       // SetDisappearEnterTransportEffect can hide it.
       tempEnterTransportEffet = UIObjectPool.instance.GetObjectByName(enterTransportEffect, null, true, false, 
                                                                       Player.transform.position + new Vector3(-5, 0, 0));
    }

    public void SetDisappearEnterTransportEffect()
    {
        if (tempEnterTransportEffet != null)
            GameHelper.SetActiveSafely(tempEnterTransportEffet, false);
    }

    public void SetPlayRoleSkillMusic()
    {
        StartCoroutine(SetPlaySkillMusic());
    }

    /// <summary>
    /// Plays by m_testRoleID. Roles 0 and 1 play their clip 20 times, 0.15 seconds apart, which
    /// comes to about 3 seconds. Role 3 plays one clip, and role 2 or any other id plays nothing.
    /// </summary>
    public IEnumerator SetPlaySkillMusic() 
    {
        MusicClipFight tempclip = MusicClipFight.SoundAlySkillSlogan;
        if (instance.Player.m_testRoleID == 2)
        {
        }
        else if (instance.Player.m_testRoleID == 0)
        {
            tempclip = MusicClipFight.SoundAlySkill;
            for (int i = 0; i < 20; i++)
            {
                MusicMgr.instance.SetPlayMusic(MusicMgr.instance.audioClipsFight[(int)tempclip], MusicType.Sound, false);
                yield return new WaitForSeconds(0.15f);
            }
        }
        else if (instance.Player.m_testRoleID == 1)
        {
            tempclip = MusicClipFight.SoundNawaSkill;
            for (int i = 0; i < 20; i++)
            {
                MusicMgr.instance.SetPlayMusic(MusicMgr.instance.audioClipsFight[(int)tempclip], MusicType.Sound, false);
                yield return new WaitForSeconds(0.15f);
            }
        }
        else if (instance.Player.m_testRoleID == 3)
        {
            tempclip = MusicClipFight.SoundEnterAwardLevel;
            MusicMgr.instance.SetPlayMusic(MusicMgr.instance.audioClipsFight[(int)tempclip], MusicType.Sound, false);
        }


    }
    //此方法会额外的加载音乐资源
    public void SetPlayBGM()
    {
        // Only during a fight. Random.Range with ints excludes 3, so Id is 0, 1 or 2, and each
        // value picks one of three fight tracks.
        if (UImgr.isInFighting)
        {
            MusicClipFight tempclip = MusicClipFight.BGMFightOne;
            int Id = UnityEngine.Random.Range(0, 3);
            if (Id == 0)
                tempclip = MusicClipFight.BGMFightOne;
            else if (Id == 1)
                tempclip = MusicClipFight.BGMFightSecond;
            else
                tempclip = MusicClipFight.BGMFightThird;
            MusicMgr.instance.SetPlayMusic(MusicMgr.instance.audioClipsFight[(int)tempclip], MusicType.BGM, false);
        }
    }

    #region Guide

    /// <summary>
    /// Stored inverted: a saved 0, which is also the default when the key is absent, reads as true.
    /// Setting true saves 0 and setting false saves 1. The other isFirstMeet properties work the
    /// same way, each with its own key.
    /// </summary>
    public bool isFirstMeetStoneBoss
    {
        get
        {
            int isFirstMeetBoss = LPlayerUtils.GetInt("isFirstMeetStoneBos", 0);
            return isFirstMeetBoss == 0 ? true : false;
        }
        set
        {
            int result = value ? 0 : 1;
            LPlayerUtils.Save("isFirstMeetStoneBos", result);
        }
    }

    public bool isFirstMeetGayBoss
    {
        get
        {
            int isFirstMeetBoss = LPlayerUtils.GetInt("isFirstMeetGayBoss", 0);
            return isFirstMeetBoss == 0 ? true : false;
        }
        set
        {
            int result = value ? 0 : 1;
            LPlayerUtils.Save("isFirstMeetGayBoss", result);
        }
    }
    public bool isFirstMeetWolfBoss
    {
        get
        {
            int isFirstMeetBoss = LPlayerUtils.GetInt("isFirstMeetWolfBoss", 0);
            return isFirstMeetBoss == 0 ? true : false;
        }
        set
        {
            int result = value ? 0 : 1;
            LPlayerUtils.Save("isFirstMeetWolfBoss", result);
        }
    }
    public bool isFirstMeetCowBoss
    {
        get
        {
            int isFirstMeetBoss = LPlayerUtils.GetInt("isFirstMeetCowBoss", 0);
            return isFirstMeetBoss == 0 ? true : false;
        }
        set
        {
            int result = value ? 0 : 1;
            LPlayerUtils.Save("isFirstMeetCowBoss", result);
        }
    }
    public bool isFirstMeetIceObtacle
    {
        get
        {
            int isFirstMeetBoss = LPlayerUtils.GetInt("isFirstMeetIceObtacle", 0);
            return isFirstMeetBoss == 0 ? true : false;
        }
        set
        {
            int result = value ? 0 : 1;
            LPlayerUtils.Save("isFirstMeetIceObtacle", result);
        }
    }
    public bool isFirstMeetAttackBossProp
    {
        get
        {
            int isFirstMeetBoss = LPlayerUtils.GetInt("isFirstMeetAttackBossProp", 0);
            return isFirstMeetBoss == 0 ? true : false;
        }
        set
        {
            int result = value ? 0 : 1;
            LPlayerUtils.Save("isFirstMeetAttackBossProp", result);
        }
    }

    /// <summary>
    /// First of two guide steps: it records where the trial role will appear and raises
    /// beginGuideTrialRole.
    /// </summary>
    public void SetGuideTrialRoleInfo(Vector3 pos)
    {
        beginGuideTrialRole = true;
        trialRolePos = pos;
    }
    /// <summary>
    /// Second guide step: it moves the player to the stored position and switches to trialRoleId.
    /// It applies fixed test mount, pet and wing ids, refills mount energy to that mount's maximum
    /// and forces MotoReady.
    /// </summary>
    public void SetTrialRoleInGuide()
    {
        guideChangeRole = true;

        Player.transform.position = trialRolePos;
        instance.Player.TrialRoleHit(trialRoleId);
        Player.m_testMountID = 4;
        Player.m_flags.m_mountID = Player.m_testMountID;
        Player.originMountId = Player.m_testMountID;
        Player.m_testPetID = 4;
        Player.m_testWingId = 3;
        // True when a mount object currently exists, false when it does not.
        Player.m_flags.m_isMountDestroy = Player.m_mount == null ? false : true;

        Player.SetShowNewPet();
        Player.SetShowNewWing();
        Player.m_physics.m_moveSpeed = 0;
        FightUIPanelMgr.instance.SetIntiMountInfo( Player.m_testMountID);
        Player.m_maxMountEnergyPoint = MountDataMgr.instance.GetCurMountEnergy(Player.m_testMountID);
        Player.m_currentMountEnergyPoint = Player.m_maxMountEnergyPoint;
        instance.Player.m_stateMachine.SetNewStateForcely(ActionType.MotoReady);
    }
    public void SetShowBossWarning()
    {
        StartCoroutine(SetDelayShowBossWarning());

    }
    /// <summary>
    /// Waits 3 seconds of scaled time, so a Pause delays the warning.
    /// </summary>
    public IEnumerator SetDelayShowBossWarning()
    {
        yield return new WaitForSeconds(3);
        if (FightUIPanelMgr.instance != null)
        {
            FightUIPanelMgr.instance.SetBossAppearFunc();
        }
    }
    /// <summary>
    /// Goes from MountRun after 1 second to hiding the fight UI back image 0.3 seconds later; it
    /// requires FightUIPanelMgr.instance to exist.
    /// </summary>
    public IEnumerator SetDelayTrailRoleRun()
    {

        yield return new WaitForSeconds(1);
        instance.Player.m_stateMachine.SetNewStateForcely(ActionType.MountRun);

        yield return new WaitForSeconds(0.3f);

        FightUIPanelMgr.instance.SetActiveFightUIBackImg(false);
    }
    #endregion
}
/// <summary>
/// Tag names compared with CompareTag; each must match a tag defined in the project.
/// </summary>
public class TagKey
{
    public static readonly string Player = "Player";
    public static readonly string DeadZone = "DeadZone";
    public static readonly string RoadEnter = "RoadEnter";
    public static readonly string Slope = "Slope";
    //胜利区域
    public static readonly string WinZone = "WinZone";
}

//当玩家碰到胜利障碍时，胜利动画所要的坐标
public class AnchorName
{
    public static readonly string Playerself = "self";
    public static readonly string Player = "player";
    public static readonly string topPlayer = "topPlayer";
    public static readonly string Mount = "mount";
    public static readonly string MountSelf = "mountSelf";
    /// <summary>
    /// Lists four of the anchors in this order; topPlayer is not included.
    /// </summary>
    public static string[] AnchorArray = new string[] { Playerself, Player, Mount, MountSelf };
}

/// <summary>
/// Animator parameter names, plus two role index values.
/// </summary>
public class PlayerAnimatorString
{
    public static readonly string StateI = "StateI";
    public static readonly string LookI = "LookI";
    public static readonly string IsFall = "IsFall";
    public static readonly string IsOnMount = "IsOnMount";
    public static readonly string AttackI = "AttackI";
    public static readonly string RoleI = "RoleI";
    public static readonly string MountI = "MountI";
    public static readonly string RollI = "RollI";
    public static readonly int NaWaIndex = 0;
    public static readonly int KaPoIndex = 1;
}

/// <summary>
/// UI text and panel labels shown to the player.
/// </summary>
public class ConstString
{

    public static readonly string whetherBackToMainCity = "是否返回主城？";
    public static readonly string whetherSpend = "是否花费";
    public static readonly string buy = "购买";
    public static readonly string yuan = "元";
    public static readonly string whetherBuyPackage1 = "黄金炫装：希望之光（翅膀），火精灵（宠物），战魂车（坐骑）？";
    public static readonly string whetherBuyPackage2 = "白金炫装：王者之翼（翅膀），草精灵（宠物），灵虎（坐骑）？";
    public static readonly string whetherBuyPackage3= "钻石炫装：火焰之怒（翅膀），光精灵（宠物），迅猛龙（坐骑）？";
    public static readonly string whetherBuyPackage4= "王者炫装：英雄之影（翅膀），暗精灵（宠物），超玉虎（坐骑）？";
    public static readonly string openTreasure = "宝箱开启！";

    /// <summary>
    /// Position keys for messages.
    /// </summary>
    public static readonly string messageUpPos = "up";
    public static readonly string messageMiddlePos = "middle";
    public static readonly string messageDownPos = "down";

    public static readonly string cannotOpenThisLevel = "本关卡尚未开启，请先通关前面的关卡";

    public static readonly string homePage = "首页";
    public static readonly string selectRolePanel = "选人界面";
    public static readonly string selectRolePanel_OneYuanGift = "选人界面新手礼包";
    public static readonly string selectRolePanel_PackageGift = "选人界面炫装礼包";
    public static readonly string selectRolePanel_VipGift = "选人界面vip礼包";
    public static readonly string equipmentPanel = "装备界面";
    public static readonly string selectLevelPanel = "选关界面";
    public static readonly string selectLevelPanel_OneYuanGift = "选关界面新手礼包";
    public static readonly string selectLevelPanel_VipGift = "选关界面vip礼包";
    public static readonly string selectLevelPanel_PennyGift = "选关界面金币礼包";
    public static readonly string preGamePanel= "战前界面";
    public static readonly string preGamePanel_VipGift = "战前界面vip礼包";
    public static readonly string preGamePanel_MountBtn = "战前界面坐骑选择";
    public static readonly string preGamePanel_petBtn = "战前界面宠物选择";
    public static readonly string preGamePanel_WingBtn = "战前界面翅膀选择";
    public static readonly string preGamePanel_WeaponBtn = "战前界面武器选择";
    public static readonly string fightUIPanel = "战斗界面";
    public static readonly string fightUIPanel_ChangeRole = "战斗界面换人";
    public static readonly string fightUIPanel_changeEquipment = "战斗界面换装";
    public static readonly string revivePanel = "复活界面";
    public static readonly string revivePanel_Strong = "复活界面变强";
    public static readonly string vipPanel = "vip界面";
    public static readonly string goldPanel = "黄金xu";
    public static readonly string baiJinPanel = "黄金炫装界面";
    public static readonly string diamondPanel = "白金炫装界面";
    public static readonly string wangzhePanel= "钻石炫装界面";
    public static readonly string oneYuanPanel = "王者炫装界面";
    public static readonly string weaponPanel = "武器界面";
    public static readonly string shopPanel = "商店界面";
    public static readonly string equipmentPanel_Package = "装备界面套餐";
    public static readonly string equipmentPanel_Mount = "装备界面坐骑";
    public static readonly string equipmentPanel_Wing = "装备界面翅膀";
    public static readonly string equipmentPanel_Pet = "装备界面宠物";
    public static readonly string equipmentPanel_Weapon = "装备界面武器";


   
   
}

public class ConstInt {
   public static readonly int layerMonster = 4608;
}
