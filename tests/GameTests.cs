/*
 * Each test starts the survival game fresh with Start or NewLife and drives it with the click,
 * type, drag, toggle and wait commands a player gives. It then reads UI texts, slot contents,
 * PlayerPrefs keys and controller state. Start resets the engine but keeps the preferences file,
 * so calling it a second time acts like relaunching with whatever was saved, while NewLife deletes
 * that file first. The tests cover character creation, saving and resuming, the day clock and
 * weather, vitals and statuses, death, travel, hidden maps, exploration loot and what enemies and
 * resources need.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Game
{
    [Fact]
    public void NewLifeStartsWithTheChosenCharacter()
    {
        Start();
        // Character2 is character index 1, the Doctor, and toggling it shows the Doctor's English
        // description.
        Play("toggle Character2 on");
        Assert.StartsWith("Doctor", Text("DescribeEN"));
        // The spaces typed around Dora don't reach the saved name.
        Play("type NameInput  Dora ", "click StartButton");
        Assert.Null(GameObject.Find("CharacterPanel"));
        Assert.Equal("Doctor", People.name);
        Assert.Equal(1, PlayerPrefs.GetInt("KEY_HAVE_SURVIVAL_LIFE"));
        Assert.Equal("Dora", PlayerPrefs.GetString("KEY_PLAYER_NAME"));
        Assert.Equal(1, PlayerPrefs.GetInt("KEY_CHARACTER_INDEX"));
        Assert.Equal("bandage 2", Slot("Bag_0"));
        // A backpack slot is saved under KEY_BACKPACK_n as "id,count,1".
        Assert.Equal("bandage,2,1", PlayerPrefs.GetString("KEY_BACKPACK_0"));
        Assert.Null(GameObject.Find("BackpackPanel"));
        Play("wait 2");
        // A minute of play moves the clock two hours (see the day test), so each second is two
        // game minutes, and 2 s shows 00:04.
        Assert.Equal("00:04", Text("Time"));
    }

    [Theory]
    [InlineData("   ")]
    [InlineData("Abcdefg")]
    public void AnEmptyOrTooLongNameStartsNoLife(string name)
    {
        Start();
        Play("type NameInput " + name, "click StartButton");
        Assert.NotNull(GameObject.Find("CharacterPanel"));
        Assert.Null(CareerController.Instance.people);
        Assert.Equal(-1, PlayerPrefs.GetInt("KEY_HAVE_SURVIVAL_LIFE", -1));
    }

    [Fact]
    public void ASavedLifeResumesAsItWasSaved()
    {
        NewLife();
        // Using Bag_0 equips the pistol into SecondSlot, and the drag moves the apples from Bag_2
        // to Bag_5 before the player walks to the Forest.
        Play("click BackpackButton", "click Bag_0", "click Use", "drag Bag_2 Bag_5", "click CloseEquipment", "click Forest", "wait 30");
        People.additionalStatus = People.AdditionalStatus.Cold;
        People.HP = 77;
        People.satiety = 50;
        UI_GameCanvas.controller.SetMapMove(new Vector3(0.2f, 0.7f, 0));
        Play("click SettingButton");
        Get<Item>("SecondSlot").completeImg.fillAmount = 0.75f;
        // The save is made under a German culture, with its decimal comma, and read back under the
        // invariant culture. This checks that saved floats don't depend on the culture.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        People saved = People;
        float hp = saved.HP, satiety = saved.satiety, thirsty = saved.thirsty, fatigue = saved.fatigue, time = TimeController.Instance.timeInDay;
        Vector3 position = saved.transform.position;
        Play("click Save");

        // Start without NewLife relaunches on the same preferences file, so everything after this
        // is read back from the save.
        Start();
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Assert.Null(GameObject.Find("CharacterPanel"));
        Assert.Equal("Hunter", People.name);
        Assert.Equal(1, TimeController.Instance.survivalDayCount);
        Assert.InRange(TimeController.Instance.timeInDay, time, time + 0.1f);
        Assert.Equal(hp, People.HP, 1);
        Assert.Equal(satiety, People.satiety, 1);
        Assert.Equal(thirsty, People.thirsty, 1);
        Assert.Equal(fatigue, People.fatigue, 1);
        Assert.Equal(People.AdditionalStatus.Cold, People.additionalStatus & People.AdditionalStatus.Cold);
        Assert.True(Vector3.Distance(position, People.transform.position) < 0.01f);
        Assert.Equal(0.2f, UI_GameCanvas.controller.GetMapMove().x, 2);
        Assert.Equal("pistol 1", Slot("SecondSlot"));
        Assert.Equal(0.75f, Get<Item>("SecondSlot").completeImg.fillAmount);
        Assert.Equal("apple 2", Slot("Bag_5"));
        Assert.Equal("pistol_ammo 10", Slot("Bag_1"));
        Assert.Equal("", Slot("Bag_2"));
        Assert.Equal(50, People.attack);
    }

    [Fact]
    public void ClosingTheEquipmentPanelSavesTheBackpack()
    {
        NewLife();
        Play("click BackpackButton", "click Bag_2", "click Delete");
        Assert.Equal("apple,2,1", PlayerPrefs.GetString("KEY_BACKPACK_2"));
        Play("click CloseEquipment");
        // Delete alone leaves the saved slot as it was; only closing the equipment panel writes
        // the backpack again.
        Assert.Equal("", PlayerPrefs.GetString("KEY_BACKPACK_2"));
    }

    [Fact]
    public void TheDayRunsAndSavesAtItsEnd()
    {
        NewLife();
        Assert.Equal("Day 1", Text("Day"));
        Assert.StartsWith("Winter ", Text("Weather"));
        Play("wait 60");
        Assert.Equal("02:00", Text("Time"));
        // 60 s of a 720 s day gives the TimeBar a fill of 60/720 ≈ 0.083.
        Assert.Equal(60f / 720, Get<UnityEngine.UI.Image>("TimeBar").fillAmount, 2);
        float timeInDay = TimeController.Instance.timeInDay, time = Time.time;
        Play("click Forest", "wait 1");
        // Even while travelling, timeInDay moves by exactly as much as Time.time does.
        Assert.Equal(Time.time - time, TimeController.Instance.timeInDay - timeInDay, 2);
        // 60 + 1 + 661 = 722 s, which passes the 720 s day. Day 2 begins and is saved with
        // KEY_TIME_IN_DAY set back to 0.
        Play("wait 661");
        Assert.Equal("Day 2", Text("Day"));
        Assert.Equal(2, PlayerPrefs.GetInt("KEY_SURVIVAL_DAY_COUNT"));
        Assert.Equal(0, PlayerPrefs.GetFloat("KEY_TIME_IN_DAY"));

        // Moving the year's starting day to 100 turns the weather from Winter to Summer once
        // ResetWeather runs.
        WeatherController.Instance.startDayInYearIndex = 100;
        WeatherController.Instance.ResetWeather();
        Assert.StartsWith("Summer ", WeatherController.Instance.GetWeatherPrint());
    }

    [Fact]
    public void VitalsFallAndHPFollowsThem()
    {
        NewLife();
        Play("wait 60");
        Assert.InRange(People.satiety, 90, 99.9f);
        Assert.InRange(People.thirsty, 95, 99.9f);
        Assert.InRange(People.fatigue, 0.1f, 5);
        Assert.Equal(0.995f, Get<UnityEngine.UI.Image>("SatietyBar").fillAmount, 1);

        People.HP = 50;
        Play("wait 1");
        // With the vitals still high, HP climbs above 50 within one second.
        Assert.True(People.HP > 50);
        People.satiety = 0;
        People.thirsty = 0;
        People.HP = 35;
        Play("wait 1");
        // With satiety and thirst at 0, HP 35 loses less than one point a second and Dizzy is
        // shown. Weak appears only once HP is brought down to 19.
        Assert.InRange(People.HP, 34, 34.99f);
        Assert.Contains("Dizzy", Text("Status"));
        Assert.DoesNotContain("Weak", Text("Status"));
        People.HP = 19;
        Play("wait 0.2");
        Assert.Contains("Weak", Text("Status"));
    }

    [Fact]
    public void StatusesActEverySecondAndMedicineClearsThem()
    {
        NewLife(1);
        People.satiety = People.thirsty = 50;
        People.HP = 50;
        People.additionalStatus = People.AdditionalStatus.Poisoning | People.AdditionalStatus.Hemorrhage | People.AdditionalStatus.Dizzy;
        Play("wait 10");
        // Ten seconds of Poisoning and Hemorrhage together cost only 0.1 to 0.25 HP from 50.
        Assert.InRange(People.HP, 49.75f, 49.9f);
        Assert.Equal(8, People.defense);
        Assert.Equal("Hemorrhage / Poisoning / Dizzy /", Text("Status").Replace("\n", " / ").Trim());

        People.additionalStatus |= People.AdditionalStatus.Weak;
        Play("wait 1");
        // Adding Weak lowers the move speed to 3.5. Using the Doctor's bandage from Bag_0 then
        // heals about 7 HP, clears Hemorrhage but not Poisoning, and brings the speed back to 5.
        Assert.Equal(3.5f, People.moveSpeed, 3);
        Play("click BackpackButton", "click Bag_0", "click Use");
        Assert.InRange(People.HP, 57, 57.5f);
        Assert.Equal(People.AdditionalStatus.Poisoning, People.additionalStatus & (People.AdditionalStatus.Poisoning | People.AdditionalStatus.Hemorrhage));
        Assert.Equal(5, People.moveSpeed);
    }

    [Fact]
    public void DeathShowsTheDaysAsksForAnAdAndTryAgainStartsOver()
    {
        NewLife();
        Play("click Forest");
        People.HP = 0;
        // Host captures the console output, where the Android host prints its calls, so the ad
        // request after death can be checked.
        string host = Host(() => Play("wait 0.2"));
        Assert.Equal("You survived for 1 days", Text("SurvivalDays"));
        Assert.Contains("android: showInsertAd()", host);
        // Running the clock past the day's end after death must not save the life again, so the
        // life flag stays deleted.
        TimeController.Instance.timeInDay = 719.9f;
        Play("wait 0.2");
        Assert.Equal(-1, PlayerPrefs.GetInt("KEY_HAVE_SURVIVAL_LIFE", -1));
        Play("click TryAgain");
        Assert.NotNull(GameObject.Find("CharacterPanel"));
        Assert.Null(GameObject.Find("OverPanel"));
        Play("type NameInput Fay", "click StartButton", "wait 0.2");
        Assert.Equal("Day 1", Text("Day"));
        Assert.Equal(100, People.HP);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TravelWalksToAFarMapAndAClickThereExplainsIt()
    {
        NewLife();
        Play("click Forest");
        // Travel runs at 20 times the time scale, with a TargetFlag shown, until the player
        // reaches the map. Arriving puts the scale back to 1 and removes the flag.
        Assert.Equal(20, Time.timeScale);
        Assert.NotNull(GameObject.Find("TargetFlag"));
        Play("wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("TargetFlag"));
        Assert.True(Vector3.Distance(People.transform.position, Map("Forest").transform.position) < 1);
        // The first click only travels; a click once the player is at the map opens its
        // explanation panel.
        Assert.Null(GameObject.Find("MapExplainPanel"));

        Play("click Forest");
        Assert.Equal("Trees, a lake and wolves.", Text("ExplainEN"));
        Assert.Equal("00:40", Text("ExploreTime"));
        // The Forest shows two of its five danger icons fully opaque.
        Assert.Equal(2, Enumerable.Range(0, 5).Count(i => Get<UnityEngine.UI.Image>("Danger" + i).color.a == 1));
    }

    [Fact]
    public void AnOverweightPlayerWalksSlower()
    {
        NewLife();
        BaseObjectManager.Instance.GetResourceByName("apple").GetComponent<BaseObject>().Weight = 30;
        // ResetBackpackUseData recomputes the load after an item's weight changes, so the heavier
        // apples slow the walk to the Forest.
        UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();
        Play("click Forest", "wait 1");
        Assert.Equal(20, Time.timeScale);
        Assert.True(Vector3.Distance(People.transform.position, Map("Forest").transform.position) > 1);

        NewLife();
        BaseObjectManager.Instance.GetResourceByName("apple").GetComponent<BaseObject>().Weight = 23.75f;
        UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();
        Play("click Forest", "wait 0.1");
        Assert.True(Vector3.Distance(People.transform.position, Map("Forest").transform.position) > 2.1f);
    }

    [Fact]
    public void AHiddenMapShowsOnlyWithItsItem()
    {
        NewLife(0);
        // Relaunching the first character's life, which has no key, creates no Bunker map, while
        // the second character's key in Bag_8 makes it appear.
        Start();
        Assert.Null(GameObject.Find("Bunker"));
        NewLife(1);
        Assert.Equal("key 1", Slot("Bag_8"));
        Start();
        Assert.NotNull(GameObject.Find("Bunker"));
        Map("Bunker").mapData.EspecialObject.isSpecialObjReduce = true;
        Object.Instantiate(Map("Bunker").gameObject);
        Play("wait 0.1");
        // A second Bunker, made with isSpecialObjReduce set, still leaves the key in Bag_8 after a
        // frame.
        Assert.Equal("key 1", Slot("Bag_8"));
    }

    [Fact]
    public void ExploringLogsFindsAndGivesTheLootAfterTheCooldown()
    {
        NewLife();
        Play("click Home", "click Explore");
        Assert.Equal("Home", Text("MapName"));
        // Leave stays disabled while the exploration runs and is enabled by the time 25 s have
        // passed.
        Assert.False(Get<UnityEngine.UI.Button>("Leave").interactable);
        Play("wait 25");
        Assert.True(Get<UnityEngine.UI.Button>("Leave").interactable);
        Assert.Contains("Explore start!", Text("LogEN"));
        Assert.Contains("Explore finish!", Text("LogEN"));
        Play("click Leave");
        Assert.NotNull(GameObject.Find("BackpackPanel"));
        string found = Slot("Found0");
        Assert.StartsWith("wood ", found);
        Play("drag Found0 Bag_5", "click CloseFound");
        Assert.Null(GameObject.Find("FoundPanel"));
        // The dragged loot is saved as its "id count" with the space turned to a comma and ",1"
        // added.
        Assert.Equal(found.Replace(" ", ",") + ",1", PlayerPrefs.GetString("KEY_BACKPACK_5"));

        Play("click Home");
        Assert.Null(GameObject.Find("MapExplainPanel"));
        // Right after exploring, Home is cooling down, so a click shows a countdown instead of the
        // panel. After 30 s more a click opens it again.
        Assert.NotEqual("", Map("Home").coolingDownTimeTxt.text);
        Play("wait 30", "click Home");
        Assert.NotNull(GameObject.Find("MapExplainPanel"));
    }

    [Fact]
    public void EveryFifthExplorationAsksForAnInsertAd()
    {
        NewLife();
        // Cutting exploring and cooling to 1 s lets five explorations run in a short test, and
        // only the fifth prints showInsertAd.
        Map("Home").mapData.ExploreSpentTime = 1;
        Map("Home").mapData.CoolingTime = 1;
        for (int i = 1; i <= 5; i++)
        {
            string host = Host(() => Play("click Home", "click Explore"));
            Assert.Equal(i == 5, host.Contains("showInsertAd"));
            Play("wait 3", "click Leave", "click CloseFound");
        }
    }

    [Fact]
    public void ResourcesWithASpecialItemAreFoundConsumedOrMissed()
    {
        NewLife();
        Map forest = Map("Forest");
        forest.mapData.EnemyProbability = -1;
        foreach (Map.ResourcesToBeFound resource in forest.mapData.ResourcesToBeFounds)
        {
            resource.probability = 1;
        }
        // The first Forest click travels there and the second, after a second's walk, opens the
        // panel for Explore.
        Play("click Forest", "wait 1", "click Forest", "click Explore", "wait 0.7");
        string log = Log(forest);
        Assert.Contains("Find:Wood but need Axex1", log);
        Assert.Contains("Get:Fishx1 and consume Baitx1", log);
        Assert.Contains("Get:Herbx2", log);
        // The first character has no axe, so the wood is logged but missed. Fishing uses up one
        // bait, leaving 1 in Bag_4, and herbs need nothing.
        Assert.Equal("bait 1", Slot("Bag_4"));

        NewLife(1);
        forest = Map("Forest");
        forest.mapData.EnemyProbability = -1;
        forest.mapData.ResourcesToBeFounds[0].probability = 1;
        Play("click Forest", "wait 1", "click Forest", "click Explore", "wait 0.7");
        // The second character's axe gets three wood, and the axe is not used up.
        Assert.Contains("Get:Woodx3", Log(forest));
        Assert.DoesNotContain("consume Axe", Log(forest));
        Assert.Equal("axe 1", Slot("Bag_4"));
    }

    [Fact]
    public void EnemiesAreFoundUnlessTheirItemIsMissing()
    {
        NewLife();
        Map town = Map("Town");
        town.mapData.EnemyProbability = 2;
        // Only the Bear can be picked here, and without binoculars it is logged but not added to
        // triggerEnemys.
        town.mapData.EnemysToBeFounds[0].probability = 0;
        town.mapData.EnemysToBeFounds[1].probability = 1;
        Play("click Town", "wait 1", "click Town", "click Explore", "wait 0.7");
        Assert.Contains("Find:Bear but need Binocularsx1", Log(town));
        Assert.Empty(town.triggerEnemys);

        town.mapData.EnemysToBeFounds[0].probability = 1;
        // With the zombie allowed again, the next event 0.7 s later finds it and adds it as the
        // one enemy.
        Play("wait 0.7");
        Assert.Contains("Find:Zombie", Log(town));
        Assert.Single(town.triggerEnemys);
    }
}
