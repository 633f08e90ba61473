using UnityEngine;

/// <summary>
/// Values are explicit, so existing saved data depends on them not being renumbered.
/// </summary>
public enum AchievementType    //存储成就类型的数据
{
    RunDistance = 0,         //        “奔跑于赛车道”运行距离累计到一定值
    DoubleJumpNum = 1,       //    “二段跳王者”累计二段跳高到一定值
    Acceleration = 2,        //  “健跑达人”口累计加速到一定值
    DestroyGreenBox = 3,     //绿箱子破坏获得一定数量
    DestroyBlueBox = 4,      //蓝箱子获得一定数量
    ReceiveCoin = 5,         //"幸运金币"获得一定数量
    ReceiveRedStar = 6,      //红星星获得一定数量

    StepOnSpring = 7,        //“蹦床达人”踏到弹簧一定次数
    RunOnTheWall = 8,        //“撒野于墙体”踩到巡逻墙体
    CallMount = 9,           //“召唤高手”口
    KillBoss = 10,           //“霸王杀手”口杀死一定数量boss
    AvoidMissile = 11,       //“边跑边打”口
    CastSkill = 12,          //“召唤达人”口
    None = 13
}

/// <summary>
/// Player action states; Last marks the end of the list.
/// </summary>
public enum ActionType
{
    /// <summary>
    /// 站立
    /// </summary>
    Idle,
    Run,
    Fall,
    Accelerate,
    Jump,//跳跃
    DJump,
    Attack,
    Hurt,
    Shoot,
    OnRope,     //绳子上
    OnSpring,    //踩到地面的弹簧
    OnBalloon,   //挂在气球上
    OnBounceSpring,//弹回地面的弹簧
    OnWalkableWall,//踩到可以跑动的空气墙
    OnCrossPlane,//通过传送门
    MotoReady,//摩托车准备
    MountRun,
    MountJump,
    MountDJump,
    MountFall,
    MountAttack,
    MountAcc,
    MountWalkWall,
    MountOnSpring,    //踩到地面的弹簧
    MountOnBalloon,   //挂在气球上
    MountOnBounceSpring,//弹回地面的弹簧
    MountOnCrossPlane,//通过传送门
    MountOnRope,
    MountEnd,
    Dead,
    //赛亚装死和复活状态
    Relive,
    //交通工具展示状态
    TransportShow,
    None,
    Last
}
/// <summary>
/// Explicit numbers; Dead and Idle are negative so Run starts at 0.
/// </summary>
public enum AnimationType
{
    Dead = -2,
    Idle = -1,
    Run = 0,
    Jump = 1,
    RoleSlide = 2,
    //加速段
    Sprint = 3,
    //二段跳
    DJump = 4,
    //下落段
    Fall = 5,
    //滚动
    Roll = 6,
    //攻击
    Attack = 7,
    RunOnWall = 8,
    //职业转变为坐骑时准备动作 
    MountReady = 9,
    //射击
    Shoot = 10,
    MountRunWhenShoot = 11,
    Hurt = 12,
    //泉水攻击（正四棱柱）
    SpecialShoot = 13,
    //阿莱技能
    SkillShoot = 14,
    MotoSpring = 15,
    TransportShow = 16
}
public enum Axis
{
    X, Y, Z
}

/// <summary>
/// Shared by several boss kinds; comments note which boss uses which state.
/// </summary>
public enum BiontState
{
    Show,
    SpecialShow,
    //泉水：待机
    Idle,
    //泉水：攻击1
    Attack,
    //死亡
    Death,

    //牛：行走（固定在两个台子间跳）
    Walk,

    //狼：攻击2
    Attack2,

    //牛：   起跳
    Jump,
    //狼；死亡
    Attack3,
    None
}

public enum BiontType
{
    StoneBoss,
    GayBoss,
    WolfBoss,
    CowBoss,
    None
}

public enum BonusType
{
    Coin,
    Star
}

/// <summary>
/// Same order as BiontType up to CowBoss, with GayRobot added before None.
/// </summary>
public enum BossType
{
    StoneBoss,
    GayBoss,
    WolfBoss,
    CowBoss,
    GayRobot,
    None
}

public delegate void Callback_Void_FF(float param1, float param2);

public delegate void Callback_Void_I(int param);

public delegate void Callback_Void_Void();

public enum ConsumeType
{
    Buy = 0,
    Upgrade = 1,
    OnKeyFullLevel = 2
}

