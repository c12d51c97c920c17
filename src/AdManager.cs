/*
 * Shows ByteDance ads, with Unity Ads as the fallback for interstitial and rewarded videos, and
 * pauses the game around them. ByteDance callbacks only push an event into m_ByteDanceInfo. Update
 * drains that queue each frame and does the window, retry, pause and reward work there. Load
 * failures are retried after a delay that doubles per failure up to 60 s, and the delays go back
 * to 3 s once the lack-network window sees the connection return. Init must run before the Show
 * methods, since it computes the banner size and starts every load, and m_ShowPause decides
 * whether a pause really mutes sound and stops time.
 */
using ByteDanceLib;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class AdManager : MonoBehaviour
{
    private enum ByteDanceInfo
    { BannerLoadFailed, InterLoadFailed, RewrdLoadFailed, VideoStart, VideoClose, Reward, SplashClose }
    /// <summary>
    /// Set only by Instance, which adds the component to GameManager's game object on first access.
    /// </summary>
    static AdManager m_Instance;
    /// <summary>
    /// Events from the ad callbacks, handled in arrival order by Update; a single reward-video
    /// close can push two events, Reward then VideoClose.
    /// </summary>
    private Queue<ByteDanceInfo> m_ByteDanceInfo = new Queue<ByteDanceInfo>();
    /// <summary>
    /// The caller's reward action; Update clears it after its first call, so a ByteDance reward
    /// followed by the close pays out once.
    /// </summary>
    private Action m_RewardVideoFinish;

    private int m_ByteDanceBannerDelayTime = 3;         //用于请求字节Banner广告失败后，多次请求时的时间递增（秒）
    private int m_ByteDanceRewardDelayTime = 3;         //用于请求字节激励广告失败后，多次请求时的时间递增（秒）
    private int m_ByteDanceVideoDelayTime = 3;          //用于请求字节Inter广告失败后，多次请求时的时间递增（秒）
    private Vector2 m_ByteDanceBannerSize;              //由于屏幕超高，请求Banner居中保证正常显示，会调整大小

    /// <summary>
    /// 广告管理者
    /// </summary>
    public static AdManager Instance
    {
        get
        {
            if (m_Instance == null) m_Instance = GameManager.Instance.gameObject.AddComponent<AdManager>();
            return m_Instance;
        }
    }

    /// <summary>
    /// 长时间在前台运行，结束暂停状态
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator DelayPauseCoroutine(float time)
    {
        // Real time is used so the wait still ends while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(time);
        m_ShowPause = true;
    }

    /// <summary>
    /// 切换前台后长时间运行，结束暂停状态
    /// </summary>
    /// <param name="time"></param>
    public void DelayPause(int time)
    {
        // Stopping by the same string name restarts the countdown instead of running two; Unity
        // can only stop a coroutine by name if it was started by name.
        StopCoroutine("DelayPauseCoroutine");
        StartCoroutine("DelayPauseCoroutine", time);
        // Until the countdown ends, PauseGame(true) returns early, so switching away and back in
        // that span neither mutes nor freezes the game.
        m_ShowPause = false;
    }

    /// <summary>
    /// Gate for PauseGame(true): ShowInter, ShowRewardAd and the DelayPause countdown set it, and
    /// DelayPause clears it.
    /// </summary>
    internal bool m_ShowPause;

    private void OnApplicationPause(bool pauseStatus)
    {
        PauseGame(pauseStatus);
    }

    private void PauseGame(bool value)
    {
        if (value)
        {
            // No pause while the loading background catches raycasts or while m_ShowPause is
            // false; unpausing has no such check, so it always restores sound and time.
            if (UIRoot.Instance.m_LoadingBG.raycastTarget || !m_ShowPause)
                return;
            SoundManager.Instance.Mute(true);
            Time.timeScale = 0;
        }
        else
        {
            SoundManager.Instance.Mute(false);
            Time.timeScale = 1;
        }
    }

    private void Update()
    {
        lock (m_ByteDanceInfo)
        {
            while (m_ByteDanceInfo.Count > 0)
            {
                switch (m_ByteDanceInfo.Dequeue())
                {
                    case ByteDanceInfo.SplashClose:
                        WindowManager.Instance.OpenWindow<Window_Game>(WindowName.Window_Game);
                        break;

                    case ByteDanceInfo.BannerLoadFailed:
                        // The retry waits the current delay, then the delay doubles: 3, 6, 12, 24,
                        // 48, then 96 is clamped to 60, and it stays 60 after that.
                        CoroutineManager.Instance.DelayRealTime(m_ByteDanceBannerDelayTime, () =>
                        {
                            ByteDanceManager.LoadBanner(AppConst.ByteDanceMedID, (int)m_ByteDanceBannerSize.x, (int)m_ByteDanceBannerSize.y);
                        });
                        m_ByteDanceBannerDelayTime = Mathf.Clamp(m_ByteDanceBannerDelayTime * 2, m_ByteDanceBannerDelayTime, 60);
                        break;

                    case ByteDanceInfo.InterLoadFailed:
                        // Same doubling back-off as the banner, with its own counter, so failures
                        // of one ad type never lengthen another's wait.
                        CoroutineManager.Instance.DelayRealTime(m_ByteDanceVideoDelayTime, () =>
                        {
                            ByteDanceManager.LoadInterVideo(AppConst.ByteDanceInterID, 1);
                        });
                        m_ByteDanceVideoDelayTime = Mathf.Clamp(m_ByteDanceVideoDelayTime * 2, m_ByteDanceVideoDelayTime, 60);
                        break;

                    case ByteDanceInfo.RewrdLoadFailed:
                        CoroutineManager.Instance.DelayRealTime(m_ByteDanceRewardDelayTime, () =>
                        {
                            ByteDanceManager.LoadRewardVideo(AppConst.ByteDanceRewardVideoID, 1);
                        });
                        m_ByteDanceRewardDelayTime = Mathf.Clamp(m_ByteDanceRewardDelayTime * 2, m_ByteDanceRewardDelayTime, 60);
                        break;

                    case ByteDanceInfo.VideoStart:
                        PauseGame(true);
                        break;

                    case ByteDanceInfo.VideoClose:
                        PauseGame(false);
                        break;

                    case ByteDanceInfo.Reward:
                        // Cleared after the call, so when OnByteDanceReward and the reward video's
                        // close both queue Reward, the second finds null and pays nothing.
                        if (m_RewardVideoFinish != null)
                        {
                            m_RewardVideoFinish.Invoke();
                            m_RewardVideoFinish = null;
                        }
                        break;
                }
            }
        }

        //如果没网就一直检测，有网立马显示内容
        if (Application.internetReachability == NetworkReachability.NotReachable && GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLevelNow, "").ToInt() >= 2)
        {
            // If the lack-network window is already open, it is only moved to the top of its
            // siblings and Update returns, so it is not opened again every frame.
            Window_CW window_CW = WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW);
            if (window_CW != null && window_CW.gameObject.activeInHierarchy)
            {
                window_CW.transform.SetAsLastSibling();
                return;
            }
            // The callback given to ShowLackNet does nothing while still offline; once online it
            // resets the three retry delays.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowLackNet(() =>
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    return;
                }
                else
                {
                    // Back online, retry delays start again at 3 s, so the back-off runs from
                    // its start.
                    m_ByteDanceBannerDelayTime = m_ByteDanceRewardDelayTime = m_ByteDanceVideoDelayTime = 3;
                    return;
                }
            }
            );
        }
    }

    /// <summary>
    /// 广告初始化
    /// </summary>
    public void Init()
    {
        ByteDanceManager.Init(AppConst.ByteDanceAppID);

        // The banner scales inversely with the screen's shorter side in inches: 1080x2340 at 440
        // dpi gives about 2.45 in, so 720/2.45 and 600/2.45 truncate to 293x244.
        const int idealWidth = 720, idealHeight = 600;
        float minScreenLength = Mathf.Min(Screen.width / Screen.dpi, Screen.height / Screen.dpi);
        m_ByteDanceBannerSize = new Vector2((int)(idealWidth / minScreenLength), (int)(idealHeight / minScreenLength));

        // The banner load reads m_ByteDanceBannerSize, so the size has to be computed before this
        // call.
        LoadByteDanceAD();                     //加载字节广告
        Advertisement.Initialize(AppConst.UnityAdId);   //unity广告初始化
    }

    /// <summary>
    /// 加载广告
    /// </summary>
    private void LoadByteDanceAD()
    {
        ByteDanceManager.LoadSplash(AppConst.ByteDanceSplashID);
        ByteDanceManager.LoadRewardVideo(AppConst.ByteDanceRewardVideoID, 1);
        ByteDanceManager.LoadInterVideo(AppConst.ByteDanceInterID, 1);
        ByteDanceManager.LoadBanner(AppConst.ByteDanceMedID, (int)m_ByteDanceBannerSize.x, (int)m_ByteDanceBannerSize.y);
    }

    /// <summary>
    /// 展现banner
    /// </summary>
    public void ShowBanner()
    {
        ByteDanceManager.ShowBanner(AppConst.ByteDanceMedID);
    }

    /// <summary>
    /// 隐藏banner
    /// </summary>
    public void HideBanner()
    {
        ByteDanceManager.HideBanner(AppConst.ByteDanceMedID);
    }

    /// <summary>
    /// 展现插屏
    /// </summary>
    public bool ShowInter()
    {
        // Interstitials are skipped until the stored PassLevelCount reaches 3.
        if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, "PassLevelCount", "").ToInt() < 3) return false;
        // ByteDance is tried first; Unity Ads is used only when ByteDance did not show and the
        // Unity placement is ready, otherwise false is returned and nothing is changed.
        if (!ByteDanceManager.ShowInter(AppConst.ByteDanceInterID))
        {
            if (Advertisement.IsReady(AppConst.UnityInterPlaceId))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleInterResult;
                Advertisement.Show(AppConst.UnityInterPlaceId, options);
            }
            else
            {
                return false;
            }
        }
        // Reached only when one of the networks showed an ad: this enables the pause gate so the
        // ad's VideoStart can freeze the game, and the stored pass count is cleared.
        m_ShowPause = true;
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "PassLevelCount", string.Empty);
        return true;
    }

    /// <summary>
    /// 展现激励视频广告
    /// </summary>
    public void ShowRewardAd(Action FinishCallBack = null)
    {
        // Same fallback order as ShowInter: ByteDance first, then a ready Unity placement.
        if (!ByteDanceManager.ShowReward(AppConst.ByteDanceRewardVideoID))
        {
            if (Advertisement.IsReady(AppConst.UnityRewardPlaceId))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleRewardResult;
                Advertisement.Show(AppConst.UnityRewardPlaceId, options);
            }
            else
            {
                // With neither network ready, the player sees the lack-ad window and the callback
                // is never stored, so no reward can be paid.
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowLackAD();
                return;
            }
        }
        m_ShowPause = true;
        // Paid later, by Update for ByteDance or by HandleRewardResult for Unity Ads.
        m_RewardVideoFinish = FinishCallBack;
    }

    /// <summary>
    /// Every outcome resumes the game; the result itself changes nothing else.
    /// </summary>
    public void HandleInterResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                PauseGame(false);
                break;

            case ShowResult.Skipped:
                PauseGame(false);
                break;

            case ShowResult.Failed:
                PauseGame(false);
                break;
        }
    }

    /// <summary>
    /// Only Finished pays the reward; skipping or failing just resumes. The stored callback is not
    /// cleared in this method.
    /// </summary>
    public void HandleRewardResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                PauseGame(false);
                if (m_RewardVideoFinish != null) m_RewardVideoFinish();
                break;

            case ShowResult.Skipped:
                PauseGame(false);
                break;

            case ShowResult.Failed:
                PauseGame(false);
                break;
        }
    }

    /// <summary>
    /// The ByteDance callbacks from here on only enqueue; codeId is ignored except in
    /// OnByteDanceVideoClose.
    /// </summary>
    public void OnByteDanceBannerLoadFailed(string codeId)
    {
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.BannerLoadFailed);
    }

    public void OnByteDanceInterVideoLoadFailed(string codeId)
    {
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.InterLoadFailed);
    }

    public void OnByteDanceRewardVideoLoadFailed(string codeId)
    {
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.RewrdLoadFailed);
    }

    public void OnByteDanceVideoStart(string codeId)
    {
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.VideoStart);
    }

    public void OnByteDanceVideoClose(string codeId)
    {
        // A reward video's close also queues Reward ahead of VideoClose, so the reward is paid on
        // close even if OnByteDanceReward never fired.
        if(codeId.Equals(AppConst.ByteDanceRewardVideoID))
        {
            m_ByteDanceInfo.Enqueue(ByteDanceInfo.Reward);
        }
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.VideoClose);
    }

    public void OnByteDanceReward(string codeId)
    {
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.Reward);
    }

    public void OnByteDanceSplashClose(string codeId)
    {
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.SplashClose);
    }
}
