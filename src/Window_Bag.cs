/*
 * Runs an inventory panel made of pooled BagItem slots under a content rect, plus pooled floating
 * Image copies that carry an item's icon from the pointer to its slot when it is gained, or under
 * the pointer while it is dragged. When an item lands, the current level's combination recipes are
 * checked. A complete recipe deletes its flagged ingredients and grants the result without
 * animation, which checks the recipes again. Selection, dragging and the caption text all hang on
 * m_SelectedItem, and BagPop items open or close a popup in the game window as they are selected
 * or removed.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Bag : WindowBase
{
    public Text m_BagText;
    public RectTransform m_ContentTrans;
    public GameObject m_BagItemPrefab;
    /// <summary>
    /// Slots currently holding items; HasItem, DeleteItem and ClearBag search this list by item
    /// name.
    /// </summary>
    internal List<BagItem> m_BusyItems = new List<BagItem>();
    internal Stack<BagItem> m_FreeItems = new Stack<BagItem>();
    /// <summary>
    /// Pool of floating icon images; DragEnd and the end of a Floating tween push images back here
    /// for AddFloating to reuse.
    /// </summary>
    private Stack<Image> m_Floating = new Stack<Image>();
    public BagItem m_SelectedItem { get; private set; }
    /// <summary>
    /// Set when a drag starts and cleared on any left mouse release, whether or not an item was
    /// being dragged.
    /// </summary>
    public bool m_IsDraged { get; private set; }
    public bool m_IsDragItemNow { get; private set; }
    private Image m_DragFloating;
    private Tweener m_OpenTweener;
    private Window_Game m_WindowGame;
    public override void Init()
    {
        base.Init();
        // Raises the panel by UIRoot's top offset before the tween is built, so the tween ends at
        // this shifted position.
        m_FullScreenSizeTrans[0].anchoredPosition = new Vector2(0, m_FullScreenSizeTrans[0].anchoredPosition.y + UIRoot.Instance.m_UpPos);
        // From() makes the panel slide in from y = -1000 to its current position. Turning off
        // auto-kill and pausing keeps the tween alive, so OnOpen can replay it with Restart.
        m_OpenTweener = m_FullScreenSizeTrans[0].DOAnchorPosY(-1000, 0.5f).From()
            .SetEase(Ease.OutBack).SetAutoKill(false).Pause();
        m_WindowGame = WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        // Every opening starts with an empty bag and no selection.
        ClearBag();
        m_OpenTweener.Restart();
    }

    private void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            m_IsDraged = false;
            if (m_IsDragItemNow)
            {
                // A drag ends on release of the left button, and the item is then selected.
                DragEnd();
            }
        }
        if (m_IsDragItemNow)
        {
            // The floating icon follows the pointer, then is nudged 30 units left and 30 up so it
            // sits off the cursor.
            m_DragFloating.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            m_DragFloating.rectTransform.anchoredPosition = m_DragFloating.rectTransform.anchoredPosition + new Vector2(-30, 30);
        }
    }

    public void DragStart(BagItem item)
    {
        m_IsDraged = true;
        // A drag still running is ended first, so its floating image goes back to the pool before
        // a new one is taken.
        if (m_IsDragItemNow)
        {
            DragEnd();
        }
        if (m_SelectedItem != null)
        {
            m_SelectedItem.UnSelect();
        }
        m_SelectedItem = item;
        // The slot is hidden while its floating copy stands in for it under the pointer.
        item.gameObject.SetActive(false);
        m_DragFloating = AddFloating(item.m_Info);
        m_IsDragItemNow = true;
        m_BagText.text = LanguageManager.Instance.GetLanguage(item.m_Info.m_ItemName);
    }

    /// <summary>
    /// Expects m_SelectedItem and m_DragFloating to be set; every caller shown checks
    /// m_IsDragItemNow first.
    /// </summary>
    public void DragEnd()
    {
        UIRoot.Instance.ShowClickEffect();
        m_SelectedItem.gameObject.SetActive(true);
        m_SelectedItem.Select();
        m_DragFloating.enabled = false;
        m_Floating.Push(m_DragFloating);
        m_DragFloating = null;
        m_IsDragItemNow = false;
    }

    public void SelectItem(BagItem Item)
    {
        var nowInfo = Item.m_Info;
        // With nothing selected, a BagPop item opens its popup and then becomes selected below.
        if (m_SelectedItem == null)
        {
            if (nowInfo.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(Item.m_Info);
            }
        }
        else
        {
            m_SelectedItem.UnSelect();
            // Clicking the selected item again toggles it off: its popup is closed, the selection
            // is cleared, and the method returns early.
            if (m_SelectedItem == Item)
            {
                if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                {
                    m_WindowGame.ClosePop(m_SelectedItem.m_Info.m_ItemName);
                }
                m_SelectedItem = null;
                m_BagText.text = string.Empty;
                return;
            }
            else
            {
                // Selecting a different item only opens a popup for the new one; the old item was
                // already unselected above.
                if (nowInfo.m_ItemType == ItemType.BagPop)
                {
                    OpenBagPop(nowInfo);
                }
            }
        }
        m_SelectedItem = Item;
        m_SelectedItem.Select();
        m_BagText.text = LanguageManager.Instance.GetLanguage(Item.m_Info.m_ItemName);
    }

    public void UnSelectItem()
    {
        // Assumes an item is selected; m_SelectedItem is dereferenced without a check.
        m_SelectedItem.UnSelect();
        m_SelectedItem = null;
        m_BagText.text = string.Empty;
    }


    public void GetItem(string itemName, bool isFloat = true)
    {
        //addItem
        var newItem = AddBagItem();
        // Slot data is built from the Items data file entry for itemName.
        newItem.Refresh(new ItemInfo(GameDataManager.GetData(DataFile.Items, itemName)));
        if (isFloat)
        {
            Floating(newItem);
        }
        else
        {
            // Without the fly-in, the icon shows at once and combinations are checked right away.
            // Combination uses this path for its products, so chains of recipes resolve in one
            // call.
            newItem.m_Icon.enabled = true;
            Combination(newItem.m_Info.m_ItemName);
        }
    }

    public void DeleteItem(string ItemName)
    {
        // Only the first slot with a matching name is removed.
        var deleteItem = m_BusyItems.Find((bagItem) => bagItem.m_Info.m_ItemName.Equals(ItemName));
        if (deleteItem != null)
        {
            if (deleteItem.m_Info.m_ItemType == ItemType.BagPop)
            {
                m_WindowGame.ClosePop(ItemName);
            }
            if (m_SelectedItem == deleteItem)
            {
                // A drag is ended before unselecting, so the floating image is returned and the
                // hidden slot is shown again.
                if (m_IsDragItemNow)
                {
                    DragEnd();
                }
                deleteItem.UnSelect();
                m_SelectedItem = null;
                m_BagText.text = string.Empty;
            }
            deleteItem.Clear();
        }

    }

    public bool HasItem(string itemName)
    {
        var item = m_BusyItems.Find((bagItem) => bagItem.m_Info.m_ItemName.Equals(itemName));

        if (item == null)
        {
            return false;
        }
        return true;
    }

    public bool IsSelect(string ItemName)
    {
        if (m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(ItemName))
        {

            return true;
        }
        return false;
    }

    public void Combination(string itemName)
    {
        //判断合成
        if (m_WindowGame.m_LevelNow == null)
        {
            return;
        }
        // For each recipe that names itemName, every ingredient must be present. If any is
        // missing, the break leaves the j loop and moves on to the next recipe.
        for(int i = 0; i < m_WindowGame.m_LevelNow.m_Combinations.Length; i++)
        {
            for(int j = 0; j < m_WindowGame.m_LevelNow.m_Combinations[i].m_ItemName.Length; j++)
            {

                if (m_WindowGame.m_LevelNow.m_Combinations[i].m_ItemName[j].Equals(itemName))
                {
                    var isComplete = true;
                    for (int k = 0; k < m_WindowGame.m_LevelNow.m_Combinations[i].m_ItemName.Length; k++)
                    {
                        isComplete &= HasItem(m_WindowGame.m_LevelNow.m_Combinations[i].m_ItemName[k]);
                    }

                    if (!isComplete)
                    {
                        break;
                    }

                    for (int k = 0; k < m_WindowGame.m_LevelNow.m_Combinations[i].m_ItemName.Length; k++)
                    {
                        // m_Destroy is indexed in step with m_ItemName; only the flagged
                        // ingredients are consumed, so the rest stay in the bag.
                        if (m_WindowGame.m_LevelNow.m_Combinations[i].m_Destroy[k])
                        {
                            DeleteItem(m_WindowGame.m_LevelNow.m_Combinations[i].m_ItemName[k]);
                        }
                    }

                    GetItem(m_WindowGame.m_LevelNow.m_Combinations[i].m_CombinationItemName, false);
                    SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

                }
            }
        }
    }

    //给背包窗口用的清空方法
    public void ClearBag()
    {
        if (m_SelectedItem != null)
        {
            // As in DeleteItem, a drag is ended first so its floating icon goes back to the pool.
            if (m_IsDragItemNow)
            {
                DragEnd();
            }
            m_SelectedItem.UnSelect();
        }
        // This loop ends only if Clear takes the item out of m_BusyItems; otherwise index 0 never
        // changes.
        while (m_BusyItems.Count > 0)
        {
            m_BusyItems[0].Clear();
        }
        m_SelectedItem = null;
        m_BagText.text = string.Empty;
    }

    private void Floating(BagItem bagItem)
    {
        // The slot's own icon stays hidden until the flying copy reaches it.
        bagItem.m_Icon.enabled = false;
        var image = AddFloating(bagItem.m_Info);
        image.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Forces the layout to rebuild now, so the new slot already has its final position when
        // DOMove reads it.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_ContentTrans);
        image.rectTransform.DOMove(bagItem.transform.position, 0.5f).OnComplete(() =>
        {
            bagItem.m_Icon.enabled = true;
            image.enabled = false;
            m_Floating.Push(image);
            // Combinations are checked only after the item has visibly arrived.
            Combination(bagItem.m_Info.m_ItemName);
        });
    }

    private BagItem AddBagItem()
    {
        BagItem newItem;

        if (m_FreeItems.Count > 0)
        {
            newItem = m_FreeItems.Pop();

            // A reused slot moves to the end of the content, so newly gained items appear last.
            newItem.GetComponent<RectTransform>().SetAsLastSibling();
        }
        else
        {
            var clone = GameObject.Instantiate(m_BagItemPrefab);
            newItem = clone.GetComponent<BagItem>();
            newItem.Init(this);
            // Passing false to SetParent keeps the prefab's local layout values instead of its
            // world position.
            newItem.GetComponent<RectTransform>().SetParent(m_ContentTrans, false);
        }

        return newItem;
    }

    private Image AddFloating(ItemInfo info)
    {
        Image newFloating;

        if (m_Floating.Count > 0)
        {
            newFloating = m_Floating.Pop();
        }
        else
        {
            var gameObject = new GameObject("Floating", typeof(Image));
            newFloating = gameObject.GetComponent<Image>();
            newFloating.preserveAspect = true;
            // With raycastTarget off, the icon never blocks pointer clicks on the UI beneath it.
            newFloating.raycastTarget = false;
            newFloating.rectTransform.sizeDelta = new Vector2(100, 100);
            newFloating.transform.SetParent(transform, false);
        }

        newFloating.sprite = info.m_Sprite;
        newFloating.enabled = true;
        return newFloating;
    }

    private void OpenBagPop(ItemInfo info)
    {
        m_WindowGame.OpenPop<PopBase>(info.m_ItemName);
    }
}
