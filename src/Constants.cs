/// <summary>
/// 音效类Id
/// </summary>
public enum SoundType
{
    EatGold = 0,        //吃到金币
    Down,               //落下
	/// <summary>
	/// ReviveDlg plays these three in order, one second apart.
	/// </summary>
	Ready_3,            //3倒计时
	Ready_2,            //2倒计时
	Ready_1,            //1倒计时
	StartGame,          //开始游戏
	LevelUp,            //升级播报
	PassLevel,          //过关
    WindowEatGold,      //界面吃到金币
    PassLevelSkin,      //解锁皮肤
}

/// <summary>
/// 特殊音效
/// </summary>
public enum SpecialSoundType
{
	Drifting_Forward = 0,    //直行漂移
	Drifting_Right,          //转弯漂移
	EatBuff_AS,				 //集气泡音效
}

/// <summary>
/// 摄像机状态
/// </summary>
public enum CameraStatus
{
    Idle = 0,
    SetOut,
    PlayGame,
    End,
    Die,
}

/// <summary>
/// 游戏状态
/// </summary>
public enum GameState
{
    Guide = 0,
    Normal,
}

/// <summary>
/// 角色状态
/// </summary>
public enum PlayerState
{
    Alive = 0,
    Die,
}

/// <summary>
/// 移动状态
/// </summary>
public enum MoveState
{
    Right = 0,
    Forward,
}

/// <summary>
/// 道路类型
/// </summary>
public enum RoadType
{
    Forward = 0,
    Right,
}

/// <summary>
/// 墙的类型
/// </summary>
public enum BoardType
{
    Null = 0,
    Normal,
    Break,
    CenterPoint,
    LeftPoint,
    RightPoint,
    Concave,
    Raised,
    End,
}


/// <summary>
/// 玩家瞬间加速类型
/// </summary>
public enum BuffType
{
    /// <summary>
    /// Starts at 1, so the default 0 is not a valid buff.
    /// </summary>
    Coin = 1,
    CutSpeed,
    AddSpeed,
}

/// <summary>
/// 玩家类型
/// </summary>
public enum PlayerType
{
    Player = 0,
    AI,
}

/// <summary>
/// 广告回调事件
/// </summary>
public enum EventCode
{
    /// <summary>
    /// Keys used to route ad results to the dialog that registered for them.
    /// </summary>
    revive = 0,
    doubleAward_df,
    doubleAward_re,
    freeSkin,
    freeGold,
    signDoubleGold,
	freeLevelUp_ac,
	freeLevelUp_sp,
}

/// <summary>
/// 广告位置
/// </summary>
public enum AdLocation
{
    /// <summary>
    /// Starts at 1, unlike EventCode, so the two enums' numbers don't line up.
    /// </summary>
    PlayGame = 1,
    Revive,
    DoubleAward_df,
    DoubleAward_re,
    FreeGold,
    FreeSkin,
    ExitGame,
    Defaute,
    SignDoubleGold,
    FreeLevelUp_ac,
    FreeLevelUp_sp,
}

/// <summary>
/// 音乐分类
/// </summary>
public enum BgMusicType
{
    None = 0,
    PlayGame,
}

public enum GetSkinType
{
    /// <summary>
    /// Starts at 1, so the default 0 matches no acquisition type.
    /// </summary>
    Gold = 1,
    LevelUp,
    Advertisement,
}

public enum LevelUpType
{
	Accelerate = 0,//加速
	Speed,//速度
}

public enum AwardType
{
    Gold = 0,
    Skin,
}
