using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A slot of the bag: a tap selects it, a drag takes it out; Clear hands it back to the bag's pool.
/// </summary>
public class BagItem : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler
{
    public Image m_Icon;
    /// <summary>
    /// Shown while the slot is selected.
    /// </summary>
    public GameObject m_SelectGo;

    public ItemInfo m_Info { get; private set; }
    Window_Bag m_WindowBag;

    public void Init(Window_Bag windowBag)
    {
        m_WindowBag = windowBag;
    }

    public void Refresh(ItemInfo info)
    {
        m_Info = info;
        m_Icon.sprite = info.m_Sprite;
        gameObject.SetActive(true);
        UnSelect();
        m_WindowBag.m_BusyItems.Add(this);
    }

    public void Select()
    {
        m_SelectGo.SetActive(true);
    }

    public void UnSelect()
    {
        m_SelectGo.SetActive(false);
    }

    public void Clear()
    {
        m_WindowBag.m_BusyItems.Remove(this);
        m_WindowBag.m_FreeItems.Push(this);
        gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        m_WindowBag.SelectItem(this);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_WindowBag.DragStart(this);
    }

    public void OnDrag(PointerEventData eventData)
    {
    }
}
