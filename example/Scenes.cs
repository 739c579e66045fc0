/*
 * Stands in for the game's scene files: builds the Splash and Game scenes in code, with the
 * objects, fields and button wiring that the scripts expect. Sprites and sounds are blank
 * placeholders.
 */
using System.Collections.Generic;
using DRADELIX;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Every object is built in code and wired by direct field assignment; panels reach one another
/// only through these fields and the listeners added here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Both names must be registered before either scene is loaded by name, which Program.Start
    /// does before loading Splash.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Splash", buildSplash);
        Engine.RegisterScene("Game", buildGame);
    }

    /// <summary>
    /// Splash holds only the scene controller, pointed at Game; Program.Start runs frames until
    /// Game becomes the active scene.
    /// </summary>
    static void buildSplash()
    {
        SceneController controller = new GameObject("SceneController").AddComponent<SceneController>();
        controller.isPersistentObject = true;
        controller.startSceneName = "Game";
    }

    #region Helpers
    /// <summary>
    /// Each UI object gets a RectTransform at creation and is parented before its active flag is
    /// set; a null parent leaves it at the scene root, as with the Canvas. Objects built inactive
    /// are still held in fields, but commands cannot find them by name until something activates
    /// them.
    /// </summary>
    static GameObject ui(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// With a key, the text first shows the key itself and a LocalizedText on the same object
    /// carries that key; without one the text starts with no content.
    /// </summary>
    static Text text(string name, Transform parent, string key = null)
    {
        Text t = ui(name, parent).AddComponent<Text>();
        if (key != null)
        {
            t.text = key;
            t.gameObject.AddComponent<LocalizedText>().key = key;
        }
        return t;
    }

    static Image image(string name, Transform parent, bool active = true)
    {
        return ui(name, parent, active).AddComponent<Image>();
    }

    /// <summary>
    /// Buttons are built on an Image, so they also carry one; the listener may be null for map and
    /// recipe buttons, which get theirs afterwards, and a key adds a child text named Label.
    /// </summary>
    static Button button(string name, Transform parent, UnityAction onClick, string key = null)
    {
        Button b = image(name, parent).gameObject.AddComponent<Button>();
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        if (key != null)
        {
            text("Label", b.transform, key);
        }
        return b;
    }

    // An English and a Chinese text; LocalizedObject shows the one of the system language.
    static Text[] pair(string name, Transform parent)
    {
        // The returned array is English first and Chinese second; callers wire index 0 to the
        // English field and index 1 to the Chinese one.
        LocalizedObject lo = ui(name, parent).AddComponent<LocalizedObject>();
        Text en = text(name + "EN", lo.transform), cn = text(name + "CN", lo.transform);
        lo.enObject = en.gameObject;
        lo.cnObject = cn.gameObject;
        return new[] { en, cn };
    }

    // An item slot: grid image, item image carrying ItemDrag with the count text under it, durability image.
    static Item slot(string name, Transform parent, bool isDropPutdown = true)
    {
        Image grid = image(name, parent);
        Item item = grid.gameObject.AddComponent<Item>();
        item.gridImg = grid;
        item.showImg = image("Image", grid.transform);
        item.showImg.gameObject.AddComponent<ItemDrag>();
        item.countTxt = text("Count", item.showImg.transform);
        item.completeImg = image("Durability", grid.transform);
        // Backpack and equipment slots keep the default true; the break-up result, found and make
        // result slots are built with false.
        item.isDropPutdown = isDropPutdown;
        return item;
    }

    static Item[] slots(string name, Transform parent, int count, bool isDropPutdown = true)
    {
        Item[] items = new Item[count];
        for (int i = 0; i < count; i++)
        {
            items[i] = slot(name + i, parent, isDropPutdown);
        }
        return items;
    }

    static AudioClip[] clips(int count)
    {
        AudioClip[] list = new AudioClip[count];
        for (int i = 0; i < count; i++)
        {
            // Each clip is empty and named Sound0 upward.
            list[i] = new AudioClip { name = "Sound" + i };
        }
        return list;
    }

    /// <summary>
    /// Parent of every item and enemy prototype; buildGame sets it before the first item or enemy
    /// call, otherwise those objects would be placed at the scene root.
    /// </summary>
    static Transform prefabs;

    static GameObject item(string id, string en, string cn, float weight, float stackCount, bool isComplete = false)
    {
        GameObject go = new GameObject(id);
        go.transform.SetParent(prefabs);
        BaseObject b = go.AddComponent<BaseObject>();
        b.ID = id;
        b.NameEN = en;
        b.NameCN = cn;
        // Descriptions are just the names in parentheses, with full-width ones for the Chinese
        // text.
        b.Describe = "(" + en + ")";
        b.DescribeCN = "（" + cn + "）";
        b.Weight = weight;
        // Stacking follows the stack size: the key, tools, equipment and weapons with 1 do not
        // stack, while wood with 20 stacks up to 20.
        b.IsStack = stackCount > 1;
        b.StackCount = stackCount;
        b.IsComplete = isComplete;
        // The sprite carries the item ID as its name.
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = id };
        return go;
    }

    static GameObject food(string id, string en, string cn, Food.Type type, float satiety, float thirsty, float hp = 0, GameObject produce = null, People.AdditionalStatus status = 0)
    {
        // Every food weighs 0.3 and stacks to 10; a given produce object is stored as
        // ProduceObject, emptyCan for canned food and emptyBottle for water.
        GameObject go = item(id, en, cn, 0.3f, 10);
        go.AddComponent<Food>().foodData = new Food.Data { Name = en, type = type, HP = hp, Satiety = satiety, Thirsty = thirsty, ProduceObject = produce, additionalStatus = status };
        return go;
    }

    static GameObject equipment(string id, string en, string cn, Equipment.Type type, float defense, float warm, int grid = 0, float speed = 0, float sight = 0)
    {
        // Equipment weighs 1.5, does not stack and is built with IsComplete set; grid, speed and
        // sight fill the additional grid, move speed and sight distance.
        GameObject go = item(id, en, cn, 1.5f, 1, true);
        go.AddComponent<Equipment>().equipmentData = new Equipment.Data { Name = en, type = type, Defense = defense, Warm = warm, AdditionalGrid = grid, AdditionalMoveSpeed = speed, AdditionalSightDistance = sight };
        return go;
    }

    static GameObject weapon(string id, string en, string cn, Weapon.Type type, float attack, float interval, float distance, GameObject bullet)
    {
        // Weapons weigh 2, do not stack and have IsComplete set; the knife passes a null bullet.
        GameObject go = item(id, en, cn, 2, 1, true);
        go.AddComponent<Weapon>().weaponData = new Weapon.Data { Name = en, type = type, Attack = attack, Interval = interval, Distance = distance, Bullet = bullet };
        return go;
    }

    static GameObject medicine(string id, string en, string cn, Medicine.Type type, float hp, People.AdditionalStatus relieve)
    {
        // Medicine weighs 0.1 and stacks to 10; relieve may combine several status flags, as the
        // cold pills do.
        GameObject go = item(id, en, cn, 0.1f, 10);
        go.AddComponent<Medicine>().medicineData = new Medicine.Data { Name = en, type = type, HP = hp, relieveStatue = relieve };
        return go;
    }

    static GameObject enemy(string name, string cn, float hp, float defense, float attack, float speed, float interval, float poison)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(prefabs);
        // Enemies get an empty drop list rather than null; poison fills
        // PeopleAdditionalProbability, 0.2 for the zombie and 0 for the wolf and the bear.
        go.AddComponent<Enemy>().enemyData = new Enemy.Data { Name = name, NameCN = cn, HP = hp, Defense = defense, Attack = attack, MoveSpeed = speed, AttackInterval = interval, PeopleAdditionalProbability = poison, DropResources = new Enemy.DropResource[0] };
        return go;
    }

    static Map.SpecialObject special(GameObject obj, bool isReduce = false)
    {
        // needCount is always 1; a null object is stored as given, which is what every resource or
        // enemy without a requirement receives.
        return new Map.SpecialObject { specialObj = obj, needCount = 1, isSpecialObjReduce = isReduce };
    }

    static Map.ResourcesToBeFound found(GameObject obj, float count, float probability, GameObject specialObj = null, bool isReduce = false)
    {
        return new Map.ResourcesToBeFound { resourceObj = obj, count = count, probability = probability, specialObject = special(specialObj, isReduce) };
    }

    static Map.EnemyToBeFound meet(GameObject obj, float probability, float distance, GameObject specialObj = null)
    {
        return new Map.EnemyToBeFound { enmeyObj = obj, probability = probability, foundDistance = distance, specialObject = special(specialObj) };
    }

    static Map map(Transform parent, Vector3 position, Map.Data data)
    {
        // The button is built with no listener because OnMapClick is a method on the Map added
        // after it; a method group binds its instance when the delegate is created, so it can only
        // be added once the Map exists.
        Button b = button(data.Name, parent, null);
        Text[] name = pair("Name", b.transform);
        name[0].text = data.Name;
        name[1].text = data.NameCN;
        Map m = b.gameObject.AddComponent<Map>();
        m.coolingDownTimeTxt = text("Cooling", b.transform);
        m.mapData = data;
        b.onClick.AddListener(m.OnMapClick);
        // Position is set in world space on the button's transform.
        b.transform.position = position;
        return m;
    }

    static ProductionManual.Manual recipe(GameObject produce, float count, GameObject specialObj, params object[] needs)
    {
        // needs alternates objects and counts, so half its length is the entry count and a
        // trailing odd element is ignored; counts must be boxed ints, since unboxing a float as
        // int throws. recipe(knife, 1, null, scrap, 2, wood, 1) yields two entries: two scrap and
        // one wood.
        ProductionManual.NeedResource[] list = new ProductionManual.NeedResource[needs.Length / 2];
        for (int i = 0; i < list.Length; i++)
        {
            list[i] = new ProductionManual.NeedResource { NeedObjs = (GameObject)needs[2 * i], NeedCount = (int)needs[2 * i + 1] };
        }
        return new ProductionManual.Manual { NeedResources = list, ProduceObject = produce, ProduceCount = count, UseSpecialObject = specialObj };
    }

    static People character(string name, People.Data data, params object[] resources)
    {
        GameObject go = new GameObject(name, typeof(AudioSource));
        // Starting resources use the same object and count pairing as recipe, with ints for the
        // counts.
        InitResource.Data[] list = new InitResource.Data[resources.Length / 2];
        for (int i = 0; i < list.Length; i++)
        {
            list[i] = new InitResource.Data { resourceObj = (GameObject)resources[2 * i], count = (int)resources[2 * i + 1] };
        }
        go.AddComponent<InitResource>().dataInitResources = list;
        People p = go.AddComponent<People>();
        p.peopleData = data;
        // The character object is built inactive.
        go.SetActive(false);
        return p;
    }
    #endregion

    static void buildGame()
    {
        GameObject cameraObj = new GameObject("Main Camera", typeof(Camera));
        // Tagged MainCamera and orthographic.
        cameraObj.tag = "MainCamera";
        cameraObj.GetComponent<Camera>().orthographic = true;

        LocalizationManager localization = new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
        // The fonts are empty Font objects carrying only a name; the mixer is built with the names
        // BG and FX.
        localization.enFont = new Font { name = "Arial" };
        localization.cnFont = new Font { name = "SimHei" };
        new GameObject("DataManager").AddComponent<DataManager>();
        new GameObject("AudioController").AddComponent<AudioController>().audioMixer = new AudioMixer("BG", "FX");

        // Items, enemies: the prefabs
        prefabs = new GameObject("Prefabs").transform;
        // The empty containers come first because canned food and water take them as produce
        // objects.
        GameObject emptyCan = item("empty_can", "Empty can", "空罐", 0.1f, 10);
        GameObject emptyBottle = item("empty_bottle", "Empty bottle", "空瓶", 0.1f, 10);
        GameObject apple = food("apple", "Apple", "苹果", Food.Type.CanEatRaw, 15, 5);
        GameObject canned = food("canned", "Canned food", "罐头", Food.Type.CanEatRaw, 30, 0, 0, emptyCan);
        GameObject rawMeat = food("raw_meat", "Raw meat", "生肉", Food.Type.NoCanEatRaw, 25, 0);
        GameObject cookedMeat = food("cooked_meat", "Cooked meat", "熟肉", Food.Type.CanEatRaw, 40, 0, 5);
        GameObject mushroom = food("mushroom", "Mushroom", "蘑菇", Food.Type.CanEatRaw, 5, 2, 0, null, People.AdditionalStatus.Poisoning);
        GameObject water = food("water", "Water", "水", Food.Type.CanEatRaw, 0, 35, 0, emptyBottle);
        GameObject hat = equipment("hat", "Hat", "帽子", Equipment.Type.Hat, 2, 3);
        GameObject coat = equipment("coat", "Coat", "大衣", Equipment.Type.Clothes, 3, 10);
        GameObject trousers = equipment("trousers", "Trousers", "裤子", Equipment.Type.Trousers, 2, 5);
        GameObject boots = equipment("boots", "Boots", "靴子", Equipment.Type.Shoes, 1, 2, 0, 1);
        GameObject vest = equipment("vest", "Body armor", "防弹衣", Equipment.Type.BodyArmor, 15, 1);
        GameObject bag = equipment("bag", "Bag", "背包", Equipment.Type.Knapsack, 0, 0, 4);
        GameObject glasses = equipment("glasses", "Binoculars", "望远镜", Equipment.Type.Eye, 0, 0, 0, 0, 2);
        GameObject rifleAmmo = item("rifle_ammo", "Rifle ammo", "步枪子弹", 0.05f, 30);
        GameObject pistolAmmo = item("pistol_ammo", "Pistol ammo", "手枪子弹", 0.02f, 30);
        GameObject rifle = weapon("rifle", "Rifle", "步枪", Weapon.Type.PrimaryWeapon, 60, 3, 6, rifleAmmo);
        GameObject pistol = weapon("pistol", "Pistol", "手枪", Weapon.Type.SecondWeapon, 30, 1.5f, 4, pistolAmmo);
        GameObject knife = weapon("knife", "Knife", "刀", Weapon.Type.MeleeWeapon, 15, 1, 1, null);
        GameObject bandage = medicine("bandage", "Bandage", "绷带", Medicine.Type.Bandage, 5, People.AdditionalStatus.Hemorrhage);
        GameObject pills = medicine("pills", "Cold pills", "感冒药", Medicine.Type.Coldrex, 2, People.AdditionalStatus.Cold | People.AdditionalStatus.HighFever);
        GameObject antidote = medicine("antidote", "Antidote", "血清", Medicine.Type.Serum, 0, People.AdditionalStatus.Poisoning | People.AdditionalStatus.Inflammation);
        GameObject wood = item("wood", "Wood", "木头", 1, 20);
        GameObject stone = item("stone", "Stone", "石头", 1, 20);
        GameObject herb = item("herb", "Herb", "草药", 0.1f, 20);
        GameObject fish = item("fish", "Fish", "鱼", 0.5f, 10);
        GameObject axe = item("axe", "Axe", "斧头", 2, 1, true);
        GameObject pot = item("pot", "Pot", "锅", 1.5f, 1, true);
        GameObject scrap = item("scrap", "Scrap", "废料", 0.5f, 20);
        GameObject bait = item("bait", "Bait", "鱼饵", 0.1f, 10);
        GameObject key = item("key", "Bunker key", "地堡钥匙", 0.1f, 1);
        GameObject furniture = item("furniture", "Old chair", "旧椅子", 3, 5);
        // Breaking up the chair yields three wood and one scrap.
        furniture.AddComponent<BreakUp>().breakUpData = new[] { new BreakUp.Data { ProduceObject = wood, Count = 3 }, new BreakUp.Data { ProduceObject = scrap, Count = 1 } };
        // Arguments run HP, defense, attack, move speed, attack interval and poison chance: the
        // zombie has 40 HP, 2 defense, 14 attack, speed 1.2, interval 3 and 0.2 poison.
        GameObject zombie = enemy("Zombie", "丧尸", 40, 2, 14, 1.2f, 3, 0.2f);
        GameObject wolf = enemy("Wolf", "狼", 25, 1, 40, 1.5f, 3, 0);
        GameObject bear = enemy("Bear", "熊", 200, 8, 65, 1, 4, 0);

        // Each of the thirty-three item prototypes above sits in exactly one of these lists; ammo,
        // scrap, bait, the key, furniture and the empty containers fall under Other.
        BaseObjectManager objects = new GameObject("BaseObjectManager").AddComponent<BaseObjectManager>();
        objects.ObjFoodList = new List<GameObject> { apple, canned, rawMeat, cookedMeat, mushroom };
        objects.ObjDrinkList = new List<GameObject> { water };
        objects.ObjEquipmentList = new List<GameObject> { hat, coat, trousers, boots, vest, bag, glasses };
        objects.ObjWeaponList = new List<GameObject> { rifle, pistol, knife };
        objects.ObjMedicineList = new List<GameObject> { bandage, pills, antidote };
        objects.ObjNaturalsList = new List<GameObject> { wood, stone, herb, fish };
        objects.ObjToolList = new List<GameObject> { axe, pot };
        objects.ObjOtherList = new List<GameObject> { rifleAmmo, pistolAmmo, scrap, bait, key, furniture, emptyCan, emptyBottle };
        OutputEmemy enemyData = new GameObject("EnemyData").AddComponent<OutputEmemy>();
        enemyData.outputFileName = "EnemyData";
        enemyData.prefabs = new List<GameObject> { zombie, wolf, bear };
        OutputEquipment equipmentData = new GameObject("EquipmentData").AddComponent<OutputEquipment>();
        equipmentData.outputFileName = "EquipmentData";
        // The equipment and weapon exporters get the very list instances the manager holds, not
        // copies.
        equipmentData.prefabs = objects.ObjEquipmentList;
        OutputWeapon weaponData = new GameObject("WeaponData").AddComponent<OutputWeapon>();
        weaponData.outputFileName = "WeaponData";
        weaponData.prefabs = objects.ObjWeaponList;

        new GameObject("TimeController").AddComponent<TimeController>();
        WeatherController weather = new GameObject("WeatherController").AddComponent<WeatherController>();
        // Day 300 falls in Winter's range of 273 to 365; each season's MaxDay equals the next
        // season's MinDay, so the ranges leave no gap.
        weather.startDayInYearIndex = 300;
        weather.weatherData = new[]
        {
            new WeatherController.Weather { Name = "Spring", NameCN = "春", Temperature = 15, FloatingDegree = 5, MinDay = 0, MaxDay = 91 },
            new WeatherController.Weather { Name = "Summer", NameCN = "夏", Temperature = 28, FloatingDegree = 5, MinDay = 91, MaxDay = 182 },
            new WeatherController.Weather { Name = "Autumn", NameCN = "秋", Temperature = 14, FloatingDegree = 5, MinDay = 182, MaxDay = 273 },
            new WeatherController.Weather { Name = "Winter", NameCN = "冬", Temperature = -2, FloatingDegree = 5, MinDay = 273, MaxDay = 365 },
        };

        ProductionManual manual = new GameObject("ProductionManual").AddComponent<ProductionManual>();
        // Cooked meat takes one raw meat and one wood and names the pot as its special object; the
        // other recipes name none.
        manual.manualFoods = new[] { recipe(cookedMeat, 1, pot, rawMeat, 1, wood, 1) };
        manual.manualEquipments = new[] { recipe(hat, 1, null, scrap, 2) };
        manual.manualWeapons = new[] { recipe(knife, 1, null, scrap, 2, wood, 1) };
        manual.manualMedicines = new[] { recipe(bandage, 1, null, herb, 2) };
        manual.manualNaturals = new[] { recipe(stone, 1, null, scrap, 1) };
        manual.manualTools = new[] { recipe(axe, 1, null, wood, 2, stone, 2) };

        CareerController career = new GameObject("CareerController").AddComponent<CareerController>();
        // Hunter is index 0 and Doctor index 1, matching the order of the character toggles and
        // both description arrays. The Doctor starts with the key that Bunker names as its special
        // object, while Town lists the key at probability 0.05.
        career.characterObjs = new[]
        {
            character("Hunter", new People.Data { Lucky = 3, Firearms = 5, Make = 2, Cooking = 1, Treatment = 1, Break = 1, BackpackCount = 6 },
                pistol, 1, pistolAmmo, 10, apple, 2, water, 2, bait, 2).gameObject,
            character("Doctor", new People.Data { Lucky = 1, Cooking = 2, Treatment = 5, Break = 4, BackpackCount = 10 },
                bandage, 2, pills, 1, rawMeat, 2, knife, 1, axe, 1, pot, 1, furniture, 1, wood, 2, key, 1).gameObject,
        };

        // The canvas and its panels
        Transform canvas = ui("Canvas", null).transform;
        canvas.gameObject.AddComponent<Canvas>();
        canvas.gameObject.AddComponent<LocalizedFont>();
        UI_GameCanvas game = canvas.gameObject.AddComponent<UI_GameCanvas>();

        // The four map buttons and the target flag are children of this ScrollRect.
        game.mapMove = ui("MapView", canvas).AddComponent<ScrollRect>();
        Transform mapView = game.mapMove.transform;
        // The maps sit on a two-by-two grid three units apart: Home and Forest on the lower row,
        // Town and Bunker on the upper one.
        map(mapView, new Vector3(0.86f, 0.83f, 90), new Map.Data
        {
            Name = "Home", NameCN = "家", MapExplain = "Your shelter.", MapExplainCN = "你的住所。", DangerousLevel = 1, EnemyProbability = 0.3f,
            ResourcesToBeFounds = new[] { found(wood, 2, 0.3f), found(water, 1, 0.2f), found(furniture, 1, 0.1f) },
            EnemysToBeFounds = new[] { meet(zombie, 0.4f, 4) },
        });
        // In Forest, wood names the axe as its special object, and fish names bait with isReduce
        // set.
        map(mapView, new Vector3(3.86f, 0.83f, 90), new Map.Data
        {
            Name = "Forest", NameCN = "森林", MapExplain = "Trees, a lake and wolves.", MapExplainCN = "树林、湖和狼。", DangerousLevel = 2, EnemyProbability = 0.2f,
            ResourcesToBeFounds = new[] { found(wood, 3, 0.5f, axe), found(fish, 1, 0.4f, bait, true), found(herb, 2, 0.3f), found(mushroom, 1, 0.3f) },
            EnemysToBeFounds = new[] { meet(wolf, 0.4f, 5) },
        });
        // Town's bear entry names the binoculars as its special object.
        map(mapView, new Vector3(0.86f, 3.83f, 90), new Map.Data
        {
            Name = "Town", NameCN = "小镇", MapExplain = "Ruins full of the dead.", MapExplainCN = "满是丧尸的废墟。", DangerousLevel = 3, EnemyProbability = 0.5f,
            ResourcesToBeFounds = new[] { found(canned, 1, 0.3f), found(scrap, 2, 0.4f), found(pistolAmmo, 5, 0.3f), found(coat, 1, 0.1f), found(rifle, 1, 0.05f), found(key, 1, 0.05f) },
            EnemysToBeFounds = new[] { meet(zombie, 0.6f, 3), meet(bear, 0.2f, 6, glasses) },
        });
        // Bunker is of type Hide, names the key as EspecialObject, leaves EnemyProbability at its
        // default and has an empty enemy array rather than null.
        map(mapView, new Vector3(3.86f, 3.83f, 90), new Map.Data
        {
            Name = "Bunker", NameCN = "地堡", MapExplain = "A locked army bunker.", MapExplainCN = "上锁的军用地堡。", DangerousLevel = 4, type = Map.Type.Hide,
            EspecialObject = special(key), ResourcesToBeFounds = new[] { found(rifleAmmo, 10, 0.5f), found(vest, 1, 0.2f) },
            EnemysToBeFounds = new Map.EnemyToBeFound[0],
        });
        // The flag starts hidden and is handed to the map explain panel below.
        GameObject targetFlag = image("TargetFlag", mapView, false).gameObject;

        // Character
        Transform characterPanel = ui("CharacterPanel", canvas).transform;
        text("Title", characterPanel, "choose_survivor");
        Toggle[] toggles = { ui("Character1", characterPanel).AddComponent<Toggle>(), ui("Character2", characterPanel).AddComponent<Toggle>() };
        Text[] describe = pair("Describe", characterPanel);
        InputField nameInput = ui("NameInput", characterPanel).AddComponent<InputField>();
        UI_CharacterPanel characterUI = characterPanel.gameObject.AddComponent<UI_CharacterPanel>();
        characterUI.characterToggles = toggles;
        characterUI.describes = new[] { "Hunter: lucky, good with firearms.", "Doctor: good at treatment and taking things apart." };
        characterUI.describeCNs = new[] { "猎人：幸运，擅长枪械。", "医生：擅长医疗和拆解。" };
        characterUI.characterDescribeTxt = describe[0];
        characterUI.characterDescribeCNTxt = describe[1];
        characterUI.nameIF = nameInput;
        foreach (Toggle toggle in toggles)
        {
            // Each listener keeps its own toggle to compare against.
            Toggle self = toggle;
            // The toggle group: one character at a time.
            toggle.onValueChanged.AddListener(on =>
            {
                // Turning one toggle on sets each toggle to whether it is that one, so the others
                // receive false and their listeners do nothing; only the toggle turned on calls
                // OnChangeCharacter.
                if (on)
                {
                    foreach (Toggle other in toggles)
                    {
                        other.isOn = other == self;
                    }
                    characterUI.OnChangeCharacter();
                }
            });
        }
        // The Hunter is selected after the listeners and all characterUI fields are in place, so
        // OnChangeCharacter runs here with those fields set.
        toggles[0].isOn = true;
        button("StartButton", characterPanel, characterUI.OnStartNewGame, "start");
        LocalizedObject logo = ui("Logo", characterPanel).AddComponent<LocalizedObject>();
        logo.enObject = image("LogoEN", logo.transform).gameObject;
        logo.cnObject = image("LogoCN", logo.transform).gameObject;

        // Equipment
        Transform equipmentPanel = ui("EquipmentPanel", canvas).transform;
        text("Title", equipmentPanel, "equipment");
        Text playerName = text("PlayerName", equipmentPanel);
        Text attack = text("Attack", equipmentPanel), defense = text("Defense", equipmentPanel), moveSpeed = text("MoveSpeed", equipmentPanel);
        // The name order matters: the first seven slots are equipment typed by casting i+1 to
        // Equipment.Type, and the last three are weapons typed by casting i-6 to Weapon.Type, so
        // Primary, Second and Melee get values 1, 2 and 3.
        string[] equipmentNames = { "Hat", "Clothes", "Trousers", "Shoes", "BodyArmor", "Knapsack", "Eye", "Primary", "Second", "Melee" };
        Item[] gear = new Item[equipmentNames.Length];
        for (int i = 0; i < gear.Length; i++)
        {
            gear[i] = slot(equipmentNames[i] + "Slot", equipmentPanel);
            gear[i].isEquipmentItem = i < 7;
            gear[i].itemEquipmentType = (Equipment.Type)(i + 1);
            gear[i].isWeaponItem = i >= 7;
            gear[i].itemWeaponType = (Weapon.Type)(i - 6);
        }
        UI_EquipmentPanel equipmentUI = equipmentPanel.gameObject.AddComponent<UI_EquipmentPanel>();
        equipmentUI.nameTxt = playerName;
        equipmentUI.attackTxt = attack;
        equipmentUI.defenseTxt = defense;
        equipmentUI.moveSpeedTxt = moveSpeed;
        equipmentUI.HatItem = gear[0];
        equipmentUI.ClothesItem = gear[1];
        equipmentUI.TrousersItem = gear[2];
        equipmentUI.ShoesItem = gear[3];
        equipmentUI.BodyArmorItem = gear[4];
        equipmentUI.KnapsackItem = gear[5];
        equipmentUI.EyeItem = gear[6];
        equipmentUI.PrimaryWeapon = gear[7];
        equipmentUI.SecondWeapon = gear[8];
        equipmentUI.MeleeWeapon = gear[9];
        // A method group can be used here because equipmentUI already exists.
        button("CloseEquipment", equipmentPanel, equipmentUI.OnCloseBackpackPanel, "close");

        // Backpack
        Transform backpackPanel = ui("BackpackPanel", canvas).transform;
        // backpack starts null because the lambdas below capture the variable, not its value; it
        // is assigned further down, before any click can run them.
        UI_BackpackPanel backpack = null;
        text("Title", backpackPanel, "backpack");
        Text weight = text("Weight", backpackPanel), gridCount = text("GridCount", backpackPanel);
        Item[] bagItems = new Item[14];
        for (int i = 0; i < bagItems.Length; i++)
        {
            // All fourteen slots share the name Bag; each gets its own Button whose listener
            // passes that slot's GameObject.
            Item bagItem = bagItems[i] = slot("Bag", backpackPanel);
            bagItem.gameObject.AddComponent<Button>().onClick.AddListener(() => backpack.OnItemClick(bagItem.gameObject));
        }
        GameObject selectFlag = image("SelectFlag", backpackPanel, false).gameObject;
        Text selectWeight = text("SelectWeight", backpackPanel), selectDescribe = text("SelectDescribe", backpackPanel);
        Button use = button("Use", backpackPanel, () => backpack.OnUseClick());
        Text[] useText = pair("UseText", use.transform);
        Button split = button("Split", backpackPanel, () => backpack.OnSplitClick(), "split");
        Button breakUp = button("BreakUp", backpackPanel, () => backpack.OnBreakUpClick(), "break_up");
        button("Delete", backpackPanel, () => backpack.OnDeleteClick(), "delete");
        // The break-up progress object and the result panel start hidden.
        GameObject breakUpState = ui("BreakingUp", backpackPanel, false);
        Image breakUpBar = image("BreakUpBar", breakUpState.transform);
        GameObject breakUpPanel = ui("BreakUpPanel", backpackPanel, false);
        Item[] breakUpResults = slots("Result", breakUpPanel.transform, 3, false);
        button("CloseBreakUp", breakUpPanel.transform, () => backpack.OnCloseBreakUpClick(), "close");
        backpack = backpackPanel.gameObject.AddComponent<UI_BackpackPanel>();
        backpack.weightTxt = weight;
        backpack.backpackCountTxt = gridCount;
        backpack.items = bagItems;
        backpack.selectFlagObj = selectFlag;
        backpack.selectItemWeightTxt = selectWeight;
        backpack.selectItemResourceDescribe = selectDescribe;
        backpack.breakUpPanelObj = breakUpPanel;
        backpack.breakUpStateObj = breakUpState;
        backpack.breakUpDownTimeImg = breakUpBar;
        backpack.breakUpItemResults = breakUpResults;
        backpack.splitBtn = split;
        backpack.breakUpBtn = breakUp;
        backpack.useBtn = use;
        backpack.useButtonTxt = useText[0];
        backpack.useButtonCNTxt = useText[1];
        backpack.soundAudio = backpackPanel.gameObject.AddComponent<AudioSource>();
        // Five empty clips for the backpack's sound list.
        backpack.sounds = clips(5);

        // Explore
        Transform explorePanel = ui("ExplorePanel", canvas, false).transform;
        // Same pattern as the backpack: explore is captured by the lambdas and assigned below.
        UI_ExplorePanel explore = null;
        text("Title", explorePanel, "explore");
        Text mapName = text("MapName", explorePanel);
        Text[] log = pair("Log", explorePanel);
        Button leave = button("Leave", explorePanel, () => explore.OnCloseExplorePanel(), "leave");
        GameObject reduceHP = image("ReduceHP", explorePanel, false).gameObject;
        // The found panel hangs from the Canvas, not from the explore panel, and starts hidden.
        Transform foundPanel = ui("FoundPanel", canvas, false).transform;
        Scrollbar scrollbar = ui("Scrollbar", foundPanel).AddComponent<Scrollbar>();
        Item[] foundItems = slots("Found", foundPanel, 90, false);
        button("CloseFound", foundPanel, () => explore.OnCloseExploreFondResources(), "close");
        explore = explorePanel.gameObject.AddComponent<UI_ExplorePanel>();
        explore.exploreMapNameTxt = mapName;
        explore.exploreEventLogTxt = log[0];
        explore.exploreEventLogCNTxt = log[1];
        explore.leaveExploreBtn = leave;
        explore.exploreFindResourcesPanel = foundPanel.gameObject;
        explore.exploreScrollbar = scrollbar;
        explore.reduceHPObj = reduceHP;
        explore.items = foundItems;
        explore.soundAudio = explorePanel.gameObject.AddComponent<AudioSource>();
        explore.soundAudio.clip = new AudioClip { name = "Explore" };

        // Map explain
        Transform explainPanel = ui("MapExplainPanel", canvas, false).transform;
        // Same capture pattern; explain is assigned after both of its buttons are built.
        UI_MapExplainPanel explain = null;
        Text[] explainText = pair("Explain", explainPanel);
        Text exploreTime = text("ExploreTime", explainPanel);
        // Five danger flag images are handed to the panel as one array.
        Image[] dangers = new Image[5];
        for (int i = 0; i < dangers.Length; i++)
        {
            dangers[i] = image("Danger" + i, explainPanel);
        }
        button("Explore", explainPanel, () => explain.OnExploreMapClick(), "explore");
        button("CloseExplain", explainPanel, () => explain.OnCloseMapExplainPanel(), "close");
        explain = explainPanel.gameObject.AddComponent<UI_MapExplainPanel>();
        explain.mapExplainTxt = explainText[0];
        explain.mapExplainCNTxt = explainText[1];
        explain.exploreTimeTxt = exploreTime;
        explain.dangerousFlags = dangers;
        explain.targetFlagObj = targetFlag;

        // Work
        Transform workPanel = ui("WorkPanel", canvas, false).transform;
        UI_WorkPanel work = null;
        text("Title", workPanel, "work");
        Text needResources = text("NeedResources", workPanel);
        Button make = button("Make", workPanel, () => work.OnMakeClick(), "make");
        Item makeResult = slot("MakeResult", workPanel, false);
        GameObject making = ui("Making", workPanel, false);
        Image makeBar = image("MakeBar", making.transform);
        string[] types = { "Food", "Equipment", "Weapon", "Medicine", "Natural", "Tool" };
        ProductionManual.Manual[][] manuals = { manual.manualFoods, manual.manualEquipments, manual.manualWeapons, manual.manualMedicines, manual.manualNaturals, manual.manualTools };
        GameObject[] typePanels = new GameObject[types.Length];
        GameObject[][] recipes = new GameObject[types.Length][];
        for (int i = 0; i < types.Length; i++)
        {
            // index copies i because a for loop has one variable for all iterations; lambdas
            // capturing i itself would all read 6 once the loop ends.
            int index = i;
            button(types[i] + "Type", workPanel, () => work.OnMakeTypeClick(index));
            typePanels[i] = ui(types[i] + "Recipes", workPanel);
            recipes[i] = new GameObject[manuals[i].Length];
            for (int j = 0; j < recipes[i].Length; j++)
            {
                // Each recipe button is named after its type and passes its own GameObject;
                // recipes[i][j] lines up with manuals[i][j].
                GameObject recipeObj = recipes[i][j] = button(types[i], typePanels[i].transform, null).gameObject;
                recipeObj.GetComponent<Button>().onClick.AddListener(() => work.OnItemClick(recipeObj));
                image("Icon", recipeObj.transform);
            }
        }
        button("CloseWork", workPanel, () => work.OnCloseWorkPanel(), "close");
        // work is assigned only now, after every lambda that captures it.
        work = workPanel.gameObject.AddComponent<UI_WorkPanel>();
        work.needResourcesTxt = needResources;
        work.makeBtn = make;
        work.makeItemResult = makeResult;
        work.makeStateObj = making;
        work.makeDownTimeImg = makeBar;
        work.makeTypePanels = typePanels;
        work.makeFoodItems = recipes[0];
        work.makeEquipmentItems = recipes[1];
        work.makeWeaponItems = recipes[2];
        work.makeMedicineItems = recipes[3];
        work.makeNaturalsItems = recipes[4];
        work.makeToolItems = recipes[5];
        work.soundAudio = workPanel.gameObject.AddComponent<AudioSource>();
        work.makeSounds = clips(6);

        // Sleep
        Transform sleepPanel = ui("SleepPanel", canvas, false).transform;
        UI_SleepPanel sleep = null;
        text("Title", sleepPanel, "sleep");
        Text hours = text("Hours", sleepPanel);
        Slider hoursSlider = ui("HoursSlider", sleepPanel).AddComponent<Slider>();
        // Range and starting value are set before the listener is added, so building triggers no
        // OnTimeChangeSlider while sleep is still null.
        hoursSlider.minValue = 1;
        hoursSlider.maxValue = 12;
        hoursSlider.value = 1;
        hoursSlider.onValueChanged.AddListener(v => sleep.OnTimeChangeSlider());
        GameObject sleeping = ui("Sleeping", sleepPanel, false);
        Image sleepBar = image("SleepBar", sleeping.transform);
        button("Sleep", sleepPanel, () => sleep.OnSleepClick(), "sleep");
        button("CloseSleep", sleepPanel, () => sleep.OnCloseSleepPanel(), "close");
        sleep = sleepPanel.gameObject.AddComponent<UI_SleepPanel>();
        sleep.sleepTimeTxt = hours;
        sleep.sleepTimeSlider = hoursSlider;
        sleep.sleepDownTimeImg = sleepBar;
        sleep.sleepStateObj = sleeping;

        // Setting
        Transform settingPanel = ui("SettingPanel", canvas, false).transform;
        UI_SettingPanel setting = null;
        text("Title", settingPanel, "setting");
        Toggle music = ui("Music", settingPanel).AddComponent<Toggle>(), sound = ui("Sound", settingPanel).AddComponent<Toggle>();
        // Both toggles start with no explicit value, and their listeners reach setting only once
        // it is assigned below.
        music.onValueChanged.AddListener(on => setting.OnChangeMusic());
        sound.onValueChanged.AddListener(on => setting.OnChangeSound());
        button("Save", settingPanel, () => setting.OnSaveData(), "save");
        button("CloseSetting", settingPanel, () => setting.OnCloseSettingPanel(), "close");
        setting = settingPanel.gameObject.AddComponent<UI_SettingPanel>();
        setting.musicToggle = music;
        setting.soundToggle = sound;

        // Over
        Transform overPanel = ui("OverPanel", canvas, false).transform;
        text("Title", overPanel, "game_over");
        // From here on, buttons use method groups, which need the panel to exist already; the
        // earlier panels use lambdas because their components are added after their buttons.
        UI_OverPanel over = overPanel.gameObject.AddComponent<UI_OverPanel>();
        over.survivalDayTxt = text("SurvivalDays", overPanel);
        button("TryAgain", overPanel, over.OnTryAgain, "try_again");

        // Shop
        Transform shopPanel = ui("IAPPanel", canvas, false).transform;
        text("Title", shopPanel, "shop");
        // Two coin products; each gets price and count texts plus a Buy button named after its
        // count, whose listener does nothing.
        IAPPanel.IAPData[] products = { new IAPPanel.IAPData { projectId = "coins_100", price = "$0.99", count = 100 }, new IAPPanel.IAPData { projectId = "coins_600", price = "$4.99", count = 600 } };
        foreach (IAPPanel.IAPData product in products)
        {
            product.priceText = text("Price" + product.count, shopPanel);
            product.countText = text("Count" + product.count, shopPanel);
            product.buyButton = button("Buy" + product.count, shopPanel, () => { }, "buy");
        }
        shopPanel.gameObject.AddComponent<IAPPanel>().iapDatas = products;
        // The shop is closed here and opened from the top panel by setting its object active
        // directly, without a panel script method.
        button("CloseShop", shopPanel, () => shopPanel.gameObject.SetActive(false), "close");

        // Top panel
        Transform topPanel = ui("TopPanel", canvas).transform;
        UI_TopPanel top = topPanel.gameObject.AddComponent<UI_TopPanel>();
        top.HPImage = image("HPBar", topPanel);
        top.satietyImage = image("SatietyBar", topPanel);
        top.thirstyImage = image("ThirstyBar", topPanel);
        top.fatigueImage = image("FatigueBar", topPanel);
        top.dayTxt = text("Day", topPanel);
        top.timeTxt = text("Time", topPanel);
        top.timeImg = image("TimeBar", topPanel);
        top.weatherTxt = text("Weather", topPanel);
        top.additionalStatusTxt = text("Status", topPanel);
        // These method groups are valid because every panel they bind to has been built above.
        button("BackpackButton", topPanel, equipmentUI.OnOpenBackpackPanel, "backpack");
        button("WorkButton", topPanel, work.OnOpenWorkPanel, "work");
        button("SleepButton", topPanel, sleep.OnOpenSleepPanel, "sleep");
        button("SettingButton", topPanel, setting.OnOpenSettingPanel, "setting");
        button("ShopButton", topPanel, () => shopPanel.gameObject.SetActive(true), "shop");

        // The black panel starts hidden and carries its own BlackPanel component.
        GameObject blackPanel = image("BlackPanel", canvas, false).gameObject;
        blackPanel.AddComponent<BlackPanel>();

        // Hands every panel component and the black panel to UI_GameCanvas under the field names
        // that component uses.
        game.ExporePanel = explore;
        game.BackpackPanel = backpack;
        game.EquipmentPanel = equipmentUI;
        game.TopPanel = top;
        game.MapExplainPanel = explain;
        game.OverPanel = over;
        game.CharacterPanel = characterUI;
        game.blackPanel = blackPanel;
    }
}
