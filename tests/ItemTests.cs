/*
 * Drives the backpack, equipment and crafting screens through simulated clicks and drags, then
 * reads back slot contents, label text, player vitals and time scale. NewLife() and NewLife(1)
 * start with different bags, and each test relies on where its kit places items. Play runs its
 * commands in the order given, so later clicks act on what earlier ones changed. Slot reports a
 * slot as its name and count, or an empty string when the slot holds nothing.
 */
using UnityEngine;
using Xunit;

public class ItemTests : Game
{
    [Fact]
    public void SelectingShowsWeightDescriptionAndTheUseButton()
    {
        NewLife(1);
        // Bag_2 holds raw meat in this kit: its weight label reads 0.60 and Use stays off for it.
        Play("click BackpackButton", "click Bag_2");
        Assert.Equal("0.60", Text("SelectWeight"));
        Assert.Equal("Raw meat (Raw meat)", Text("SelectDescribe"));
        Assert.False(Get<UnityEngine.UI.Button>("Use").interactable);
        // Bag_3 holds the knife, so the button turns on and its English label switches to the
        // equip wording. The bandage in Bag_0 switches it back to Use.
        Play("click Bag_3");
        Assert.True(Get<UnityEngine.UI.Button>("Use").interactable);
        Assert.Equal("Equi", Text("UseTextEN"));
        Play("click Bag_0");
        Assert.Equal("Use", Text("UseTextEN"));
        // Bag_9 is empty here, which resets the weight to 0.00 and turns Use off again.
        Play("click Bag_9");
        Assert.Equal("0.00", Text("SelectWeight"));
        Assert.False(Get<UnityEngine.UI.Button>("Use").interactable);
    }

    [Fact]
    public void FoodAndMedicineChangeTheVitals()
    {
        NewLife();
        People.thirsty = 50;
        // Using the drink at Bag_3 raises thirst from 50 to within 0.1 of 85. It leaves one water
        // in Bag_3 and an empty bottle in Bag_5.
        Play("click BackpackButton", "click Bag_3", "click Use");
        Assert.InRange(People.thirsty, 84.9f, 85);
        Assert.Equal("water 1", Slot("Bag_3"));
        Assert.Equal("empty_bottle 1", Slot("Bag_5"));

        // Emptying Bag_0 and Bag_4 lets the two Put calls land there, mushroom first and then raw
        // meat, as the next asserts show.
        Play("click Bag_0", "click Delete", "click Bag_4", "click Delete");
        Put("mushroom", 1);
        Put("raw_meat", 1);
        // Eating the mushroom sets the poisoning status and uses up the slot.
        Play("click Bag_0", "click Use");
        Assert.Equal(People.AdditionalStatus.Poisoning, People.additionalStatus);
        Assert.Equal("", Slot("Bag_0"));
        Play("click Bag_4");
        // Calling the use handler directly, past the disabled button, still leaves the raw meat
        // untouched.
        UI_GameCanvas.controller.BackpackPanel.OnUseClick();
        Assert.Equal("raw_meat 1", Slot("Bag_4"));
    }

    [Fact]
    public void SplitDeleteAndBreakUp()
    {
        NewLife(1);
        // The two bandages in Bag_0 split one and one, with the new half landing in the empty
        // Bag_9. A single knife cannot be split.
        Play("click BackpackButton", "click Bag_0", "click Split");
        Assert.Equal("bandage 1", Slot("Bag_0"));
        Assert.Equal("bandage 1", Slot("Bag_9"));
        Play("click Bag_3", "click Split");
        Assert.Equal("knife 1", Slot("Bag_3"));
        // Bag_9 is now filled by the split, so deleting Bag_1 brings the used count from 10 to 9
        // of 10 slots.
        Play("click Bag_1", "click Delete");
        Assert.Equal("", Slot("Bag_1"));
        Assert.Equal("9/10", Text("GridCount"));

        // Breaking up Bag_6 runs time at scale 8, and the scale is back to 1 after the 1.3 wait.
        Play("click Bag_6", "click BreakUp");
        Assert.Equal(8, Time.timeScale);
        Play("wait 1.3");
        Assert.Equal(1, Time.timeScale);
        // Results fill Result0 and Result1 in order, and an unused result slot is hidden.
        Assert.Equal("wood 4", Slot("Result0"));
        Assert.Equal("scrap 1", Slot("Result1"));
        Assert.False(Get<Item>("Result2").gameObject.activeSelf);
        Assert.Equal("", Slot("Bag_6"));
        // Dropping the 4 wood onto the 2 already in Bag_7 stacks them to 6. Closing removes the
        // panel object.
        Play("drag Result0 Bag_7", "click CloseBreakUp");
        Assert.Equal("wood 6", Slot("Bag_7"));
        Assert.Null(GameObject.Find("BreakUpPanel"));
    }

