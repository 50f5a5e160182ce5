/// <summary>
/// Gathers the game's shared enums for sounds, UI windows, tips and dialogs, weapons, currencies,
/// guide steps, tasks and rewards, together with IUpdate, an interface with one parameterless
/// Update method.
/// </summary>
public enum ShowParticleType
{
    ShowStand,
    PlayGame,
}

public enum BgMusicType
{
    main,
    play,
}

/// <summary>
/// Values are implicit from 0 in declaration order, so broken_1 through broken_6 are 8 to 13 and
/// inserting a member shifts every later value.
/// </summary>
public enum SoundType
{
    OpenAirBox, 
    Merge,
    UnLock,
    GetGold, 
    GetJewel,
    BuyPlane,
    die,
    hit,
    broken_1,
    broken_2,
    broken_3,
    broken_4,
    broken_5,
    broken_6,
    eatBuff,
    PowerShellBroken,
    LaserBroken,
    SplitShellBroken,
    RotateShellBroken,
    DoubleFireBroken,
    Warning, 
    DrawCard,
    OpenAwardBox,
}

public enum UIWindowID
{
    None = 0,
    Main,
    Playing,
}

/// <summary>
/// None is fixed at 0, so ExitTip is 1 and KeyContainerTip 12.
/// </summary>
public enum UITipId
{
    None = 0,
    ExitTip,
    UnLockTip,
    WingPlaneTip,
    FreeLevelUpTip,
    AwardTip,
    VedioHintTip,
    BuyEarningTip,
    TurnTableInfoTip,
    GuidanceTip,
    WaitingTip,
    GuideHintTip,
    KeyContainerTip,
}

/// <summary>
/// Counting on from None = 0, ShopDlg is 1 and AdditionalDlg is 17.
/// </summary>
public enum UIDlgId
{
    None = 0,
    ShopDlg,
    PassDlg,
    SignInDlg,
    AddSpeedDlg,
    OffLineDlg,
    SkinDlg,
    TaskDlg,
    ReviveDlg,
    DefeateDlg,
    SuccessDlg,
    FeatureDlg,
    AirDropBoxDlg,
    TurnTableDlg,
    TimePropDlg,
    SettingDlg,
    LuckDrawDlg,  
    AdditionalDlg,
}

public enum PlaneMergeType
{
    None = 0,
    Plane = 1,
    PlaneBox = 2,
}

public enum WeaponPosType
{
    Left,
    Right,
    InnerSide,
}

public enum BuffShowType
{
    Normal,
    Left,
    Right,
}

/// <summary>
/// Numbering starts at 1, so default(StageType) is 0, which names no member.
/// </summary>
public enum StageType
{
    Normal = 1,
    BigBoss = 2,
    Reward = 3,
}

public enum WeaponType
{
    None = 0,
    PowerShell = 1,
    Laser = 2,
    SplitShell = 3,
    RotateShell = 4,
    DoubleFire = 5,
}

public enum CurrencyType
{
    Gold = 0,
    Jewel = 1,
    BoxKey = 2,
}

public interface IUpdate
{
    void Update();
}

/// <summary>
/// Every value is explicit, 1 to 19, so reordering members leaves their numbers unchanged.
/// </summary>
public enum StatisticsID
{
    CurMaxPlaneLevel = 1,
    CurMaxLevel = 2,
    StarFighting = 3,
    EndFighting = 4,
    ShopBuyByDiamond = 5,
    ShopBuyByVedio = 6,
    TimerProp_4h = 7,
    TimerProp_1d = 8,
    TimerProp_2d = 9,
    ShowAirdropBox = 10,
    BuyAirdropBoxByVedio = 11,
    BuyAirdropBoxByDiamond = 12,
    ShowPlaneLevelUpTip = 13,
    ClickPlaneLevelUp = 14,
    ShowTryOutPlane = 15,
    ClickTryOutPlane = 16,
    SignIn = 17,
    EnterLuckTable = 18,
    LuckTableHighestTimes = 19,
}

public enum MoveState
{
    Start,
    Moving,
    End,
}

public enum BoundaryType
{
    Left,
    Right,
    Top,
    Down,
}

public enum Gender
{
    /// <summary>未知性别</summary>
    UNKNOW = 0,

    /// <summary>男性</summary>
    MALE = 1,

    /// <summary>女性</summary>
    FEMALE = 2
}

/// <summary>
/// None is -1 rather than 0, so default(GuideStageType) is FirstFinishTask, not None.
/// </summary>
public enum GuideStageType
{
    None = -1,
    FirstFinishTask = 0,
    TimeProp = 1,
    HightPlaneTest = 2,
    FirstShopBuy = 3,
    GoldAddSpeed = 4,
    Trash = 5,
}

/// <summary>
/// Steps run 1 to 5 with Finish last; the default value 0 matches no step.
/// </summary>
public enum GuideStep
{
    One_FirstPlayGame = 1,
    Two_PlayGame = 2,
    Three_FastBuy = 3,
    Four_FirstMerge = 4,
    Finish = 5,
}

public enum AwardType
{
    Gold = 0,
    Skin = 1,
}
public enum PushType
{
    OfflineEevenue = 1,//离线收益
    DailyTasks = 2,//每日任务
}
public enum MergeMethods
{
    None = 0,
	Exchange = 1,
	Combie = 2,
	Move = 3,
}
public enum PlayStyle
{
    Once,//只播放一次
    Loop,//循环播放
    Ping_Pong,//来回震荡播放

}
public enum TaskGroupType
{
    DayTask,//每日任务
    Achievement,//成就
}
public enum TaskType
{
    None = 0,
    /// <summary>
    /// Only Vedio is set explicitly, so Merge and GetPlane follow as 2 and 3.
    /// </summary>
    Vedio=1,
    Merge,
    GetPlane,
}
public enum TimePropType
{
    None = 0,
    FourHourEarning = 1,
    OnDayEarning = 2,
    TwoDayEarning = 3,
}
public enum TurnTableAwardType
{
    None=0,
    DoubleEarningAdd=1,
    FourHourEarning=2,
    FourPlane=3,
    TwentyJewel=4,
    FiveMultipleEarning=5,
    OneDayEarning=6
}

/// <summary>
/// Has the same three modes as PlayStyle but is a distinct type, so a value of one needs a cast to
/// become the other.
/// </summary>
public enum LoopStyle
{
    Once, //只播放一次
    Loop, //循环播放
    PingPong, //来回震荡播放
}

/// <summary>
/// Its only member, MainWindow, is 0 and so also the default.
/// </summary>
public enum EffectNode
{
    MainWindow, // 加到主界面
}
