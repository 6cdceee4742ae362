/// <summary>
/// Static store of game settings with no logic of its own: identifiers and endpoints are constants,
/// while coin costs, rewards, share limits and ad timings are mutable statics that other code can
/// read or change at run time.
/// </summary>
public class GameConfig
{   
    // 版本号
    public const string VERSION = "v0.3.5.03";
    // 渠道号
    public const string CHANNEL = "pc";
    // 平台版本
    public static string platform = "android";
    // 分享链接
    public const string SHARE_URL = "";
    // 服务器URL
    public const string SERVER_URL = "http://localhost:8000";
    // 支付回调接口
    public const string PAY_CALL_BACK = SERVER_URL+"/pay/bjzl";

    // 提示消耗
    public static int[] hintCostArr = new int[3]{5, 20, 50};
    // 跳关消耗
    public static int jumpLevelCost = 100;
    //通关奖励
    public static int levelRewardMoney = 20;
    //激励视频金额
    public static int rewardedVideoMoney = 30;
    //分享奖励
    public static int shareMoney = 10;
    //最大分享次数
    public static int shareMaxCount = 10;

    public static int showADRechargeTimes = 6;

    //广告展示顺序 
    public static string[] showSequence = new string[]{"BC", "AD", "AD", "GL", "AD", "AD", "XS", "AD", "AD", "GS", "AD", "AD", "BC", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "BC", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "BC", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "BC", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD", "AD"};

    /// <summary>
    /// Copied into SDKManager.instance.countdown when ShenMiWindow plays a video with playType
    /// "mfjb"; ShenMiButton then shows the countdown as, for example, "30s" and stays in "wait"
    /// until it reaches 0.
    /// </summary>
    public static int countdownTime = 30;
    public static int rewardGLCount = 200;
    public static int rewardGSCount = 500;
}
