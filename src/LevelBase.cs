using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A level: its recipes, its step, its achievements and its end, which stops the time limit and
/// opens the result window after a delay unless the level has been closed meanwhile.
/// </summary>
public class LevelBase : MonoBehaviour
{
    public CombinationInfo[] m_Combinations;
    [NonSerialized] public int m_StepNow;

    protected Window_Game m_WindowGame;
    protected Window_Bag m_WindowBag;
    int m_LevelIndex;

    public virtual void Init()
    {
        m_WindowGame = WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game);
        m_WindowBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        m_LevelIndex = m_WindowGame.m_LevelIndex;
    }

    public void GetAchieve(int index)
    {
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "Achieve" + m_LevelIndex + "_" + index, true.ToString());
    }

    public void Success(int score = 1, int star = 1, float delayTime = 0, Action callback = null)
    {
        m_WindowGame.m_PointerTrans.DOKill();
        StartCoroutine(ShowResult(1, score, star, delayTime, callback));
    }

    public void Failed(int score = 0, int star = 0, float delayTime = 0, Action callback = null)
    {
        m_WindowGame.m_PointerTrans.DOKill();
        StartCoroutine(ShowResult(0, score, star, delayTime, callback));
    }

    /// <summary>
    /// Time is up: the level fails.
    /// </summary>
    public virtual void TimeFinish()
    {
        Failed(0, 0, 2);
    }

    /// <summary>
    /// A coroutine of the level, so a level closed before the delay ends shows nothing.
    /// </summary>
    IEnumerator ShowResult(int panelType, int score, int star, float delayTime, Action callback)
    {
        yield return new WaitForSeconds(delayTime);
        WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).ShowResult(panelType, star, panelType + score);
        if (callback != null) callback();
    }
}

/// <summary>
/// A recipe of a level: the items that combine, which of them are used up, and the result.
/// </summary>
[Serializable]
public class CombinationInfo
{
    public string[] m_ItemName;
    public bool[] m_Destroy;
    public string m_CombinationItemName;
}
