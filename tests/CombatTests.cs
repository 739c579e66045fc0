/*
 * Each test starts a new life and drives it with player commands, then has Home or Town meet an
 * enemy, or lets damage land, and checks the log, the slot fills, HP, defense and statuses. The
 * firearm case depends on the pistol and its ammo, and a test that deletes the ammo leaves only
 * bare hands. meetOneZombie has to run after NewLife, because NewLife restarts the program and the
 * map data it edits are the freshly loaded ones.
 */
using UnityEngine;
using Xunit;

public class CombatTests : Game
{
    // Explores Home where the first event finds one zombie and nothing happens after it.
    static Map meetOneZombie()
    {
        Map home = Map("Home");
        home.mapData.EnemyProbability = 2;
        home.mapData.EnemysToBeFounds[0].probability = 1;
        Play("click Home", "click Explore", "wait 0.7");
        // Enemies at -1 here, and every resource at probability 0 below, stop later events from
        // adding finds to the log that these tests search.
        home.mapData.EnemyProbability = -1;
        foreach (Map.ResourcesToBeFound resource in home.mapData.ResourcesToBeFounds)
        {
            resource.probability = 0;
        }
        return home;
    }

    [Fact]
    public void AFirearmShootsWithABulletAndTheDeadEnemyIsRemoved()
    {
        NewLife();
        Play("click BackpackButton", "click Bag_0", "click Use", "click CloseEquipment");
        Map home = meetOneZombie();
        Assert.Contains("Find:Zombie", Log(home));
        Play("wait 0.2");
        // The one shot that killed the zombie spent one round, so the starting stack of 10 in
        // Bag_1 is now 9, and the pistol slot's fill has dropped below 1.
        Assert.Equal("pistol_ammo 9", Slot("Bag_1"));
        Assert.True(Get<Item>("SecondSlot").completeImg.fillAmount < 1);
        Assert.Contains("Zombie is Dead!", Log(home));
        Assert.Empty(home.triggerEnemys);
        Assert.Equal(100, People.HP);
    }

    [Fact]
    public void WithoutBulletsTheFirearmStaysQuietAndBareHandsFight()
    {
        NewLife();
        // Deleting Bag_1 throws away the pistol ammo before the zombie is met, so the equipped
        // pistol has nothing to fire.
        Play("click BackpackButton", "click Bag_0", "click Use", "click Bag_1", "click Delete", "click CloseEquipment");
        Map home = meetOneZombie();
        Play("wait 2.5");
        Assert.DoesNotContain("Zombie is Dead!", Log(home));
        Assert.Single(home.triggerEnemys);
        // After 2.5 s the zombie is still alive and has walked to within 0.6 of the player. Only
        // after 6 s more do bare hands kill it, and it hurts the player on the way.
        Assert.InRange(home.triggerEnemys[0].distanceToPlayer, 0, 0.6f);
        Play("wait 6");
        Assert.Contains("Zombie is Dead!", Log(home));
        // A full fill on the pistol slot shows the pistol was never used.
        Assert.Equal(1, Get<Item>("SecondSlot").completeImg.fillAmount);
        Assert.True(People.HP < 100);
    }

    [Fact]
    public void AMeleeWeaponHitsOnlyWithinItsReach()
    {
        // NewLife(1) picks the second character, whose backpack holds the knife in Bag_3.
        NewLife(1);
        Play("click BackpackButton", "click Bag_3", "click Use", "click CloseEquipment");
        Assert.Equal("knife 1", Slot("MeleeSlot"));
        Map home = meetOneZombie();
        Play("wait 1.5");
        // The fill stays at 1 while the zombie is still out of reach, and drops below 1 only once
        // the knife has struck, 1.5 s later.
        Assert.True(Get<Item>("MeleeSlot").completeImg.fillAmount == 1);
        Play("wait 1.5");
        Assert.True(Get<Item>("MeleeSlot").completeImg.fillAmount < 1);
        Play("wait 1");
        Assert.Contains("Zombie is Dead!", Log(home));
    }

    [Fact]
    public void HitsAboveDefenseHurtFlashAndWear()
    {
        NewLife();
        Put("coat", 1);
        Play("click BackpackButton", "click Bag_5", "click Use", "click CloseEquipment");
        // Defense 13 is the base 10, which comes back when the coat breaks at the end, plus what
        // the coat adds.
        Assert.Equal(13, People.defense);
        // A hit of 10 against defense 13 costs no HP and adds no status. The coat still wears, by
        // 10 × 0.1 × 0.2 / 100 = 0.0002 of its fill.
        People.BeAttacked(10, 1);
        Assert.Equal(100, People.HP);
        Assert.Equal(0, (int)People.additionalStatus);
        Assert.Equal(1 - 10 * 0.1f * 0.2f / 100, Get<Item>("ClothesSlot").completeImg.fillAmount, 5);

        // 43 − 13 = 30, so HP falls from 100 to 70, Inflammation is added and the ReduceHP flash
        // image is shown.
        People.BeAttacked(43, 0);
        Assert.Equal(70, People.HP);
        Assert.Equal(People.AdditionalStatus.Inflammation, People.additionalStatus);
        Assert.True(Get<UnityEngine.UI.Image>("ReduceHP").gameObject.activeSelf);
        // 63 − 13 = 50, so HP falls from 70 to 20, and Hemorrhage and Poisoning join Inflammation.
        People.BeAttacked(63, 1);
        Assert.Equal(20, People.HP);
        Assert.Equal(People.AdditionalStatus.Inflammation | People.AdditionalStatus.Hemorrhage | People.AdditionalStatus.Poisoning, People.additionalStatus);

        // A coat worn down to 0.001 breaks under one more hit, which empties ClothesSlot and puts
        // defense back to 10.
        Get<Item>("ClothesSlot").completeImg.fillAmount = 0.001f;
        People.BeAttacked(14, 0);
        Assert.Equal("", Slot("ClothesSlot"));
        Assert.Equal(10, People.defense);
    }

    [Fact]
    public void DyingWhileExploringFailsItAndLosesTheLoot()
    {
        NewLife();
        Map home = Map("Home");
        home.mapData.EnemyProbability = -1;
        home.mapData.ResourcesToBeFounds[0].probability = 1;
        // With enemies off and the first resource certain, 1.5 s of exploring finds loot. Setting
        // HP to 0 then fails the exploration, clears the found list, re-enables Leave and opens
        // OverPanel.
        Play("click Home", "click Explore", "wait 1.5");
        Assert.True(home.triggerFindresources[0].count > 0);
        People.HP = 0;
        Play("wait 0.1");
        Assert.Contains("You dead explore fail!", Log(home));
        Assert.Empty(home.triggerFindresources);
        Assert.True(Get<UnityEngine.UI.Button>("Leave").interactable);
        Assert.NotNull(GameObject.Find("OverPanel"));
    }
}