    [Fact]
    public void WeightTurnsRedWhenOver()
    {
        NewLife();
        // Sets the apple prefab's weight to 30, so the two apples put in later add 60 to the load.
        BaseObjectManager.Instance.GetResourceByName("apple").GetComponent<BaseObject>().Weight = 30;
        Play("click BackpackButton", "click Bag_2", "click Delete");
        // The label shows load over capacity. At 3.00, the load is under 50 and is shown plain.
        Assert.Equal("3.00/50", Text("Weight"));
        Put("apple", 2);
        Play("click Bag_0", "click Delete");
        // At 61.00, the load is over 50, so the number is wrapped in a color tag.
        Assert.Equal("<color=#ff7030>61.00</color>/50", Text("Weight"));
    }

    [Fact]
    public void DragMovesSwapsAndStacksUpToTheStackCount()
    {
        NewLife(1);
        // Dropping onto an empty slot moves the whole stack.
        Play("click BackpackButton", "drag Bag_0 Bag_9");
        Assert.Equal("", Slot("Bag_0"));
        Assert.Equal("bandage 2", Slot("Bag_9"));
        // Pills and raw meat differ, so the drop swaps the two slots.
        Play("drag Bag_1 Bag_2");
        Assert.Equal("raw_meat 2", Slot("Bag_1"));
        Assert.Equal("pills 1", Slot("Bag_2"));

        // Bag_7 starts with 2 wood and takes all 15, making 17. The next 10 do not top Bag_7 up
        // and go whole into the emptied Bag_0.
        Put("wood", 15);
        Put("wood", 10);
        Assert.Equal("wood 17", Slot("Bag_7"));
        Assert.Equal("wood 10", Slot("Bag_0"));
        // Dragging fills Bag_7 only to the stack limit of 20: 17 + 10 = 27, so 7 stay in Bag_0.
        Play("drag Bag_0 Bag_7");
        Assert.Equal("wood 20", Slot("Bag_7"));
        Assert.Equal("wood 7", Slot("Bag_0"));
        Play("drag Bag_0 Bag_2");
        Assert.Equal("pills 1", Slot("Bag_0"));
        Assert.Equal("wood 7", Slot("Bag_2"));
        // Dragging from Bag_10 leaves Bag_9 as it was.
        Play("drag Bag_10 Bag_9");
        Assert.Equal("bandage 2", Slot("Bag_9"));
    }

    [Fact]
    public void EquipmentAndWeaponSlotsTakeOnlyTheirType()
    {
        NewLife(1);
        // Using the knife puts it in the melee slot and raises attack to 35, from the 20 seen once
        // it is removed.
        Play("click BackpackButton", "click Bag_3", "click Use");
        Assert.Equal("knife 1", Slot("MeleeSlot"));
        Assert.Equal(35, People.attack);
        // The melee slot refuses wood, and the knife cannot be dropped onto the wood stack, so
        // both stay put.
        Play("drag Bag_7 MeleeSlot", "drag MeleeSlot Bag_7");
        Assert.Equal("knife 1", Slot("MeleeSlot"));
        Assert.Equal("wood 2", Slot("Bag_7"));
        Put("hat", 1);
        Put("coat", 1);
        // The coat does not fit the hat slot and stays in Bag_9, while the worn items bring
        // defense to 12.
        Play("click Bag_3", "click Use", "drag Bag_0 HatSlot", "drag Bag_9 HatSlot");
        Assert.Equal("hat 1", Slot("HatSlot"));
        Assert.Equal("coat 1", Slot("Bag_9"));
        Assert.Equal(12, People.defense);
        // Moving the knife back to a bag slot takes its 15 off attack: 35 − 15 = 20.
        Play("drag MeleeSlot Bag_3");
        Assert.Equal("knife 1", Slot("Bag_3"));
        Assert.Equal(20, People.attack);
    }

