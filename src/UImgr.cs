/*
 * A single MonoBehaviour, kept across scene loads and reached through the static instance, holds
 * UI-wide state and helpers. It keeps persistent flags through LPlayerUtils and PlayerPrefs, and
 * two lists used as stacks: curOpenedPanels for panels and backActions for Escape handlers.
 * SetExecuteEscAction pops the top of both lists together, so the two lists are expected to stay
 * in step. It also instantiates and parents panels, shows prices and runs purchases behind a
 * covering image, sums power, splits numbers into digits, shakes the camera, checks seven-day
 * award eligibility and pauses fights when the Android app loses focus. Awake sets instance and
 * reads server parameters, OnEnable computes award state, and Start seeds level progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Text;

/// <summary>
/// UI管理
/// </summary>
public class UImgr : MonoBehaviour
{
    public bool saveUpgradePanelData = true;

    /// <summary>
    /// 是否显示版号
    /// </summary>
    public bool isShowBanHao = true;

    /// <summary>
    /// 是否显示当前路段
    /// </summary>
    public bool showCurRoadIndex = true;

    /// <summary>
    /// 常规关卡数量
    /// </summary>
    public const int normalLevelCount = 25;

    /// <summary>
    /// 引导关卡数量
    /// </summary>
    public const int guideLevelNum = 8;

    /// <summary>
    /// Every get and set goes through LPlayerUtils under the key "guideIndex", stored as the enum's
    /// int value; this class keeps no cached copy.
    /// </summary>
    public GuideIndex guideIndex
    {
        get
        {
            return (GuideIndex)LPlayerUtils.GetInt("guideIndex");
        }
        set
        {
            LPlayerUtils.Save("guideIndex", (int)value);
        }
    }
    /// <summary>
    /// Stored as 1 for true and 0 for false; on read, any nonzero value counts as true.
    /// </summary>
    public bool unlockAllLevel
    {
        get
        {
            int val = LPlayerUtils.GetInt("unlockAllLevel");
            return val == 0 ? false : true;
        }
        set
        {
            int val = value ? 1 : 0;
            LPlayerUtils.Save("unlockAllLevel", val);
        }
    }
    /// <summary>
    /// The stored value is inverted: writing true stores 0 and writing false stores 1, and a read
    /// of 0 returns true.
    /// </summary>
    public bool isNeedUIGuide
    {
        get
        {
            int val = LPlayerUtils.GetInt("isNeedUIGuide");
            return val == 0 ? true : false;
        }
        set
        {
            int val = value ? 0 : 1;
            LPlayerUtils.Save("isNeedUIGuide", val);
        }
    }

    /// <summary>
    /// 主城的画布
    /// </summary>
    public Transform canvas;

    /// <summary>
    /// 2D摄像机
    /// </summary>
    public Camera uiCamera;

    /// <summary>
    /// 面板管理
    /// </summary>
    [System.Serializable]
    public class UIPanels
    {
        /// <summary>
        /// 资产面板
        /// </summary>
        public GameObject assetsPanel;
        /// <summary>
        /// 角色信息面板
        /// </summary>
        public GameObject roleInfoPanel;
        /// <summary>
        /// 登陆界面
        /// </summary>
        public GameObject loginPanel;
        /// <summary>
        /// 选择角色的面板
        /// </summary>
        public GameObject selectRolePanel;
        /// <summary>
        /// 选择关卡的面板
        /// </summary>
        public GameObject selectLevelPanel;
        /// <summary>
        /// 游戏前的界面
        /// </summary>
        public GameObject preGamePanle;
        /// <summary>
        /// 加载面板
        /// </summary>
        public GameObject loadingPanel;
        /// <summary>
        /// 战斗界面UI
        /// </summary>
        public GameObject fightUIPanel;
        /// <summary>
        /// 洗髓面板
        /// </summary>
        public GameObject otherUpgradePanel;
        /// <summary>
        /// 二次确认面板
        /// </summary>
        public GameObject secondConfirmPanel;
        /// <summary>
        /// 战斗过程中询问是否继续的面板
        /// </summary>
        public GameObject whetherContinuePanel;
        /// <summary>
        /// 提示框面板
        /// </summary>
        public GameObject tipPanel;
        /// <summary>
        /// 七日领奖面板
        /// </summary>
        public GameObject sevenDayAwardPanel;
        /// <summary>
        /// 商城面板
        /// </summary>
        public GameObject shopPanel;
        /// <summary>
        /// 复活面板
        /// </summary>
        public GameObject revivePanel;
        /// <summary>
        /// 胜利面板
        /// </summary>
        public GameObject successPanel;
        /// <summary>
        /// 宝箱开启面板
        /// </summary>
        public GameObject treasureOpenPanel;
        /// <summary>
        /// 境界提升面板
        /// </summary>
        public GameObject rankUpgradePanel;
        /// <summary>
        /// 获得物品面板
        /// </summary>
        public GameObject gainThingPanel;
        /// <summary>
        /// 战斗力提升面板
        /// </summary>
        public GameObject powerUpPanel;
        /// <summary>
        /// 选择关卡的面板
        /// </summary>
        public GameObject trainSelectLevelPanel;
        /// <summary>
        /// 背包面板
        /// </summary>
        public GameObject packagePanel;
        /// <summary>
        /// 境界详情面板
        /// </summary>
        public GameObject rankInfoPanel;
        /// <summary>
        /// 礼包面板
        /// </summary>
        public GameObject giftPanel;
        public GameObject aboutPanel;
        /// <summary>
        /// 帮助面板
        /// </summary>
        public GameObject helpPanel;
        public GameObject cdkPanel;
        public GameObject weaponPanel;
        public GameObject trailRolePanel;
        public GameObject oneYuanPanel;
        /// <summary>
        /// 一个用于过渡的图片
        /// </summary>
        public GameObject backImgForSDK;
        /// <summary>
        /// 1分钱购买面板
        /// </summary>
        public GameObject pennyPanel;
        public GameObject secondTipPanel;
        public GameObject specialSecondConfirmPanel;
        public GameObject banHaoPanel;
    }

    /// <summary>
    /// Prefab set for panel creation; SetOpenBackImgForSDK instantiates uipanels.backImgForSDK and
    /// keeps the live copy in the separate backImgForSDK field of UImgr.
    /// </summary>
    public UIPanels uipanels;
    /// <summary>
    /// 当前打开的界面
    /// </summary>
    public List<GameObject> curOpenedPanels;

    /// <summary>
    /// 是否从战斗中返回的标识
    /// </summary>
    public static bool isBackFromFight = false;

    /// <summary>
    /// 肢体UI的父级
    /// </summary>
    public Transform limbPanelParent;

    /// <summary>
    /// 武器的预设集合，包含全部角色的全部武器
    /// </summary>
    public GameObject[] weaponPrefabs;

    /// <summary>
    /// 已经通过的关卡数量
    /// </summary>
    public int passLevelNum = 0;

    /// <summary>
    /// 当前关卡的类型
    /// </summary>
    public LevelType currentLevelType;

    /// <summary>
    /// 是否是demo的标识
    /// </summary>
    public bool isDemo;

    /// <summary>
    /// 是否解锁全部关卡
    /// </summary>
    public bool isUnlockLevel;

    /// <summary>
    /// 战斗中的标识
    /// </summary>
    public static bool isInFighting = false;

    /// <summary>
    /// 获取金币多少层
    /// </summary>
    public int gotCoinThinsLevel;

    /// <summary>
    /// 洗髓面板强化以前的总战力
    /// </summary>
    public int oldTotalPower;



    #region  自动进入下一个界面的回调
    /// <summary>
    /// 自动进入下一个界面的回调
    /// </summary>
    public Callback_Void_Void autoToNextPanel;

    #endregion

    /// <summary>
    /// 组合场景出来的地形管理器
    /// </summary>
    public GameObject sceneManager;

    /// <summary>
    /// BOSS出现的关卡
    /// </summary>
    public int bossLevel;


    #region 提示文本框
    /// <summary>
    /// 提示框面板
    /// </summary>
    public GameObject TipsPanel;
    /// <summary>
    /// 提示文本
    /// </summary>
    public Text tipsText;
    #endregion

    #region 主城自动返回主城
    /// <summary>
    /// 战斗中自动返回主城
    /// </summary>
    public bool autoBackToMainCity;
    #endregion

    #region 自动复活
    /// <summary>
    /// 战斗中自动继续
    /// </summary>
    public bool autoRelive;
    #endregion

    /// <summary>
    /// 当前关卡的速度
    /// </summary>
    public int curLevelSpeed;

    /// <summary>
    /// 障碍密度设定
    /// </summary>
    public float[] ObtacleDifficulty;

    /// <summary>
    /// 当前障碍物密度
    /// </summary>
    public float obtacleDifficulty;


    #region 购买坐骑
    /// <summary>
    /// 是否购买vip
    /// </summary>
    [HideInInspector]
    public bool isBuyVip;
    /// <summary>
    /// 坐骑的倍数(购买次数) 
    /// </summary>
    [HideInInspector]
    public float mountMaxEnergyTimes = 0;
    #endregion

    #region 背包
    /// <summary>
    /// 战斗中是否打开背包的标识
    /// </summary>
    [HideInInspector]
    public bool isOpenPackagePanelInFighting = false;
    /// <summary>
    /// 战斗中购买背包的物品
    /// </summary>
    [HideInInspector]
    public bool isBuyPackageInFighting = false;
    /// <summary>
    /// 自动进入背包面板的标识
    /// </summary>
    [HideInInspector]
    public bool autoEnterPackagePanel;
    #endregion

    #region SDK过渡画布
    /// <summary>
    /// 过渡画布预设
    /// </summary>
    public GameObject backImgForSDK;
    #endregion

    /// <summary>
    /// 临时礼包面板的来源
    /// </summary>
    public GiftPath tempGiftPanelPath;

    /// <summary>
    /// 屏幕宽度
    /// </summary>
    [HideInInspector]
    public float screenWidth;

    /// <summary>
    /// 屏幕高度
    /// </summary>
    [HideInInspector]
    public float screenHeigth;

    #region 6-19日修改
    /// <summary>
    /// 是否是特殊用户
    /// </summary>
    public bool isSpecialUser = false;
    /// <summary>
    /// 临时购买物品的数量
    /// </summary>
    [HideInInspector]
    public int tempBuyItemCount;
    /// <summary>
    /// 消费来源的类型
    /// </summary>
    public ConsumeType consumeType;
    /// <summary>
    /// 是否显示消费名字的标识
    /// </summary>
    [HideInInspector]
    public bool isShowConsumeTargetName;

    #endregion

    /// <summary>
    /// Unity does not serialize this field, so no Inspector value is kept; Awake sets it to true.
    /// </summary>
    [NonSerialized]
    public bool beHasShowBanHao = false;

    /// <summary>
    /// Awake overwrites this from the "randomRoles" server parameter, so a value set in the
    /// Inspector does not last past Awake.
    /// </summary>
    public bool isRandomDispRole = false;

    /// <summary>
    /// Writes directly through PlayerPrefs under "passLevelNum", unlike the flags above, which use
    /// LPlayerUtils.
    /// </summary>
    public void SetPassLevelNum()
    {
        PlayerPrefs.SetInt("passLevelNum", passLevelNum);
    }
    /// <summary>
    /// Reads "passLevelNum" back into the field, with 0 when the key is missing.
    /// </summary>
    public void GetPassLevelNum()
    {
        passLevelNum = PlayerPrefs.GetInt("passLevelNum", 0);
    }

    /// <summary>
    /// 一个实例
    /// </summary>
    public static UImgr instance = null;
    /// <summary>
    /// Reads server switches, publishes the singleton and keeps this object alive across scene
    /// loads.
    /// </summary>
    void Awake()
    {
        // A server parameter of 0 turns push gifts off, and any other value turns them on; 0 is
        // also passed as the second argument.
        if (LBaseData.GetServerParamI("pushGift", 0) == 0)
        {
            isPushGiftP = false;
           
        }
        else
        {
            isPushGiftP = true;
        }

        if (LBaseData.GetServerParamI("randomRoles", 0) == 0)
        {
            isRandomDispRole = false;
            Debug.Log("Randomrole是 ---->0");
        }
        else
        {
            isRandomDispRole = true;
            Debug.Log("Randomroleb不是 ---->0");
        }
       
        GetPassLevelNum();
        // The reference is assigned without a guard, so if a second UImgr wakes, it replaces the
        // first in instance.
        instance = this;

        // Because the object survives scene changes, curOpenedPanels and backActions carry over
        // between the loads done through LoadingPanelMgr.
        DontDestroyOnLoad(gameObject);


        #region

        // On Android only, the target frame rate is set to 45; other platforms keep their default.
        if (Application.platform == RuntimePlatform.Android)
            Application.targetFrameRate = 45;
        #endregion

        #region 行为统计
        // Registration is deferred: the lambda runs only when LJoymeng raises OnInit, not during
        // Awake.
        LJoymeng.OnInit += () =>
        {
            LJoymeng.Instance.RegisterSDKInf(new DefaultSDKInfImpl());
        };

        #endregion

        // The screen size is captured once here, so later resolution or orientation changes are
        // not reflected in these fields.
        screenWidth = Screen.width;
        screenHeigth = Screen.height;

        beHasShowBanHao = true;
    }

    /// <summary>
    /// OnEnable runs after Awake and before Start, and again each time the object is re-enabled, so
    /// award eligibility is recomputed on every enable.
    /// </summary>
    void OnEnable()
    {
        setInitSevenDayInfo();
    }

    void Start()
    {
        // With multi-touch off, only one touch is reported at a time, which keeps two buttons from
        // being pressed together.
        Input.multiTouchEnabled = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        LoadingPanelMgr.isTrueLoading = false;
        // Opens the loading panel with "UI"; isTrueLoading is cleared first, before the call.
        LoadingPanelMgr.SetOpenSelf("UI");

        // The Inspector flag can only turn the persistent unlock on; clearing it does not set
        // unlockAllLevel back to false.
        if (isUnlockLevel)
        {
            unlockAllLevel = true;
        }


        // This replaces the field initializer of 1 with -1, the same value SetSpecialBuyThing uses
        // for "no pending item".
        tempBuyItemId = -1;
        // Level progress and the rank snapshot are set up here, which needs LItemManager.Instance
        // and RankDataMgr.instance to exist at this point.
        SetInitDatas();
    }

    /// <summary>
    /// 当前关卡的id
    /// </summary>
    public int curLevelId = 1;
    /// <summary>
    /// 获取当前关卡的id
    /// </summary>
    /// <returns></returns>
    public int GetCurLevelId()
    {
        // Returns the value that SetInitDatas derives from the Level item count; it is not read
        // from storage again.
        return curLevelId;
    }


    private void SetInitDatas()
    {

        // The Level item's count encodes progress as unlocked levels plus one, and curLevelId is count
        // minus 1. Unlocking all levels sets the count to exactly 26 (normalLevelCount + 1),
        // giving curLevelId 25, and turns the guide off.
        if (unlockAllLevel)
        {
            // Example: with a count of 10, the call adds 16 to reach 26; with a count of 30, it
            // passes -4.
            int val = LItemManager.Instance.GetItem((int)ItemID.Level).Count;
            if (val != normalLevelCount + 1)
            {
                LItemManager.Instance.AddItem((int)ItemID.Level, normalLevelCount + 1 - val);
            }
            // Turning off the guide also sets guideIndex to None, which CheckEscBtn requires
            // before it handles Escape at all.
            instance._isNeedGuide = false;
            instance.guideIndex = GuideIndex.None;
        }
        else if (guideIndex == GuideIndex.FirstStep && LItemManager.Instance.GetItem((int)ItemID.Level).Count == 0)
        {
            // A new player has level 1 unlocked.
            LItemManager.Instance.AddItem((int)ItemID.Level, 2);
        }
        //当前关卡的赋值
        curLevelId = LItemManager.Instance.GetItem((int)ItemID.Level).Count - 1;
        Debug.Log(LItemManager.Instance.GetItem((int)ItemID.Level).Count - 1);
        // Copies the current rank into the old rank, so any later difference between them reflects
        // only changes made after startup.
        RankDataMgr.instance.oldRankLevel = RankDataMgr.instance.curRankLevel;
        RankDataMgr.instance.oldRankStage = RankDataMgr.instance.curRankStage;
    }

    /// <summary>
    /// 是否可以执行Esc功能
    /// </summary>
    public bool canExecuteEsc = true;

    /// <summary>
    /// 按钮点击间隔计时
    /// </summary>
    private float clickBtnTimer;

    /// <summary>
    /// 是否可以点击按钮
    /// </summary>
    [HideInInspector]
    public bool canClickBtn = true;

    /// <summary>
    /// Polls Escape every frame and runs the click debounce timer.
    /// </summary>
    void Update()
    {
        //处理回退功能
        if (Input.GetKeyDown(KeyCode.Escape) && canExecuteEsc)
        {
            CheckEscBtn();
        }

        // SetBtnPublicFunc clears canClickBtn; unscaled time is used so clicks unlock again even
        // while Time.timeScale is 0.
        if (canClickBtn == false)
        {
            clickBtnTimer += Time.unscaledDeltaTime;
            // After 0.2 unscaled seconds, about 12 frames at 60 fps, clicks are allowed again and
            // the timer restarts from 0 with no carry-over.
            if (clickBtnTimer >= 0.2f)
            {
                canClickBtn = true;
                clickBtnTimer = 0;
            }
        }
    }
    /// <summary>
    /// Esc功能处理
    /// </summary>
    private void CheckEscBtn()
    {
        // While any guide step is active, Escape does nothing.
        if (guideIndex == GuideIndex.None)
        {
            // Outside a fight, Escape simply pops the panel and action stacks.
            if (!isInFighting)
            {
                SetExecuteEscAction();
            }
            else
            {
                // During a fight, Escape does nothing unless the fight UI exists and
                // stateBeforeBeginGame is false.
                if (FightUIPanelMgr.instance != null)
                {
                    if (GameManager.instance.stateBeforeBeginGame == false)
                    {
                        if (GameManager.instance.Player.m_flags.isWin == false)
                        {
                            // Player alive, no win yet: the branch taken depends on whether the
                            // game is paused and which dialog is on top.
                            if (GameManager.instance.Player.m_flags.m_hp > 0)
                            {
                                // Paused with TipPanel visible: if SecondTipPanel is also visible,
                                // the stack is popped; otherwise TipPanel's "No" action runs.
                                if (Time.timeScale == 0 && TipPanel.instance != null && TipPanel.instance.gameObject.activeSelf == true)
                                {
                                    if (SecondTipPanel.instance != null && SecondTipPanel.instance.gameObject.activeSelf == true)
                                    {
                                        SetExecuteEscAction();
                                    }
                                    else
                                    {
                                        TipPanel.instance.SetBtnNo();
                                    }
                                }
                                else
                                {
                                    // Only a timeScale of exactly 1 opens the continue prompt; any
                                    // other nonzero scale falls into the else branch.
                                    if (Time.timeScale == 1)
                                    {
                                        FightUIPanelMgr.instance.SetToWhetherContinuePanel();
                                    }

                                    else
                                    {
                                        // Paused with no tip shown: Escape closes the package
                                        // panel only when it is active and at most two panels are
                                        // recorded.
                                        if (PackagePanel.instance != null && PackagePanel.instance.gameObject.activeSelf == true && curOpenedPanels.Count <= 2)
                                        {
                                            PackagePanel.instance.SetBackFunc();
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // Player dead: with more than two panels open, the top one is
                                // popped; otherwise the revive offer is cancelled.
                                if (curOpenedPanels.Count > 2)
                                {
                                    SetExecuteEscAction();

                                }
                                else
                                {
                                    if (RevivePanel.instance != null)
                                    {
                                        RevivePanel.instance.SetCancelRevive();
                                    }
                                }

                            }
                        }
                        else
                        {
                            // Once the player has won, Escape calls the SDK's ExitGame.
                            LSDKManager.Instance.sdkInstance.ExitGame();
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// 加载面板实例化
    /// </summary>
    /// <param name="uipanel">传入的预设</param>
    /// <returns></returns>
    public static GameObject SetOpenSelf(GameObject uipanel)
    {
        // The prefab must carry UIPanelBase and RectTransform components. This method does not add
        // anything to curOpenedPanels or backActions.
        GameObject go = GameObject.Instantiate<GameObject>(uipanel);
        if (go.GetComponent<UIPanelBase>().isLimbPanel)
        {
            // Limb panels go under limbPanelParent, and that parent is moved to the last child of
            // UImgr so it draws above the other panels.
            go.transform.SetParent(instance.limbPanelParent);
            instance.limbPanelParent.SetSiblingIndex(instance.transform.childCount - 1);
        }
        else
        {
            go.transform.SetParent(instance.transform);
        }
        // Anchors 0..1 with a zero sizeDelta stretch the panel to fill its new parent exactly,
        // whatever size the prefab had.
        RectTransform tempgores = go.GetComponent<RectTransform>();
        tempgores.anchorMax = Vector2.one;
        tempgores.anchorMin = Vector2.zero;
        tempgores.sizeDelta = Vector2.zero;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // Activation comes before ShowGuide, so the guide sees the panel already active.
        GameHelper.SetActiveSafely(go, true);
        GuideMgr.Instance.ShowGuide(go);
        return go;
    }


    /// <summary>
    /// 打开UI面板
    /// </summary>
    public static void SetShowPanel(GameObject go)
    {
        // Re-shows an existing panel; for a limb panel, its parent is raised to the top again, as
        // SetOpenSelf does.
        GameHelper.SetActiveSafely(go, true);
        GuideMgr.Instance.ShowGuide(go);

        if (go.GetComponent<UIPanelBase>().isLimbPanel)
        {
            instance.limbPanelParent.SetSiblingIndex(instance.transform.childCount - 1);
        }
    }


    /// <summary>
    /// 打开其它面板
    /// </summary>
    public static void SetOpenOtherThings(UIPanelBase thispanel)
    {
        // The role info panel is reparented under this panel, so it is hidden or destroyed
        // together with it.
        if (thispanel.isNeedRoleInfoPanel == true)
        {
            RoleInfoPanelMgr.SetOpenSelf();
            RoleInfoPanelMgr.instance.transform.SetParent(thispanel.transform);
        }
    }


    /// <summary>
    /// Escape handlers, with the top of the stack at the end of the list; SetExecuteEscAction runs
    /// and removes the last one.
    /// </summary>
    public List<Action> backActions = new List<Action>();//ESC功能列表

    /// <summary>
    /// 添加Esc功能action
    /// </summary>
    /// <param name="curaction"></param>
    public void SetAddEscAction(Action curaction)
    {

        // Delegate == compares target and method, so adding an action already present moves it to
        // the end. Example: [A,B,C] plus A gives [A,B,C,A], then RemoveAt(0) gives [B,C,A].
        if (backActions.Count == 0)
        {
            backActions.Add(curaction);
            return;
        }
        for (int i = 0; i < backActions.Count; i++)
        {
            if (backActions[i] == curaction)
            {
                // The copy is appended before the old index is removed; this leaves index i
                // pointing at the original entry.
                backActions.Add(curaction);
                backActions.RemoveAt(i);
                break;
            }
            else
            {
                // The action is appended only when the scan reaches the last index without a
                // match.
                if (i == backActions.Count - 1)
                {
                    backActions.Add(curaction);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// 移除Esc功能中的最后一次action
    /// </summary>
    public void SetRemoveEscAction()
    {
        // On an empty list this is RemoveAt(-1), which throws ArgumentOutOfRangeException.
        backActions.RemoveAt(backActions.Count - 1);
    }

    /// <summary>
    /// 执行Esc功能
    /// </summary>
    public void SetExecuteEscAction()
    {
        // The back sound plays on every call, before the method decides between exiting and
        // popping.
        MusicMgr.instance.SetPlayMusic(MusicMgr.instance.audioClipsUI[(int)MusicClipUI.SoundBack], MusicType.Sound);

        // With no handlers, or with only the root panel left, Escape exits through the SDK instead
        // of popping.
        if (backActions.Count == 0 || curOpenedPanels.Count == 1)//当当前打开界面数量小于2时退出游戏
        {
            LSDKManager.Instance.sdkInstance.ExitGame();

        }
        else
        {
            // The handler is read before the pop. Both stacks are popped before it runs, so it
            // sees its own panel already removed. The else branch needs at least two entries in
            // curOpenedPanels so that a new top exists to reactivate.
            Action tempaction = backActions[backActions.Count - 1];

            SetRemoveEscAction();
            SetRemoveLastPanel();
            tempaction();
            GameHelper.SetActiveSafely(curOpenedPanels[curOpenedPanels.Count - 1], true);//打开当前打开列表中的新的栈顶panel
            GuideMgr.Instance.ShowGuide(curOpenedPanels[curOpenedPanels.Count - 1]);
        }


        // Esc功能回调
        if (this.exitPanelCall != null && canExecuCallBack)
        {
            // exitPanelCall runs at most once: only when canExecuCallBack was set before this
            // Escape, and it is then cleared.
            exitPanelCall();
            exitPanelCall = null;
        }

        // The flag is reset after every Escape, whether or not the callback ran, so it must be set
        // again before each Escape it should affect.
        canExecuCallBack = false;
    }

    /// <summary>
    ///  Esc退出的回调
    /// </summary>
    public Callback_Void_Void exitPanelCall;


    /// <summary>
    /// 可执行exitPanelCall的标识
    /// </summary>
    public bool canExecuCallBack = false;

    /// <summary>
    /// 添加当前打开的界面
    /// </summary>
    /// <param name="curpanel">当前界面</param>
    public void SetAddCurPanel(GameObject curpanel)
    {

        // Uses the same move-to-top rule as SetAddEscAction: a panel already listed is moved to
        // the end, and a new one is appended.
        if (curOpenedPanels.Count == 0)
        {
            curOpenedPanels.Add(curpanel);
            return;
        }
        for (int i = 0; i < curOpenedPanels.Count; i++)
        {
            if (curOpenedPanels[i] == curpanel)
            {
                curOpenedPanels.Add(curpanel);
                curOpenedPanels.RemoveAt(i);
                break;
            }
            else
            {
                if (i == curOpenedPanels.Count - 1)
                {
                    curOpenedPanels.Add(curpanel);

                    break;
                }
            }
        }
    }
    /// <summary>
    /// Returns true for the first click, then false until Update unlocks clicks 0.2 unscaled
    /// seconds later; callers skip the action on false.
    /// </summary>
    public bool SetBtnPublicFunc()
    {
        if (canClickBtn == false)
        {
            return false;
        }
        canClickBtn = false;
        return true;
    }

    /// <summary>
    /// 移除列表中的最后一个打开界面
    /// </summary>
    public void SetRemoveLastPanel()
    {
        // Throws ArgumentOutOfRangeException when no panel is recorded.
        curOpenedPanels.RemoveAt(curOpenedPanels.Count - 1);
    }

    /// <summary>
    /// 删除不必要的返回action
    /// </summary>
    /// <param name="curaction">当前的action</param>
    public void SetDeleteUnnecessaryEscAction(Action curaction)
    {
        // Truncates the stack after the first occurrence of curaction; if it is absent, nothing
        // changes. Example: [A,B,C,D] with B collects C and D and leaves [A,B].
        int tempcount = backActions.Count;
        List<Action> temprelist = new List<Action>();
        for (int i = 0; i < backActions.Count; i++)
        {
            if (backActions[i] == curaction)
            {
                // The entries to drop are collected first, because removing them while scanning
                // would shift indices. Remove deletes the first equal entry, which is the
                // collected one as long as the list has no duplicates.
                for (int j = i + 1; j < tempcount; j++)
                {
                    temprelist.Add(backActions[j]);
                }
                for (int j = 0; j < temprelist.Count; j++)
                {
                    backActions.Remove(temprelist[j]);
                }

                break;
            }
        }
    }

    /// <summary>
    /// 删除不必要的打开的面板
    /// </summary>
    /// <param name="curpanel">当前界面</param>
    public void SetDeleteUnnecessaryPanel(GameObject curpanel)
    {

        // Same truncation as SetDeleteUnnecessaryEscAction, applied to the panel list: every panel
        // recorded after curpanel is dropped from the list but not destroyed.
        int tempcount = curOpenedPanels.Count;
        List<GameObject> temprelist = new List<GameObject>();
        for (int i = 0; i < curOpenedPanels.Count; i++)
        {
            if (curOpenedPanels[i] == curpanel)
            {
                for (int j = i + 1; j < tempcount; j++)
                {
                    temprelist.Add(curOpenedPanels[j]);
                }
                for (int j = 0; j < temprelist.Count; j++)
                {
                    curOpenedPanels.Remove(temprelist[j]);
                }

                break;
            }
        }
    }

    /// <summary>
    /// 清除肢体面板
    /// </summary>
    public void SetClearLimbPanels()
    {

        // Destroy is deferred to the end of the frame, so childCount and the GetChild indices stay
        // valid during this loop.
        int tempcount = limbPanelParent.childCount;
        GameObject tempgores = null;
        for (int i = 0; i < tempcount; i++)
        {
            tempgores = limbPanelParent.GetChild(i).gameObject;
            Destroy(tempgores);
        }
        // Each pass removes at most one needDestroy panel, then rescans from the start because
        // RemoveAt shifts indices. Example: [P,L1,L2] removes L1 on pass one and L2 on pass two.
        // Null entries are skipped and remain in the list.
        int tempcountj = curOpenedPanels.Count;
        for (int j = 0; j < tempcountj; j++)
        {
            for (int i = 0; i < curOpenedPanels.Count; i++)
            {
                if (curOpenedPanels[i] != null && curOpenedPanels[i].GetComponent<UIPanelBase>().needDestroy == true)
                {
                    Destroy(curOpenedPanels[i]);
                    curOpenedPanels.RemoveAt(i);
                    break;
                }
            }
        }
        // clear all perfabs
        if (tempOpenPanelList.Count > 0)
        {
            int maxlength = tempOpenPanelList.Count;
            for (int i = 0; i < maxlength; i++)
            {
                if (tempOpenPanelList[i] != null)
                {
                    Destroy(tempOpenPanelList[i]);
                }
            }
            tempOpenPanelList.Clear();
        }
    }

    /// <summary>
    /// 清除预设
    /// </summary>
    public void SetClearPrefabs()
    {
        // Destroys every pooled object; the objectDict lists themselves are not cleared here. The
        // method then empties OtherUpgradePanel.tempItems.
        foreach (string key in UIObjectPool.instance.objectDict.Keys)
        {
            for (int i = 0; i < UIObjectPool.instance.objectDict[key].Count; i++)
            {
                if (UIObjectPool.instance.objectDict[key][i] != null)
                {
                    Destroy(UIObjectPool.instance.objectDict[key][i]);//清除一组预设
                }
            }
        }
        OtherUpgradePanel.tempItems.Clear();

    }

    /// <summary>
    /// 设置临时打开界面的缓存集合
    /// </summary>
    [HideInInspector]
    public List<GameObject> tempOpenPanelList = new List<GameObject>();

    /// <summary>
    /// 显示物品的价格
    /// </summary>
    /// <param name="priceimg">价格方式的图片</param>
    /// <param name="pricetext">价格的文本</param>
    /// <param name="payitem">物品的购买方式</param>
    /// <param name="pricenumber">价格的图片方式</param>
    public void SetShowThingPrice(Image priceimg, Text pricetext, LPayItem payitem, Image[] pricenumber = null)
    {
        // A null pay item leaves the icon and text untouched.
        if (null == payitem)
        {
            return;
        }

        // The checks run in order (fragments, coin, diamond, RMB), and each match overwrites icon
        // and text, so the last matching price shows. Example: coin 100 and diamond 5 show the
        // diamond icon with 5. The fragment path reads index 0, so the array must not be empty.
        if (payitem.priceInFragments != null && payitem.priceInFragments[0].Count > 0)
        {
            GameHelper.SetSprite(priceimg, LItemManager.Instance.GetItem((int)ItemID.Diamond).spriteName);
            pricetext.text = "" + payitem.priceInFragments[0].Count;
            priceimg.transform.SetSiblingIndex(0);
        }
        if (payitem.priceInCoin > 0)
        {
            GameHelper.SetSprite(priceimg, LItemManager.Instance.GetItem((int)ItemID.Coin).spriteName);
            pricetext.text = "" + payitem.priceInCoin;
            priceimg.transform.SetSiblingIndex(0);
        }

        if (payitem.priceInDiamond > 0)
        {
            GameHelper.SetSprite(priceimg, LItemManager.Instance.GetItem((int)ItemID.Diamond).spriteName);
            pricetext.text = "" + payitem.priceInDiamond;
            priceimg.transform.SetSiblingIndex(0);
        }

        if (payitem.priceInRMB > 0)
        {
            GameHelper.SetSprite(priceimg, LItemManager.Instance.GetItem((int)ItemID.Rmb).spriteName);
            if (pricenumber == null || pricenumber.Length == 0)
            {
                pricetext.text = "" + payitem.priceInRMB;
            }
            else
            {
                // When digit images are supplied, the RMB price is drawn with them: the text label
                // is hidden and the digits' parent is shown.
                GameHelper.SetActiveSafely(pricetext.gameObject, false);
                GameHelper.SetActiveSafely(pricenumber[0].transform.parent.gameObject, true);
                // Example: 25 sets the tens image from (int)(25/10.0f)=2 and the units image from
                // 25%10=5, each sprite name being "0000" followed by the digit.
                if (payitem.priceInRMB > 9)
                {
                    GameHelper.SetActiveSafely(pricenumber[0].gameObject, true);
                    GameHelper.SetSprite(pricenumber[0], "0000" + (int)(payitem.priceInRMB / 10.0f));

                    GameHelper.SetActiveSafely(pricenumber[1].gameObject, true);
                    GameHelper.SetSprite(pricenumber[1], "0000" + payitem.priceInRMB % 10);
                }
                else
                {

                    // Single-digit price: the tens image is hidden and only the units image shows,
                    // e.g. 6 gives "0000" followed by 6.
                    GameHelper.SetActiveSafely(pricenumber[0].gameObject, false);
                    GameHelper.SetActiveSafely(pricenumber[1].gameObject, true);

                    GameHelper.SetSprite(pricenumber[1], "0000" + payitem.priceInRMB);
                }
            }
            // The RMB icon is placed at sibling index 1, while the other currencies use 0.
            priceimg.transform.SetSiblingIndex(1);
        }
        else
        {
            // Any non-RMB price shows the text label and hides the digit images, if they were
            // given.
            GameHelper.SetActiveSafely(pricetext.gameObject, true);

            if (pricenumber != null && pricenumber.Length > 0)
            {
                GameHelper.SetActiveSafely(pricenumber[0].transform.parent.gameObject, false);
            }
        }
    }


    /// <summary>
    /// 购买物品的方法
    /// </summary>
    /// <param name="itemid"></param>
    /// <param name="buycount"></param>
    /// <param name="needcheckconfirm"></param>
    /// <param name="callback"></param>
    public void SetBuyThingPassSDK(int itemid, int buycount, bool needcheckconfirm, Action<PayResult, int, int> callback)
    {
        // The consume type and item id are recorded before the purchase starts, so they are
        // already set while the SDK flow runs.
        consumeType = ConsumeType.Buy;
        consumeItemId = itemid;

        SetOpenBackImgForSDK();
        // The wrapper invokes the caller's callback once, since it nulls the captured variable,
        // and always hides the cover image, whatever the result.
        LPayLogicManager.dealBuy(null, itemid, buycount, needcheckconfirm, (r, p1, p2) =>
        {
            if (null != callback)
            {
                callback(r, p1, p2);
                callback = null;
            }
            SetCloseBackImgForSDK();
        });
    }

    /// <summary>
    /// 强化武器 应该通过id或者类型强化
    /// </summary>
    /// <param name="itemid"></param>
    /// <param name="tolevel"></param>
    /// <param name="callback"></param>
    public void SetUpgrade(int itemid, int tolevel, Action<PayResult, int, int> callback)
    {
        // Unlike the buy and quick-upgrade paths, the callback goes straight to dealUpgrade, and
        // the cover is hidden as soon as dealUpgrade returns.
        consumeType = ConsumeType.Upgrade;
        consumeItemId = itemid;
        SetOpenBackImgForSDK();
        LPayLogicManager.dealUpgrade(null, itemid, tolevel, callback, true);
        SetCloseBackImgForSDK();
    }

    /// <summary>
    /// 一级满级
    /// </summary>
    /// <param name="itemid"></param>
    /// <param name="maxgrade"></param>
    /// <param name="callback"></param>
    public void SetOneKeyFullLevel(int itemid, int maxgrade, Action<PayResult, int, int> callback)
    {
        consumeType = ConsumeType.OnKeyFullLevel;
        consumeItemId = itemid;
        SetOpenBackImgForSDK();
        // After any result, the level is clamped to maxgrade; e.g. level 12 with maxgrade 10
        // becomes 10 and is saved.
        LPayLogicManager.dealQuickUpgrade(null, itemid, maxgrade, (r, p1, p2) =>
        {
            if (null != callback)
            {
                callback(r, p1, p2);
                callback = null;
            }
            SetCloseBackImgForSDK();
            SetThingCurLevel(itemid, maxgrade);
        });
    }
    /// <summary>
    /// 
    /// 打开SDK回调界面
    /// </summary>
    public void SetOpenBackImgForSDK()
    {
        // The cover is created from the prefab on first use and reused afterwards; in both cases
        // it is moved to the last child so it covers the other panels.
        if (null == backImgForSDK)
        {

            backImgForSDK = GameObject.Instantiate(uipanels.backImgForSDK);
            backImgForSDK.transform.SetParent(this.transform);
            backImgForSDK.transform.localScale = Vector3.one;
            backImgForSDK.transform.localPosition = Vector3.zero;
            backImgForSDK.transform.SetSiblingIndex(this.transform.childCount - 1);
        }
        else
        {
            GameHelper.SetActiveSafely(backImgForSDK, true);
            backImgForSDK.transform.SetSiblingIndex(this.transform.childCount - 1);
        }


    }

    /// <summary>
    /// 关闭SDK回调界面
    /// </summary>
    public void SetCloseBackImgForSDK()
    {
        // Only deactivates the cover, keeping it for reuse by SetOpenBackImgForSDK.
        if (null != backImgForSDK)
        {
            GameHelper.SetActiveSafely(backImgForSDK, false);

        }
    }

    #region 主城退到战斗相关

    /// <summary>
    /// 销毁战斗中的面板
    /// </summary>
    public void SetDestroyPanelInFighting()
    {
        // FightUIPanelMgr.instance must exist here; each of the other fight panels is destroyed
        // only if its instance is non-null.
        Destroy(FightUIPanelMgr.instance.gameObject);
        if (SuccessPanel.instance != null)
        {
            Destroy(SuccessPanel.instance.gameObject);
        }
        if (TreasureOpenPanel.instance != null)
        {
            Destroy(TreasureOpenPanel.instance.gameObject);
        }
        if (RevivePanel.instance != null)
        {
            Destroy(RevivePanel.instance.gameObject);
        }
        if (TrailRolePanel.instance != null)
        {
            Destroy(TrailRolePanel.instance.gameObject);
        }
        if (TipPanel.instance != null)
        {
            Destroy(TipPanel.instance.gameObject);
        }
        if (SecondTipPanel.instance != null)
        {
            Destroy(SecondTipPanel.instance.gameObject);
        }
    }

    /// <summary>
    /// 返回主城
    /// </summary>
    /// <param name="callback"></param>
    public void SetBackToMainCity(Callback_Void_Void callback)
    {
        // Forces a garbage collection, then leaves fight mode.
        GC.Collect();
        Input.multiTouchEnabled = false;
        isInFighting = false;
        // RemoveAt(1) repeated Count-1 times keeps only the first entry; e.g. 4 panels leads to 3
        // removals and 1 left.
        if (curOpenedPanels.Count > 1)//在未销毁战斗中生成的panel时，将保留下来的父级panel从curOpenedPanels中移除
        {
            int curopentempcount = curOpenedPanels.Count;
            for (int i = 1; i < curopentempcount; i++)
            {
                curOpenedPanels.RemoveAt(1);
            }
        }
        // The Escape stack is trimmed to its first handler in the same way, keeping it paired with
        // the remaining panel.
        if (backActions.Count > 1)//在未销毁战斗中生成的panel时，将保留下来的父级panel的recallback从backActions中移除
        {
            int tempbackactioncount = backActions.Count;
            for (int i = 1; i < tempbackactioncount; i++)
            {
                backActions.RemoveAt(1);
            }
        }

        // Destroys pooled objects as SetClearPrefabs does, but leaves OtherUpgradePanel.tempItems
        // untouched.
        foreach (string key in UIObjectPool.instance.objectDict.Keys)
        {
            for (int i = 0; i < UIObjectPool.instance.objectDict[key].Count; i++)
            {
                if (UIObjectPool.instance.objectDict[key][i] != null)
                {
                    Destroy(UIObjectPool.instance.objectDict[key][i]);//清除一组预设
                }
            }
        }
        instance.SetDestroyPanelInFighting();
        isBackFromFight = true;

        if (callback != null)
        {
            // The caller's callback runs after the fight panels are destroyed and before loading
            // starts.
            callback();
            callback = null;
        }

        // The loading callback is assigned before the loading panel opens, so it is already in
        // place when loading runs.
        LoadingPanelMgr.loadingCallBack = SelectRolePanelMgr.SetOpenSelf;
        LoadingPanelMgr.SetOpenSelf("UI");
    }

    /// <summary>
    /// 设置物品当前等级
    /// </summary>
    /// <param name="itemid">物品的id</param>
    /// <param name="maxGrade">物品的满级</param>
    public void SetThingCurLevel(int itemid, int maxGrade)
    {
        // Lowers the level only when it exceeds maxGrade; levels at or below the maximum are left
        // as they are.
        if (LItemManager.Instance.GetItem(itemid).Level > maxGrade)
        {
            LItemManager.Instance.GetItem(itemid).Level = maxGrade;
            LItemManager.Instance.GetItem(itemid).Save();
        }
    }

    /// <summary>
    /// 延时显示关闭界面的特效
    /// </summary>
    /// <param name="closeeffect">关闭特效</param>
    /// <param name="go">需要消失的面板</param>
    /// <returns></returns>
    public IEnumerator SetDelayShowClosePanelEffect(GameObject closeeffect, GameObject go)
    {
        // Unscaled waits keep this working while Time.timeScale is 0. The effect shows after 0.2
        // s, and the panel hides 0.2 s later. The caller has to start this as a coroutine.
        var temptime = Time.unscaledTime + 0.2f;
        while (Time.unscaledTime < temptime)
        {
            yield return null;
        }

        GameHelper.SetActiveSafely(closeeffect, true);
        GuideMgr.Instance.ShowGuide(closeeffect);


        var ttime = Time.unscaledTime + 0.2f;
        while (Time.unscaledTime < ttime)
        {
            yield return null;
        }
        if (go!=null)
        {
            GameHelper.SetActiveSafely(go, false);
        }

    }

    #endregion

    #region 战斗力计算与显示

    /// <summary>
    /// 基础战力值
    /// </summary>
    public int basePower = 1000;

    /// <summary>
    /// 获取战力计算
    /// </summary>
    /// <param name="type">计算方式</param>
    /// <returns></returns>
    public int GetCurTotalPower(CurTypeOfPower type = CurTypeOfPower.None)
    {
        // Adds basePower to five parts; type selects which single part uses its Temp power instead
        // of its True power. Weapon always uses True power.
        int tempcountpower = 0;
        int playerpospower = 0;
        int petpospower = 0;
        int wingpospower = 0;
        int mountpospower = 0;
        int weaponpospower = WeaponDataMgr.instance.GetCurWeaponTruePower();

        switch (type)
        {
            case CurTypeOfPower.None:
                playerpospower = PlayerDataMgr.instance.GetCurPlayerTruePower();
                petpospower = PetDataMgr.instance.GetCurPetTruePower();
                wingpospower = WingDataMgr.instance.GetCurWingTruePower();
                mountpospower = MountDataMgr.instance.GetCurMountTruePower();
                break;
            case CurTypeOfPower.Player:
                playerpospower = PlayerDataMgr.instance.GetCurPlayerTempPower();
                petpospower = PetDataMgr.instance.GetCurPetTruePower();
                wingpospower = WingDataMgr.instance.GetCurWingTruePower();
                mountpospower = MountDataMgr.instance.GetCurMountTruePower();
                break;
            case CurTypeOfPower.Pet:
                playerpospower = PlayerDataMgr.instance.GetCurPlayerTruePower();
                petpospower = PetDataMgr.instance.GetCurPetTempPower();
                wingpospower = WingDataMgr.instance.GetCurWingTruePower();
                mountpospower = MountDataMgr.instance.GetCurMountTruePower();
                break;
            case CurTypeOfPower.Wing:
                playerpospower = PlayerDataMgr.instance.GetCurPlayerTruePower();
                petpospower = PetDataMgr.instance.GetCurPetTruePower();
                wingpospower = WingDataMgr.instance.GetCurWingTempPower();
                mountpospower = MountDataMgr.instance.GetCurMountTruePower();
                break;
            case CurTypeOfPower.Mount:
                playerpospower = PlayerDataMgr.instance.GetCurPlayerTruePower();
                petpospower = PetDataMgr.instance.GetCurPetTruePower();
                wingpospower = WingDataMgr.instance.GetCurWingTruePower();
                mountpospower = MountDataMgr.instance.GetCurMountTempPower();
                break;
            // Package previews pet, wing and mount together, but still uses the player's True
            // power.
            case CurTypeOfPower.Package:
                playerpospower = PlayerDataMgr.instance.GetCurPlayerTruePower();
                petpospower = PetDataMgr.instance.GetCurPetTempPower();
                wingpospower = WingDataMgr.instance.GetCurWingTempPower();
                mountpospower = MountDataMgr.instance.GetCurMountTempPower();
                break;
            // Other enum values leave the four parts at 0, so the result is basePower plus weapon
            // power.
            default:
                break;
        }
        // Example: player 500, pet 200, wing 100, mount 50, weapon 300 gives 1000+1150=2150.
        tempcountpower = basePower + playerpospower + petpospower + wingpospower + mountpospower + weaponpospower;
        return tempcountpower;

    }
    #endregion

    #region 分解数组

    /// <summary>
    /// 分解数组
    /// </summary>
    /// <param name="target">传入的数值</param>
    /// <returns></returns>
    public List<int> SetAnalysisNumber(int target)
    {
        List<int> temparray = new List<int>();
        // Left-pads to 8 characters: 1234 gives "00001234", i.e. [0,0,0,0,1,2,3,4]. Longer numbers
        // are not cut, and a negative value throws FormatException when the '-' character is
        // parsed.
        string tempstr = target.ToString().PadLeft(8, '0');

        char[] tempgores = tempstr.ToCharArray();
        for (int i = 0; i < tempgores.Length; i++)
        {
            temparray.Add(int.Parse(tempgores[i].ToString()));
        }
        return temparray;
    }

    /// <summary>
    /// 分解一个数值
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public List<int> SetAnalNumber(int number)
    {
        List<int> tempvlaue = new List<int>();
        // No padding here: 507 gives [5,0,7] and 0 gives [0]; a negative value throws as above.
        string tempval = number.ToString();

        char[] tempgores = tempval.ToCharArray();
        for (int i = 0; i < tempgores.Length; i++)
        {
            tempvlaue.Add(int.Parse(tempgores[i].ToString()));
        }

        return tempvlaue;
    }
    #endregion

    #region 摄像机晃动相关
    /// <summary>
    /// 晃动的震动范围
    /// </summary>
    public int doShakeVibrato = 80;
    /// <summary>
    /// 晃动的随机度
    /// </summary>
    public int doShakeRandomness = 0;
    /// <summary>
    /// 设置戏剧场景摄像机晃动的方法
    /// </summary>
    /// <param name="lasttime">晃动的持续时间</param>
    /// <param name="shakestrength">晃动位移量</param>
    public void SetShakeMainCamera(float lasttime, Vector3 shakestrength)
    {
        // A DOTween shake uses the vibrato and randomness fields above; on completion, x and y go
        // back to 0 and z is kept.
        uiCamera.transform.DOShakePosition(lasttime, shakestrength, doShakeVibrato, doShakeRandomness).OnComplete(() =>
        {
            uiCamera.transform.localPosition = new Vector3(0, 0, uiCamera.transform.localPosition.z);
        });
    }

    /// <summary>
    /// 强制停止摄像晃动
    /// </summary>
    public void SetForcePauseCamAction()
    {
        // DOKill without completion does not fire OnComplete, so the position is reset explicitly
        // here, with z set to -3000.
        uiCamera.transform.DOKill();
        uiCamera.transform.localPosition = new Vector3(0, 0, -3000f);
    }

    #endregion







    #region 切换角色语音

    public void SetPlayRoleSolganFunc()
    {
        // The coroutine is started by name, so this string StopCoroutine can cancel a pending one;
        // only the latest request plays.
        StopCoroutine("SetPlayRoleSolgan");
        StartCoroutine("SetPlayRoleSolgan");
    }

    public IEnumerator SetPlayRoleSolgan()
    {
        // The wait is in scaled seconds, so a timeScale of 0 delays the voice. audioSource[1] is
        // stopped before the new clip plays.
        yield return new WaitForSeconds(1f);
        MusicMgr.instance.audioSource[1].Stop();
        MusicClipUI tempclip = MusicClipUI.SoundAlySolgan;
        switch (PlayerDataMgr.instance.curTempPlayerId)
        {
            case 0:
                tempclip = MusicClipUI.SoundAlySolgan;
                break;
            case 1:
                tempclip = MusicClipUI.SoundNawaSolgan;
                break;
            case 2:
                tempclip = MusicClipUI.SoundKapoSolgan;
                break;
            case 3:
                tempclip = MusicClipUI.SoundZsSolgan;
                break;
            // Role ids 0 to 3 pick their own clip; any other id keeps the default SoundAlySolgan
            // clip.
            default:
                break;
        }
        MusicMgr.instance.SetPlayMusic(MusicMgr.instance.audioClipsUI[(int)tempclip], MusicType.Sound);
    }

    #endregion

    #region 七日领奖
    /// <summary>
    /// 当前天数
    /// </summary>
    [HideInInspector]
    public int dayIndex = 0;

    /// <summary>
    /// 当前天的日期总和(一天等于1。10)
    /// </summary>
    [HideInInspector]
    public int oldDayCount = 0;

    /// <summary>
    /// 现在天的日期总和
    /// </summary>
    [HideInInspector]
    public int curDayCount = 0;

    /// <summary>
    /// 是否可以领奖
    /// </summary>
    [HideInInspector]
    public bool canGetAward = false;


    /// <summary>
    /// 设置首次登陆显示的相关数据
    /// </summary>
    private void setInitSevenDayInfo()
    {
        // Day index 0 always allows the award, and a day index above 6 never does. Otherwise the
        // award opens only on a later calendar day than the stored one.
        dayIndex = LPlayerUtils.GetInt("dayIndex");
        if (dayIndex == 0)
        {
            canGetAward = true;
        }
        else if (dayIndex > 6)
        {
            canGetAward = false;
        }
        else
        {
            // A tick is 100 ns, so dividing by 864,000,000,000 gives whole local days; e.g. a
            // stored 738000 and today 738001 give 1 > 0, which allows the award.
            curDayCount = (int)(System.DateTime.Now.Ticks / 864000000000);
            oldDayCount = LPlayerUtils.GetInt("oldDayCount");
            // On the same day, canGetAward is not set here and keeps its previous value, which is
            // false at startup.
            if (curDayCount - oldDayCount > 0)
            {
                canGetAward = true;
            }
        }
    }

    #endregion

    #region 障碍物密度变化

    /// <summary>
    /// 无尽模式下障碍物密度增加
    /// </summary>
    public void SetAddObtacleDiffEndlessMode()
    {
        // Moves to the next array entry after the one equal to the current density. Example:
        // [0.2,0.4,0.6] at 0.4 becomes 0.6. At the last entry, or with no exact float match,
        // nothing changes.
        for (int i = 0; i < instance.ObtacleDifficulty.Length; i++)
        {
            if (instance.obtacleDifficulty == instance.ObtacleDifficulty[i])
            {
                if (i != instance.ObtacleDifficulty.Length - 1)
                {

                    instance.obtacleDifficulty = instance.ObtacleDifficulty[i + 1];
                    break;
                }
            }

        }
    }


    /// <summary>
    /// 获取当前支付方式的价格
    /// </summary>
    /// <param name="payitem"></param>
    /// <returns></returns>
    public string GetCurThingPrice(LPayItem payitem)
    {
        // Priority here is coin, then diamond, then RMB, and fragment prices are ignored; e.g.
        // coin 100 gives "100金币". Null gives an empty string.
        string tempprice = string.Empty;
        if (payitem == null)
        {
            return tempprice;
        }

        // 显示价格为金币
        if (payitem.priceInCoin > 0)
        {
            tempprice = payitem.priceInCoin + "金币";
        }
        // 显示价格为钻石
        else if (payitem.priceInDiamond > 0)
        {
            tempprice = payitem.priceInDiamond + "钻石";
        }
        // 显示价格为人民币
        else if (payitem.priceInRMB > 0)
        {
            tempprice = payitem.priceInRMB + "元";
            // The RMB result is rich text: the number is shown at size 44 in yellow, followed by
            // 元.
            tempprice = "<size=44><color=#ffff00>" + payitem.priceInRMB + "</color></size>元";
        }
        return tempprice;
    }

    #endregion

    #region 延迟消失主体场景
    /// <summary>
    /// Cancels a pending delayed hide; this works because SetDisappearRunScene starts it by name.
    /// </summary>
    public void SetStopDisappearRunScene()
    {
        StopCoroutine("SetDelayDisappearRunScene");
    }
    /// <summary>
    /// 延迟消失场景
    /// </summary>
    public void SetDisappearRunScene()
    {
        // Unity cannot start coroutines on an inactive GameObject, so the call returns early in
        // that case.
        if (!gameObject.activeSelf)
        {
            return;
        }
        StopCoroutine("SetDelayDisappearRunScene");
        StartCoroutine("SetDelayDisappearRunScene");
    }
    /// <summary>
    /// 延迟消失主体场景
    /// </summary>
    /// <returns></returns>
    private IEnumerator SetDelayDisappearRunScene()
    {
        // After one scaled second, the award level and the scene manager are deactivated, not
        // destroyed.
        yield return new WaitForSeconds(1f);
        // 销毁战斗中奖励关
        if (GameManager.instance.AwardLevelObj != null)
        {
            GameHelper.SetActiveSafely(GameManager.instance.AwardLevelObj, false);
        }

        if (instance.sceneManager != null)
        {
            GameHelper.SetActiveSafely(instance.sceneManager, false);
        }
    }
    #endregion

    [HideInInspector]
    public bool isFirstLoginGame = true;

    #region 最高历史得分

    /// <summary>
    /// Every get and set goes through LPlayerUtils under the key "theHighestScore"; 0 is passed as
    /// the read default.
    /// </summary>
    public int theHighestScore
    {

        get
        {
            return LPlayerUtils.GetInt("theHighestScore", 0);
        }
        set
        {
            LPlayerUtils.Save("theHighestScore", value);
        }
    }

    #endregion

    #region 战斗中自定义暂停
    /// <summary>
    /// Android only. During a fight with no success panel, losing focus pauses the game and mutes
    /// audio, and regaining focus restores what was saved.
    /// </summary>
    private void OnApplicationFocus(bool isfocus)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (isfocus)
            {
                if (isInFighting && FightUIPanelMgr.instance != null && SuccessPanel.instance == null)
                {
                    // Time is restored only if the game was running before focus was lost and
                    // TipPanel exists but is hidden; a missing TipPanel leaves time paused.
                    if (!isPausing)
                    {
                        if (TipPanel.instance != null && TipPanel.instance.gameObject.activeSelf == false)
                        {
                            Time.timeScale = timeScale;
                        }
                    }
                    // Only the channels that were on before focus was lost are switched back on,
                    // and their flags are cleared.
                    if (isPlayingMusic)
                    {
                        isPlayingMusic = false;
                        MusicMgr.instance.SetSwitch(MusicType.BGM, true);
                    }
                    if (isPlayerSound)
                    {
                        isPlayerSound = false;
                        MusicMgr.instance.SetSwitch(MusicType.Sound, true);
                    }
                }
            }
            else
            {
                if (isInFighting && FightUIPanelMgr.instance != null && SuccessPanel.instance == null)
                {
                    // A game that was already paused is remembered, so regaining focus will not
                    // unpause it.
                    if (Time.timeScale == 0)
                    {
                        isPausing = true;
                    }
                    else
                    {
                        isPausing = false;
                        // The current scale is saved for the restore on focus gain, and the
                        // continue prompt opens.
                        timeScale = Time.timeScale;

                        if (FightUIPanelMgr.instance != null)
                        {
                            FightUIPanelMgr.instance.SetToWhetherContinuePanel();
                        }
                        else
                        {
                            Time.timeScale = 0;
                        }

                    }

                    // Records which audio channels were on before muting them, so the focus-gain
                    // branch restores only those.
                    if (MusicMgr.instance.isBGMOpen)
                    {
                        isPlayingMusic = true;
                        MusicMgr.instance.SetSwitch(MusicType.BGM, false);
                    }
                    if (MusicMgr.instance.isSoundOpen)
                    {
                        isPlayerSound = true;
                        MusicMgr.instance.SetSwitch(MusicType.Sound, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts true, so a focus gain without an earlier loss does not apply timeScale, which would
    /// still be 0.
    /// </summary>
    private bool isPausing = true;

    private float timeScale;

    private bool isPlayingMusic = false;

    private bool isPlayerSound = false;

    #endregion


    #region 引导相关

    /// <summary>
    /// Not inverted: a stored 1 reads true, unlike isFirstShowGiftPanel and
    /// isFirstClickStartGameBtn.
    /// </summary>
    public bool isFirstEnterEndlessMode
    {
        get
        {
            int val = LPlayerUtils.GetInt("isFirstEnterEndlessMode");
            return val == 1 ? true : false;
        }
        set
        {
            int val = value ? 1 : 0;
            LPlayerUtils.Save("isFirstEnterEndlessMode", val);
        }
    }

    /// <summary>
    /// Any nonzero stored value counts as VIP; writing stores 1 or 0.
    /// </summary>
    public bool isVip
    {
        get
        {
            int val = LPlayerUtils.GetInt("isVip");
            if (val == 0)
            {

                return false;
            }
            return true;
        }
        set
        {
            int val = value ? 1 : 0;
            LPlayerUtils.Save("isVip", val);
        }
    }

    public bool IsTeachPoint;
    public bool killBossFastly;
    #endregion

    #region 礼包弹出机制处理

    //升级礼包是否触发
    public bool isPushGiftP;

    //是否第一次显示

    public bool isFirstShowGiftPanel {
        // Inverted storage: a stored 0 reads true, and setting true writes 0.
        get
        {
            int val = LPlayerUtils.GetInt("isFirstShowGiftPanel");
            return val ==0 ? true : false;
        }
        set
        {
            int val = value ? 0 : 1;
            LPlayerUtils.Save("isFirstShowGiftPanel", val);
        }
    }

    #endregion

    [Serializable]
    public enum UserType
    {
        正常,
        默认非特殊用户,
        默认特殊用户
    }

    public UserType userType;

    /// <summary>
    /// Forwards the page transition straight to the LJoymeng log sender.
    /// </summary>
    public void SetSendPageLog(bool ispage, string from, string to, string mark)
    {
        LJoymeng.Instance.logSender.SendPageLog(ispage, from, to, mark);
    }

    /// <summary>
    /// 是否是当前过关的标识
    /// </summary>
    public bool _isNeedGuide;

    /// <summary>
    /// 是否第一次点击开始游戏
    /// </summary>

    public bool isFirstClickStartGameBtn
    {
        // Inverted storage, as with isFirstShowGiftPanel: a stored 0 reads true.
        get
        {
            int val = LPlayerUtils.GetInt("isFirstClickStartGameBtn");
            return val == 0 ? true : false;
        }
        set
        {
            int val = value ? 0 : 1;
            LPlayerUtils.Save("isFirstClickStartGameBtn", val);
        }
    }

    public void SetSpecialBuyThing(int itemid, int buycount, SpecialBillintType type, Callback_Void_Void succ, Callback_Void_Void lose = null)
    {
        // A pending item id is kept only when the same item is bought again; a different item
        // resets it to -1.
        if (tempBuyItemId != itemid)
        {
            tempBuyItemId = -1;
        }

        LPayItem payitem;
        StringBuilder contentstr = new StringBuilder();
        StringBuilder moneystr = new StringBuilder();
        StringBuilder thingstr = new StringBuilder();
        // Each case loads the RMB pay config and builds the confirm text. Shop prefixes the first
        // reward count, e.g. 10 and the item name. In every case the item text is a copy of the
        // content text.
        switch (type)
        {
            case SpecialBillintType.Role:
                payitem = LPaymentConfigManager.GetPayConfigItem(itemid, buycount, DealPayReason.Buy, true);

                contentstr.AppendFormat("{0}", LItemManager.Instance.GetItem(itemid).name);
                moneystr.AppendFormat("{0}", payitem.priceInRMB.ToString().SetStringToChinese());
                thingstr.AppendFormat("{0}", contentstr);
                break;
            case SpecialBillintType.Shop:
                payitem = LPaymentConfigManager.GetPayConfigItem(itemid, buycount, DealPayReason.Buy, true);
                int tempcount = payitem.GetRewards()[0].count;

                contentstr.AppendFormat("{0}{1}", tempcount.ToString(), LItemManager.Instance.GetItem(itemid).name);
                moneystr.AppendFormat("{0}", payitem.priceInRMB.ToString().SetStringToChinese());
                thingstr.AppendFormat("{0}", contentstr);
                break;
            case SpecialBillintType.SuperAwake:
                payitem = LPaymentConfigManager.GetPayConfigItem(itemid, buycount, DealPayReason.Upgrade, true);


                contentstr.AppendFormat("{0}", "超级觉醒");
                moneystr.AppendFormat("{0}", payitem.priceInRMB.ToString().SetStringToChinese());
                thingstr.AppendFormat("{0}", contentstr);
                break;
            case SpecialBillintType.WeaponAwake:
                payitem = LPaymentConfigManager.GetPayConfigItem(itemid, buycount, DealPayReason.Upgrade, true);

                contentstr.AppendFormat("{0}", "武器觉醒");
                moneystr.AppendFormat("{0}", payitem.priceInRMB.ToString().SetStringToChinese());
                thingstr.AppendFormat("{0}", contentstr);
                break;
            // An unknown type leaves content and item text empty, and the money text becomes only
            // the yuan suffix.
            default:
                break;
        }
        moneystr.AppendFormat("{0}", ConstString.yuan);
        // Opens the confirm panel; succ and lose are handed on to it and are not called here.
        SpecialSecondConfirmPanel.SetOpenSelf(succ, contentstr.ToString(), moneystr.ToString(), thingstr.ToString(), lose);
    }

    /// <summary>
    /// The initializer of 1 is replaced by -1 in Start.
    /// </summary>
    [HideInInspector]
    public int tempBuyItemId = 1;
    [HideInInspector]
    public int consumeItemId = 1;

    public void SetTempConsumeInfo(ConsumeType type,int itmeid)
    {
        // Unlike the purchase methods, which set only the type and id, this also turns on
        // isShowConsumeTargetName.
        isShowConsumeTargetName = true;
        consumeType = type;
        consumeItemId = itmeid;
    }

    public void ShowTips(string msg)
    {
        // Uses the TipsPanel field, not uipanels.tipPanel; nothing here hides it again.
        TipsPanel.SetActive(true);
        tipsText.text = msg;
    }


}