public enum CurTypeOfPower
{
    None = 0,
    Player = 1,
    Pet = 2,
    Wing = 3,
    Mount = 4,
    Package = 5,
}

public enum EndlessModeDifficulty
{
    Easy,
    Difficulty,
    Boss,
    AwardLevel
}

/// <summary>
/// Player event kinds, mostly matching ActionType names but in a separate numbering.
/// </summary>
public enum EventTypeY
{
    None,
    Idle,
    Accelerate,
    AccelerateEnd,
    Jump,
    Djump,
    Attack,
    Hurt,
    Shoot,
    OnSpring,    //踩到地面的弹簧
    OnFloor,	//地面产生碰撞
    OnAir,		//在空中
    OnBallon,   //挂在气球上
    OnBounceSpring,//弹回地面的弹簧
    OnWalkableWall,//踩到可以跑动的空气墙
    OnCrossPlane, //穿越传送门
    OnRope,    //挂在绳子上
    MountGet,   //获取坐骑
    MountRun,
    MountJump,
    MountDJump,
    MountAttack,
    MountAcc,
    MountFall,
    MountWalkWall,
    MountOnSpring,    //踩到地面的弹簧
    MountOnBallon,   //挂在气球上
    MountOnBounceSpring,//弹回地面的弹簧
    MountOnCrossPlane,//通过传送门
    MountOnRope,    //挂在绳子上
    MountEnd,       //无坐骑
    MountDestroy,   //坐骑受伤
    NotOnFloor,		//不在地面上
    Dead,
    //赛亚死亡和复活状态
    Relive,
    //交通工具展示状态
    TransportShow,
}
[System.Serializable]
public enum GuideIndex
{
    FirstStep = 0,
    SecondStep = 1,
    None = 2,
}

public enum GiftPath
{
    Path_PassFirstLevelBackToSelectRolePanel = 0,
    Path_ToSelectRolePanel = 1,
    Path_BackToSelectRolePanelFromFight = 2,
    Path_SuccessPanel = 3
}

public enum GiftType
{
    None = 0,
    VipGift = 1,
    PackageGift = 2,
    OneYuanGift = 3
}

/// <summary>
/// Ranges group items: pets 10x, mounts 20x, wings 30x, weapons 40x, packages 50x, fragments 60x to
/// 80x, players 100x.
/// </summary>
public enum ItemID
{
    None = 0,
    Diamond = 1,
    Coin = 2,
    Rmb = 3,
    Level = 4,
    Revive = 5,
    /// <summary>
    /// 充能之心
    /// </summary>
    Pet1 = 101,
    /// <summary>
    /// 帕鲁
    /// </summary>
    Pet2 = 102,
    /// <summary>
    /// 安迪
    /// </summary>
    Pet3 = 103,
    /// <summary>
    /// 菲拉
    /// </summary>
    Pet4 = 104,
    /// <summary>
    /// 纳娅
    /// </summary>
    Pet5 = 105,
    /// <summary>
    /// 摩托车
    /// </summary>
    Mount1 = 201,
    /// <summary>
    /// 三眼狐狸
    /// </summary>
    Mount2 = 202,
    /// <summary>
    /// 巴里白虎
    /// </summary>
    Mount3 = 203,
    /// <summary>
    /// 隆卡龙
    /// </summary>
    Mount4 = 204,
    /// <summary>
    /// 普威白虎
    /// </summary>
    Mount5 = 205,
    Mount6 = 206,
    /// <summary>
    /// 呆萌之翼
    /// </summary>
    Wing1 = 301,
    /// <summary>
    /// 炙热之翼
    /// </summary>
    Wing2 = 302,
    /// <summary>
    /// 静谧之翼
    /// </summary>
    Wing3 = 303,
    /// <summary>
    /// 清新之翼
    /// </summary>
    Wing4 = 304,
    /// <summary>
    /// BAXO
    /// </summary>
    Weapon1 = 401,
    /// <summary>
    /// 裂魔导弹枪
    /// </summary>
    Weapon2 = 402,
    /// <summary>
    /// 狩猎之弓
    /// </summary>
    Weapon3 = 403,
    /// <summary>
    /// 元素之戒
    /// </summary>
    Weapon4 = 404,
    /// <summary>
    /// 赛亚礼包
    /// </summary>
    Package1 = 501,
    /// <summary>
    /// 阿莱礼包
    /// </summary>
    Package2 = 502,
    /// <summary>
    /// 卡波礼包
    /// </summary>
    Package3 = 503,
    /// <summary>
    /// 纳瓦礼包
    /// </summary>
    Package4 = 504,
    /// <summary>
    /// vip礼包
    /// </summary>
    vip = 505,
    /// <summary>
    /// 一元礼包
    /// </summary>
    OneYuanGift = 506,
    /// <summary>
    /// 1分钱礼包
    /// </summary>
    PennyGift = 508,

