using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs delayed calls for classes that are not MonoBehaviours, or that may be hidden meanwhile.
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    static CoroutineManager m_Instance;

    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null) m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            return m_Instance;
        }
    }

    /// <summary>
    /// Calls back after the given seconds of real time, so it fires while Time.timeScale is 0.
    /// </summary>
    public void DelayRealTime(float time, Action callback)
    {
        StartCoroutine(DelayRealTimeCoroutine(time, callback));
    }

    /// <summary>
    /// Calls back on the next frame.
    /// </summary>
    public void DelayFrame(Action callback)
    {
        StartCoroutine(DelayFrameCoroutine(callback));
    }

    IEnumerator DelayRealTimeCoroutine(float time, Action callback)
    {
        yield return new WaitForSecondsRealtime(time);
        if (callback != null) callback();
    }

    IEnumerator DelayFrameCoroutine(Action callback)
    {
        yield return null;
        if (callback != null) callback();
    }
}
