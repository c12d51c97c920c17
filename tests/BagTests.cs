/*
 * Drives the bag window in level 3, which the constructor opens, through its item calls and the
 * slot handlers. Results are read from the Slot helper, the bag's text and its selection and drag
 * fields. GetItem with false is used where a test acts on the slot at once. The one-argument form
 * is followed by a Wait for the item to float in.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class BagTests : GameTest
{
    public BagTests()
    {
        Game.OpenLevel(3);
    }

    /// <summary>
    /// Calls the click handler directly with an empty event, in place of a real pointer click.
    /// </summary>
    static void Tap(BagItem item) => item.OnPointerClick(new PointerEventData());

    [Fact]
    public void AnItemFloatsIntoItsSlotAndIsInTheBag()
    {
        Bag.GetItem("L3Coke");
        var slot = Slot("L3Coke");
        // The slot and HasItem exist at once, but the icon stays hidden until the item has floated
        // in, which is done by 0.5 s. The icon then shows a sprite named after the item.
        Assert.False(slot.m_Icon.enabled);
        Assert.True(Bag.HasItem("L3Coke"));
        Assert.False(Bag.HasItem("L3BlackCoke"));
        Wait(0.5f);
        Assert.True(slot.m_Icon.enabled);
        Assert.Equal("L3Coke", slot.m_Icon.sprite.name);
    }

    [Fact]
    public void ATapSelectsAndATapAgainUnselects()
    {
        Bag.GetItem("L3Coke", false);
        Bag.GetItem("L3BlackCoke", false);
        // Selecting a second item unselects the first and hides its marker. Tapping the selected
        // item again clears the selection and the text.
        Tap(Slot("L3Coke"));
        Assert.True(Bag.IsSelect("L3Coke"));
        Assert.Equal("Cola", Bag.m_BagText.text);
        Tap(Slot("L3BlackCoke"));
        Assert.False(Bag.IsSelect("L3Coke"));
        Assert.False(Slot("L3Coke").m_SelectGo.activeSelf);
        Assert.Equal("Black cola", Bag.m_BagText.text);
        Tap(Slot("L3BlackCoke"));
        Assert.Null(Bag.m_SelectedItem);
        Assert.Equal("", Bag.m_BagText.text);
    }

    [Fact]
    public void ADraggedItemLeavesItsSlotUntilReleasedThenStaysSelected()
    {
        Bag.GetItem("L3Coke", false);
        var slot = Slot("L3Coke");
        // A drag hides the slot and shows the item's name. Input.GetMouseButtonUp is true only in
        // the frame after ReleasePointer, so one frame's Wait lets the bag see the release.
        slot.OnBeginDrag(new PointerEventData());
        Assert.False(slot.gameObject.activeSelf);
        Assert.True(Bag.m_IsDragItemNow);
        Assert.Equal("Cola", Bag.m_BagText.text);
        Engine.ReleasePointer();
        Wait(Host.FrameTime);
        Assert.False(Bag.m_IsDragItemNow);
        Assert.True(slot.gameObject.activeSelf);
        Assert.True(slot.m_SelectGo.activeSelf);
        Assert.True(Bag.IsSelect("L3Coke"));
    }

    [Fact]
    public void DeletingTheDraggedItemEndsTheDragAndTheSelection()
    {
        Bag.GetItem("L3Coke", false);
        Slot("L3Coke").OnBeginDrag(new PointerEventData());
        // Deleting mid-drag must clear the drag flag, the selection and the shown slot together.
        Bag.DeleteItem("L3Coke");
        Assert.False(Bag.HasItem("L3Coke"));
        Assert.False(Bag.m_IsDragItemNow);
        Assert.Null(Bag.m_SelectedItem);
        Assert.Null(Slot("L3Coke"));
    }

    [Fact]
    public void OpeningALevelWhileDraggingEndsTheDrag()
    {
        Bag.GetItem("L3Coke", false);
        Slot("L3Coke").OnBeginDrag(new PointerEventData());
        Game.OpenLevel(4);
        Assert.False(Bag.m_IsDragItemNow);
        Engine.ReleasePointer();
        Wait(Host.FrameTime);
        // The only check is that the captured console log has no "Exception" text after the
        // release frame.
        Assert.DoesNotContain("Exception", m_Log.ToString());
    }

    [Fact]
    public void ARecipeCombinesOnceAllItsItemsAreInTheBag()
    {
        // m_Destroy matches m_ItemName by index, so the ink is used up and the cola stays. The ink
        // arrives at 0.6 s, no result exists 0.4 s later, and the combined item is there by 0.6 s
        // after the ink.
        Game.m_LevelNow.m_Combinations = new[]
        {
            new CombinationInfo { m_ItemName = new[] { "L22Ink", "L3Coke" }, m_Destroy = new[] { true, false }, m_CombinationItemName = "L3BlackCoke" },
        };
        Bag.GetItem("L3Coke");
        Wait(0.6f);
        Assert.False(Bag.HasItem("L3BlackCoke"));
        Bag.GetItem("L22Ink");
        Wait(0.4f);
        Assert.False(Bag.HasItem("L3BlackCoke"));
        Wait(0.2f);
        Assert.True(Bag.HasItem("L3BlackCoke"));
        Assert.False(Bag.HasItem("L22Ink"));
        Assert.True(Bag.HasItem("L3Coke"));
    }

    [Fact]
    public void ABagPopItemOpensItsPopUpAndClosesItWhenUnselected()
    {
        var phone = OpenPop<L0Phone>();
        Assert.True(phone.gameObject.activeInHierarchy);
        // Tapping the selected pop item unselects it and hides its pop-up. Tapping again reopens
        // it, and deleting the item hides it.
        Tap(Slot("L0Phone"));
        Assert.False(phone.gameObject.activeSelf);
        Tap(Slot("L0Phone"));
        Assert.True(phone.gameObject.activeSelf);
        Bag.DeleteItem("L0Phone");
        Assert.False(phone.gameObject.activeSelf);
    }

    [Fact]
    public void OpeningALevelEmptiesTheBag()
    {
        Bag.GetItem("L3Coke", false);
        Tap(Slot("L3Coke"));
        // Opening a level clears the items, the selection and their slots.
        Game.OpenLevel(4);
        Assert.False(Bag.HasItem("L3Coke"));
        Assert.Null(Bag.m_SelectedItem);
        Assert.Null(Slot("L3Coke"));
    }
}