    /// <summary>
    /// 赛亚
    /// </summary>
    Player1 = 1001,
    /// <summary>
    /// 阿莱
    /// </summary>
    Player2 = 1002,
    /// <summary>
    /// 卡波
    /// </summary>
    Player3 = 1003,
    /// <summary>
    /// 纳瓦
    /// </summary>
    Player4 = 1004,

    /// <summary>
    /// Fragment ids are the item id plus 500, such as Pet1 101 becoming 601.
    /// </summary>
    Pet1Fragment = 601,
    Pet2Fragment = 602,
    Pet3Fragment = 603,
    Pet4Fragment = 604,
    Pet5Fragment = 605,

    Mount1Fragment = 701,
    Mount2Fragment = 702,
    Mount3Fragment = 703,
    Mount4Fragment = 704,
    Mount5Fragment = 705,
    Mount6Fragment = 706,

    Wing1Fragment = 801,
    Wing2Fragment = 802,
    Wing3Fragment = 803,
    Wing4Fragment = 804,
}

public enum LevelType
{
    Normal,
    Endless,
    Boss
}

public enum MountIndex
{
    Fox,
    SuperMoto,
    NormalTiger,
    Dragon,
    SuperTiger,
    DefaultMoto
}

public enum MountType
{
    Moto,//摩托车
    Animal,//动物类
    Dragon
}

public enum MusicClipFight
{
    //关卡背景乐
    BGMFightOne,
    BGMFightSecond,
    BGMFightThird,
    BGMFightBoss,
    //召唤坐骑背景乐
    //平衡者之形
    SoundMount0Show,
    //熔岩之躯
    SoundMount1Show,
    //飞鹰之灵
    SoundMount2Show,
    //噬铁之龙
    SoundMount3Show,
    //流电之王
    SoundMount4Show,
    //阿乘坐摩托车
    SoundMount5Show,

    //怪物死亡声
    SoundMonsterDeathNecessary,
    SoundMonsterDeathUnNecessaryOne,
    SoundMonsterDeathUnNecessaryTwo,
    SoundMonsterDeathUnNecessaryThird,
    SoundGearDeath,

    //攻击
    SoundPlayerAttack1,
    SoundPlayerAttack2,
    SoundPlayerAttack3,
    SoundPlayerAttackLastOne,
    SoundPlayerAttackLastTwo,
    //卡波死亡眩晕瞬间攻击
    SoundKaPoSKillAttack,

    SoundPlayerAttackOnMoto,

    SoundPlayerBackAttackOnMoto,

    SoundPlayerBackGunOnMoto,

    SoundPlayerHurt,

    SoundEnterAwardLevel,

	// BOSS
	//Boss登场
	SoundAppearBoss,
	//大机器人组件
	SoundGayRobotCompoent,
    SoundGayRobotCompoent2,
	//大机器人冰攻击
	SoundGayRobotIceAttack,
	//大机器人盘攻击
	SoundGayRobotDiskAttack,
	//大机器人光攻击
	SoundGayRobotLightAttack,
	//大机器人开始合成
	SoundGayRobotBeginCompo,
	//大机器人登场
	SoundGayRobotAppear,
	//大机器人死亡
	SoundGayRobotDeath,

    //攻击船只
    SoundAlySkillSlogan,
    SoundNawaSkillSlogan,
    SoundKapoSkillSlogan,
    SoundZsSkillSlogan,
    SoundAlySkill,
    SoundNawaSkill,
    SoundAirShow,
    SoundTriggerAttackBossProp,
    SoundDownFormAir,
    //大灯激光
    SoundBossPublicLight,

    SoundWolfBossAppear,
    SoundWolfBossLightBall,

    SoundCowBossAppear,
    SoundCowBossFireBall,
    SoundBossPublicDeath,

    SoundAccelerate,
    SoundJump,
    SoundDJump,

