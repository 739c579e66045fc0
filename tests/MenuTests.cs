/*
 * Plays menu flows through the shared test game: sleep, settings, shop, native host calls, Chinese
 * text and designer export tools. Host runs an action and returns the lines logged by the native
 * bridge during it, so tests can check the exact calls sent, in order. Start restarts the game
 * with the PlayerPrefs already saved, which is how the tests show that settings persist.
 */
using System;
using System.IO;
using DRADELIX;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void SleepRunsTimeFastAndRestsOnlyWhenFree()
    {
        NewLife();
        People.fatigue = 80;
        // The slider value 3.2 shows as 3 whole hours.
        Play("click SleepButton", "slide HoursSlider 3.2");
        Assert.Equal("3h", Text("Hours"));
        // Sleep runs at scale 20 and is done within the 4.6 wait. Fatigue falls about 16.7 per
        // hour, so 80 − 3 × 16.7 = 29.9, with up to 3 allowed back.
        Play("click Sleep");
        Assert.Equal(20, Time.timeScale);
        Play("wait 4.6");
        Assert.Equal(1, Time.timeScale);
        Assert.InRange(People.fatigue, 80 - 3 * 16.7f, 80 - 3 * 16.7f + 3);

        float fatigue = People.fatigue;
        // In the forest, sleep does not start: time stays at scale 1 and fatigue does not drop.
        Play("click CloseSleep", "click Forest", "click SleepButton", "click Sleep", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.True(People.fatigue >= fatigue);
    }

    [Fact]
    public void SettingsPauseTimeAndSaveTheSoundState()
    {
        NewLife();
        // Opening settings pauses time at scale 0. Closing returns the scale that held before,
        // which is 20 here.
        Play("click Forest", "click SettingButton");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Get<UnityEngine.UI.Toggle>("Music").isOn);
        // Turning music off mutes the background group at -80, and the sound state is saved as -1.
        Play("toggle Music off", "toggle Sound off");
        float bg;
        AudioController.Instance.audioMixer.GetFloat("BG", out bg);
        Assert.Equal(-80, bg);
        Assert.Equal(-1, PlayerPrefs.GetInt("AUDIO_SOUND_STATE"));
        Play("click CloseSetting");
        Assert.Equal(20, Time.timeScale);

        // After a restart, both toggles read their saved off state.
        Start();
        Play("click SettingButton");
        Assert.False(Get<UnityEngine.UI.Toggle>("Music").isOn);
        Assert.False(Get<UnityEngine.UI.Toggle>("Sound").isOn);
        Play("click CloseSetting");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ABuyAsksTheBillingHostAndGrantsNothing()
    {
        NewLife();
        Play("click ShopButton");
        Assert.Equal("$0.99", Text("Price100"));
        Assert.Equal("600", Text("Count600"));
        // The buy sends the product id to the billing host, which answers unpaid, and no coins are
        // added.
        Assert.Equal("android: gotoBuyAndroid(coins_600) -> unpaid\n", Host(() => Play("click Buy600")));
    }

    [Fact]
    public void AdsAndNativeCallsReachTheHostByTheirJavaNames()
    {
        // Starting the game asks the host for a banner ad.
        Assert.Contains("android: showBannerAd()", Host(Start));
        string host = Host(() =>
        {
            // Each call is logged under the Java method it reaches, in call order. Some names
            // differ, such as ShowMoreGame becoming gotoDevelopmentWeb and OpenURL becoming
            // gotoOtherGame. The video ad call returns false.
            NativePlugin.Analysis("day_2");
            NativePlugin.HideBannerAd();
            NativePlugin.ShowNativeAd();
            NativePlugin.HideNativeAd();
            NativePlugin.ShowMoreGame();
            NativePlugin.OpenURL("page");
            NativePlugin.ShowComment();
            Assert.False(NativePlugin.ShowVideoAd());
        });
        Assert.Equal("android: analytics(day_2)\nandroid: hideBannerAd()\nandroid: showNativeAd()\nandroid: hideNativeAd()\n"
            + "android: gotoDevelopmentWeb()\nandroid: gotoOtherGame(page)\nandroid: gotoComment()\nandroid: showVideoAd()\n", host);
    }

    [Fact]
    public void TheGameFollowsAChineseSystem()
    {
        // LANG is set before the new life, so labels, fonts, statuses and logs come out in
        // Chinese, and the English use label is hidden.
        Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
        NewLife(1);
        Assert.Equal("背包", Get<UnityEngine.UI.Button>("BackpackButton").GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal("SimHei", Get<UnityEngine.UI.Text>("Weather").font.name);
        Assert.StartsWith("冬 ", Text("Weather"));
        Play("click BackpackButton", "click Bag_2");
        Assert.Equal("生肉 （生肉）", Text("SelectDescribe"));
        Assert.False(Get<UnityEngine.UI.Text>("UseTextEN").gameObject.activeSelf);
        People.additionalStatus = People.AdditionalStatus.Poisoning;
        Play("wait 0.1");
        Assert.Equal("中毒\n", Text("Status"));
        Play("click CloseEquipment", "click Home", "click Explore", "wait 1.1");
        Assert.Equal("家", Text("MapName"));
        Assert.Contains("开始探索地图！", Text("LogCN"));
        // Dropping HP to 0 ends the run and shows the days survived.
        People.HP = 0;
        Play("wait 0.2");
        Assert.Equal("你存活了 1 天", Text("SurvivalDays"));
    }

    [Fact]
    public void DesignerToolsWriteTheirFilesAndReadTheEditedDataBack()
    {
        // Points the data path at a temp folder, so the tools write their text files there.
        Application.dataPath = Path.Combine(Path.GetTempPath(), "survival-tests");
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "Output"));
        Start();
        foreach (string item in new[] { "Food", "Drink", "Equipment", "Weapon", "Medicine", "BaseObject" })
        {
            // Each export writes Output/<name>.txt. The drink file must contain Water, and the
            // others must contain a tab.
            Play("menu BaseObjectManager Output" + item + "DataShow");
            Assert.Contains(item == "Drink" ? "Water" : "\t", File.ReadAllText(Path.Combine(Application.dataPath, "Output", item + ".txt")));
        }
        string enemies = Path.Combine(Application.dataPath, "Output", "EnemyData.txt");
        Play("menu EnemyData OutputData", "menu EnemyData OutputDataOnlyShow");
        Assert.StartsWith("HP\t\tDefense", File.ReadAllText(enemies.Replace("Data.txt", "DataShow.txt")));
        // Enemy data holds one record per line with space-separated fields, and the first two are
        // HP and Defense. Editing 40 2 to 99 5 and resetting loads 99 and 5 into the zombie.
        Assert.Equal("40 2 14 1.2 1 3 0.2  Zombie", File.ReadAllLines(enemies)[1]);
        File.WriteAllText(enemies, File.ReadAllText(enemies).Replace("40 2 14", "99 5 14"));
        Play("menu EnemyData ResetData");
        Enemy.Data zombie = Get<Enemy>("Zombie").enemyData;
        Assert.Equal(99, zombie.HP);
        Assert.Equal(5, zombie.Defense);

        string weapons = Path.Combine(Application.dataPath, "Output", "WeaponData.txt");
        Play("menu WeaponData OutputData", "menu WeaponData OutputDataOnlyShow");
        // The third weapon field is Distance, which is read back as 8 for the rifle.
        File.WriteAllText(weapons, File.ReadAllText(weapons).Replace("60 3 6", "70 2 8"));
        Play("menu WeaponData ResetData");
        Assert.Equal(8, Get<Weapon>("rifle").weaponData.Distance);

        string equipment = Path.Combine(Application.dataPath, "Output", "EquipmentData.txt");
        Play("menu EquipmentData OutputData");
        // The third equipment field is AdditionalGrid, which is read back as 6 for the bag.
        File.WriteAllText(equipment, File.ReadAllText(equipment).Replace("0 0 4 0 0 Knapsack", "0 0 6 0 0 Knapsack"));
        Play("menu EquipmentData ResetData");
        Assert.Equal(6, Get<Equipment>("bag").equipmentData.AdditionalGrid);
    }
}
