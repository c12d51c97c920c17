/// <summary>
/// The game's constants: save file and keys, links, ad ids and times. Ids and links are the
/// project's own placeholders.
/// </summary>
public static class AppConst
{
    public const string GameGlobalFile = "GameGlobal";
    public const string KeyLevelNow = "LevelNow";
    public const string KeyShake = "Shake";
    public const string KeySoundBGM = "SoundBGM";
    public const string KeySoundEffect = "SoundEffect";
    public const string KeyTipAD = "TipAD";
    public const string KeyAppraise = "Appraise";

    public const string LikeUrl = "https://example.com/store";
    public const string SpecialUrl = "https://example.com/special";

    public const string ByteDanceAppID = "bytedance-app";
    public const string ByteDanceMedID = "bytedance-banner";
    public const string ByteDanceInterID = "bytedance-inter";
    public const string ByteDanceRewardVideoID = "bytedance-reward";
    public const string ByteDanceSplashID = "bytedance-splash";
    public const string UnityAdId = "unity-game";
    public const string UnityInterPlaceId = "video";
    public const string UnityRewardPlaceId = "rewardedVideo";

    /// <summary>
    /// Seconds of the result text's drop animation.
    /// </summary>
    public const float ResultTweenerTime = 2f;

    /// <summary>
    /// Seconds a level may take; the ground of Levels 5 to 7 scrolls for as long.
    /// </summary>
    public const float LevelTime = 30f;
}