    SoundCoin,
    SoundStar,
    SoundGreenBox,
    SoundSpring,
    SoundBounceSpring,
    SoundHitGoblin,
    SoundAttackPropHit,
    SoundHitWinZone
}


public enum MusicClipUI
{
    BGMMainCity,
    SoundStartGame,
    SoundConfirm,
    SoundBack,
    SoundRankUpgrade,
    SoundOpenTreasure,
    SoundAddScore,
    SoundWinPanel,
    SoundSelectRole,
    SoundOpenLevel,
    SoundPageTurn,
    SoundAchieveAchievement,
    //喊话的声音
    SoundPet0Solgan,
    SoundPet1Solgan,
    SoundPet2Solgan,
    SoundPet3Solgan,
    SoundPet4Solgan,
    SoundAlySolgan,
    SoundNawaSolgan,
    SoundKapoSolgan,
    SoundZsSolgan,
    SoundPowerUp,
    SoundVipPackage,
    SoundHomePage
}


public enum MusicType
{
    BGM,
    Sound
}

public enum ObstacleType
{
    静态障碍,//朝向可设置的被弹开的静态障碍	
    两点移动,
    原地漂浮,
    曲线移动,
    积木动画,
    折线移动,
    多功能
}


/// <summary>
/// Values are the base damage amounts for each obstacle.
/// </summary>
public enum ObtacleBaseDamage
{
    HoleBase = 45,
    GearBase = 20,
    LightningBase = 20,
    MissileBase = 35,
    Monster = 25,
    StoneBossLightBase = 0,
    CowBossFireBallBase = 1,//未修改小怪火球显示参照此值
    WolfBossLightBase = 21,
    WolfBossLightBallBase = 9,
    GayBossIceBase = 19,
    GayBossLightBase = 10,
    GayRobotIceBase = 18,
    GayRobotFireLightBase = 11,//未修改小怪火球显示参照此值
    GayRobotDiskBase = 0,
}

/// <summary>
/// Event info container
/// </summary>
/// <param name="sender">Sender</param>
/// <param name="e">Event info</param>
public delegate void OnGameEvent(object sender, GameEvent e);

public enum RankUpgradType
{
    None = 0,
    StageUpgrade = 1,
    RankUpgrade = 2
}

public enum RecyType
{
    /// <summary>
    /// 场景物体
    /// </summary>
    SceneItem,
    /// <summary>
    /// 普通敌机
    /// </summary>
    NormalEnemy,
    /// <summary>
    /// BOSS
    /// </summary>
    Boss,
    /// <summary>
    /// 土地面小怪
    /// </summary>
    Goblin
}

public enum SpecialBillintType
{
    Role = 0,
    Shop = 1,
    SuperAwake = 2,
    WeaponAwake = 3,
}

public enum SpringAxis
{
    x,
    y,
    z,
}

[System.Serializable]
public enum StoneBossState
{
    Stay,
    Move,
    Recovery,
    None
}

public enum ThemeType
{
    Future,
    FlowerHouse,
    Forest,
    City
}

/// <summary>
/// Coin value for each pickup, such as a gold cup giving 10.
/// </summary>
public enum TypeCoinValue
{
    Coin = 1,
    GreenBox = 2,
    GoldCup = 10
}

/// <summary>
/// Score for each source, such as a blue box giving 500.
/// </summary>
public enum TypeScoreValue
{
    NormalDistance = 10,
    BlueBox = 500,
    RedStar = 100,
    Monster = 80
}

/// <summary>
/// Negative values are panel positions and positive ones interstitial positions; each panel's
/// magnitude matches its interstitial, except the fail panel at 1.
/// </summary>
public enum VideoPosEnum
{
    NULL = 0,
    选人界面 = -1,
    选装备界面 = -2,
    选关界面 = -3,
    胜利界面 = -4,
    主界面 = -5,
    换装界面 = -6,
    商城界面 = -7,
    宝箱界面 = -8,
    礼包界面 = -9,

    失败界面 = 1,
    选人插屏 = 2,
    选装备插屏 = 3,
    选关插屏 = 4,
    胜利插屏 = 5,
    换装插屏=6,
    商城插屏 = 7,
    宝箱插屏 = 8,
    礼包插屏 = 9,
}
public enum eEndPointsMode { AUTO = 0, AUTOCLOSED = 1, EXPLICIT = 2 }
public enum eOrientationMode { NODE = 0, TANGENT = 1 }
public enum eWrapMode { ONCE = 0, LOOP = 1 }