    [Fact]
    public void EquipmentAddsToTheStatsShown()
    {
        NewLife();
        Play("click BackpackButton");
        Assert.Equal("Ann", Text("PlayerName"));
        Assert.Equal("10", Text("Defense"));
        // Clearing three slots makes room, so the four Put calls land in Bag_2 through Bag_5,
        // which the Use clicks then equip.
        Play("click Bag_2", "click Delete", "click Bag_3", "click Delete", "click Bag_4", "click Delete");
        Put("coat", 1);
        Put("bag", 1);
        Put("glasses", 1);
        Put("boots", 1);
        Play("click Bag_2", "click Use", "click Bag_3", "click Use", "click Bag_4", "click Use", "click Bag_5", "click Use");
        // Worn items add to the shown stats: defense goes from 10 to 14, and warmth and sight
        // distance rise too.
        Assert.Equal("14", Text("Defense"));
        Assert.Equal("6", Text("MoveSpeed"));
        Assert.Equal(12, People.warm);
        Assert.Equal(2, People.additionalSightDistance);
        // With the bag worn, Bag_9 takes raycasts, so it can be clicked and dropped on.
        Assert.Equal("2/10", Text("GridCount"));
        Assert.True(Get<Item>("Bag_9").gridImg.raycastTarget);
    }

    [Fact]
    public void CraftingUsesTheNeedsAndGivesTheProduct()
    {
        NewLife(1);
        // The first food recipe lists its needs and its product. Every need is present, so Make is
        // on.
        Play("click WorkButton", "click FoodType", "click Food_0");
        Assert.Equal("Need: Pot,Raw meat x 1,Wood x 1,\nProduce:<color=#E8C85CFF>Cooked meat x 3</color>", Text("NeedResources"));
        Assert.True(Get<UnityEngine.UI.Button>("Make").interactable);
        // Making runs time at scale 10 until the job ends within the 3.1 wait.
        Play("click Make");
        Assert.Equal(10, Time.timeScale);
        Play("wait 3.1");
        Assert.Equal("cooked_meat 3", Slot("MakeResult"));
        // One raw meat and one wood are taken, leaving one of each. The Bag_5 item is kept, but
        // its fill bar drops to 0.98.
        Assert.Equal("raw_meat 1", Slot("Bag_2"));
        Assert.Equal("wood 1", Slot("Bag_7"));
        Assert.Equal(0.98f, Get<Item>("Bag_5").completeImg.fillAmount, 3);
        // Crafting adds between 5 and 6 fatigue, and Make is off right after.
        Assert.InRange(People.fatigue, 5, 6);
        Assert.False(Get<UnityEngine.UI.Button>("Make").interactable);
        // Moving the product into Bag_9 and closing saves that slot under its own key as
        // comma-separated fields.
        Play("drag MakeResult Bag_9", "click CloseWork");
        Assert.Equal("cooked_meat,3,1", PlayerPrefs.GetString("KEY_BACKPACK_9"));
    }

    [Fact]
    public void ARecipeWithMissingNeedsCannotBeMade()
    {
        NewLife();
        Play("click WorkButton", "click ToolType", "click Tool_0");
        // Each missing need is wrapped in a color tag and Make stays off. The default kit also
        // lacks the pot that the food recipe needs.
        Assert.Equal("Need: <color=#ff7030>Wood x 2</color>,<color=#ff7030>Stone x 2</color>,\nProduce:<color=#E8C85CFF>Axe x 1</color>", Text("NeedResources"));
        Assert.False(Get<UnityEngine.UI.Button>("Make").interactable);
        Play("click FoodType", "click Food_0");
        Assert.StartsWith("Need: <color=#ff7030>Pot</color>,", Text("NeedResources"));
    }
}
