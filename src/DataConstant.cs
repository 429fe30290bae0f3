/// <summary>
/// Shared string constants in three groups by prefix: Gold_ labels naming where gold comes from or
/// goes, AdPosition_ labels, and ButtonType_ labels for buttons. The fields are public static but
/// neither readonly nor const, so any code can reassign them at runtime; each starts from its
/// initializer.
/// </summary>
public class DataConstant
	{
		public static string Gold_LevelReward = "关卡奖励";

		public static string Gold_HomeReward = "家园收益";

		public static string Gold_AdReward = "广告奖励";

		public static string Gold_LoginReward = "签到奖励";

		public static string Gold_TaskReward = "任务奖励";

		public static string Gold_SellReward = "售卖奖励";

		public static string Gold_LevelProgressReward = "章节进度奖励";

		public static string Gold_IllustratedBookReward = "图鉴奖励";

		public static string Gold_UnlockSellPosition = "解锁摊位";

		public static string Gold_UpgradeBuild = "升级建筑";

		public static string Gold_CatchCricket = "抓捕蛐蛐";

		/// <summary>
		/// In each AdPosition_ value, an underscore splits a category from a detail, and the same
		/// category text repeats across several entries.
		/// </summary>
		public static string AdPosition_HomeReward = "多倍奖励_家园收益双倍";

		public static string AdPosition_AdBoxReward = "每日任务_广告宝箱";

		public static string AdPosition_FreeCatch = "解锁物品_免费抓蛐蛐";

		public static string AdPosition_CatchTime = "解锁物品_延长抓蛐蛐时间";

		public static string AdPosition_SuperCatch = "解锁物品_超级虫笼";

		public static string AdPosition_QuickSell = "加速_一键出售";

		public static string AdPosition_AddPower = "解锁物品_鼓舞士气";

		public static string AdPosition_RecoverAge = "解锁物品_恢复斗龄";

		public static string AdPosition_LevelReward = "多倍奖励_关卡奖励三倍";

		public static string ButtonType_Match = "去比赛";

		public static string ButtonType_CatchCricket_CaoCong = "抓蛐蛐_草丛";

		public static string ButtonType_CatchCricket_YeWai = "抓蛐蛐_野外";

		public static string ButtonType_CatchCricket_XiBian = "抓蛐蛐_溪边";

		public static string ButtonType_CatchCricket_ShanLin = "抓蛐蛐_山林";

		public static string ButtonType_Task = "任务";

		public static string ButtonType_CricketList = "蛐蛐谱";

		public static string ButtonType_UpgradeBuild = "家园改造";

		public static string ButtonType_Sell = "典当摊";

		public static string ButtonType_SignIn = "签到";
	}
