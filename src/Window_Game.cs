using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The game screen: opens a level with the bag, runs its time limit on the pointer and opens the
/// level's pop-ups.
/// </summary>
public class Window_Game : WindowBase
{
    /// <summary>
    /// The pointer of the time limit; its tween ends the level's time.
    /// </summary>
    public Transform m_PointerTrans;
    public RectTransform m_UITopTrans;
    public int m_LevelMax = 25;

    public LevelBase m_LevelNow { get; private set; }
    public int m_LevelIndex { get; private set; }

    Window_Bag m_WindowBag;
    Dictionary<string, PopBase> m_Pops = new Dictionary<string, PopBase>();

    public void OpenLevel(int index)
    {
        CloseLevelNow();
        m_WindowBag = WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        m_LevelIndex = index;
        var prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "Level" + index);
        m_LevelNow = Instantiate(prefab, transform).GetComponent<LevelBase>();
        m_LevelNow.Init();
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLevelNow, index.ToString());

        m_PointerTrans.localRotation = Quaternion.Euler(0, 0, 0);
        m_PointerTrans.DOLocalRotate(new Vector3(0, 0, -360), AppConst.LevelTime, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear).OnComplete(m_LevelNow.TimeFinish);
    }

    /// <summary>
    /// Stops the time limit and removes the level with its pop-ups.
    /// </summary>
    public void CloseLevelNow()
    {
        m_PointerTrans.DOKill();
        foreach (var pop in m_Pops.Values)
        {
            pop.gameObject.SetActive(false);
        }
        m_Pops.Clear();
        if (m_LevelNow != null)
        {
            Destroy(m_LevelNow.gameObject);
            m_LevelNow = null;
        }
    }

    public void BackMain()
    {
        CloseLevelNow();
        m_WindowBag.OnClose();
    }

    /// <summary>
    /// Loads the pop-up of that name once per level, then shows it.
    /// </summary>
    public T OpenPop<T>(string name) where T : PopBase
    {
        PopBase pop;
        if (!m_Pops.TryGetValue(name, out pop))
        {
            var prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, name);
            pop = Instantiate(prefab, m_LevelNow.transform).GetComponent<T>();
            m_Pops.Add(name, pop);
            pop.Init();
        }
        pop.gameObject.SetActive(true);
        return (T)pop;
    }

    public void ClosePop(string name)
    {
        PopBase pop;
        if (m_Pops.TryGetValue(name, out pop))
        {
            pop.gameObject.SetActive(false);
        }
    }
}
