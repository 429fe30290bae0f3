/// <summary>
/// 建筑类型，值与Building.csv的Type一致
/// </summary>
public enum BuildingType
{
    None = 0,
    UpHp = 1,                       // 提升生命
    UpAttack = 2,                   // 提升攻击
    UpMomentum = 3,                 // 提升气势
    RecoverHp = 4,                  // 恢复生命
    LowerFightAgeProbability = 5,   // 降低斗龄消耗概率
}

/// <summary>
/// 任务状态
/// </summary>
public enum TaskStatus
{
    Pending,        // 进行中
    Complete,       // 已完成
    GetReward,      // 已领取奖励
}

/// <summary>
/// 任务类型，值与Task.csv的TaskType一致
/// </summary>
public enum TaskType
{
    CatchCricket = 1,           // 捕捉蛐蛐
    Gamelevel = 2,              // 通关关卡
    SellCricket = 3,            // 售卖蛐蛐
    UpgradeBuildLevel = 4,      // 升级建筑
}

/// <summary>
/// 战斗结果
/// </summary>
public enum FightCricketResult
{
    None = 0,       // 未决出
    Win,
    Lose,
}

/// <summary>
/// 广告类型
/// </summary>
public enum AdType
{
    REWARD,         // 激励视频
}

/// <summary>
/// 广告关闭类型
/// </summary>
public enum AdCloseType
{
    FINISHED,       // 播放完成
    CLOSE,          // 跳过
    LOAD_FAILED,    // 加载失败
}

/// <summary>
/// 启动初始化流程埋点步骤
/// </summary>
public enum DataGameInitSetp
{
    Open = 1,       // 打开App
    InitTime,       // 初始化时间
    LoadData,       // 加载配置文件
    LoadRes,        // 加载资源
    LoadSaveData,   // 加载用户存档
    EnterMain,      // 进入主界面
}

/// <summary>
/// QTE点击类型
/// </summary>
public enum QteClickType
{
    None = 0,
    Click,          // 单击
    Batter,         // 连击
}

/// <summary>
/// QTE得分，值即分数
/// </summary>
public enum QteClickScoreIndex
{
    None = 0,
    One = 1,
    Three = 3,
}

/// <summary>
/// 飞虫状态
/// </summary>
public enum FlyStatus
{
    Idle,
    Fly,
    FlyAway,
}

/// <summary>
/// 引导命令
/// </summary>
public enum GuideCommand
{
    None = 0,
    Click,          // QTE单击
    Batter,         // QTE连击
}

/// <summary>
/// 引导类型
/// </summary>
public enum GuideType
{
    Click,          // 点击
    Dialogue,       // 对话
    Draw,           // 连线
}

/// <summary>
/// 引导形状(高亮区域)
/// </summary>
public enum GuideShape
{
    Rect,           // 矩形
    Circle,         // 圆形
    Roundness,      // 圆形
}

/// <summary>
/// 引导提示位置
/// </summary>
public enum GuidePosition
{
    Center,
    Top,
    Bottom,
}

/// <summary>
/// 关闭引导面板的方式
/// </summary>
public enum GuideContinueType
{
    ClickAll,               // 点击全屏
    ClickGuideElement,      // 点击高亮元素
}
