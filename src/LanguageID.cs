/// <summary>
/// Numbers text identifiers in blocks: buttons from 100, purchase texts from 200 and game texts
/// from 300. Unassigned members count on from the block base, so TxtAppraise is 207 and GameLucky
/// is 313.
/// </summary>
public enum LanguageID
{
    // 按钮
    BtnLanguage = 100,
    BtnOK,
    BtnCancel,
    BtnGetHint,
    BtnRemoveAD,
    BtnRestorePurchase,

    // 购买
    TxtPurchaseSuccess = 200,
    TxtPurchaseFailed,
    TxtRestoreSuccess,
    TxtRestoreFailed,
    TxtWatchAD,
    TxtLackAD,
    TxtLackNet,

    TxtAppraise,

    // Game
    GameSuccess1  = 300,
    GameFailed1,
    GameTarget,
    GameRestart,
    GameOther,
    GameMoreGame,
    GameLevelName,
    GameLackAchieve,
    GameNext,
    GameAchieve,
    GameGuide,
    GameSuccess2,
    GameFinish,

    GameLucky
}
