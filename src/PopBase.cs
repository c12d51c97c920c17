using UnityEngine;

/// <summary>
/// A pop-up of a level, opened by its BagPop item.
/// </summary>
public class PopBase : MonoBehaviour
{
    protected LevelBase m_LevelNow;

    public virtual void Init()
    {
        m_LevelNow = WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game).m_LevelNow;
    }
}
