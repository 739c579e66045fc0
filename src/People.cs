/*
 * The player character: base attributes and maxima, current survival values, status flags,
 * automatic combat and travel on the map. InitPeople loads saved values, derives combat and
 * carrying values through CalculatePeopleParameters, then starts timed coroutines. These drain
 * satiety and thirst, raise fatigue, roll for cold and other status effects, and turn statuses
 * into HP loss and stat penalties. Derived values are always equipment-panel totals plus a base
 * value from peopleData times a multiplier. Recovery uses 1, Dizzy 0.8 and Weak 0.7, so equipment
 * changes and status ticks keep overwriting each other. Update auto-attacks the nearest enemy
 * while a map is entered. checkDead ends the run by stopping coroutines, showing the game-over
 * panel and deleting saved data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// 玩家
/// </summary>
public class People : MonoBehaviour {

    /// <summary>
    /// Base values set in the Inspector. HP, Satiety, Thirsty and Fatigue are the upper clamps for
    /// the current values, and the others are the bases that the percentage multipliers scale.
    /// </summary>
    [System.Serializable]
    public class Data
    {
        [Header("Attribute")]
        [Range(0, 10), Tooltip("幸运值")]
        public int Lucky;
        [Range(0, 10), Tooltip("口才")]
        public int Eloquence;
        /// <summary>
        /// Firearm damage is multiplied by 1 + Firearms / 10, so 5 gives 1.5 times the weapon's
        /// attack.
        /// </summary>
        [Range(0, 10), Tooltip("枪械")]
        public int Firearms;
        [Range(0, 10), Tooltip("制作")]
        public int Make;
        [Range(0, 10), Tooltip("烹饪")]
        public int Cooking;
        [Range(0, 10), Tooltip("医疗")]
        public int Treatment;
        [Range(0, 10), Tooltip("拆卸")]
        public int Break;

        [Header("Parameter")]
        [Tooltip("健康值")]
        public float HP = 100;
        [Tooltip("饱食度")]
        public float Satiety = 100;
        [Tooltip("口渴值")]
        public float Thirsty = 100;
        [Tooltip("疲劳值")]
        public float Fatigue = 100;
        [Tooltip("负重")]
        public float Weight = 50;
        [Tooltip("防御")]
        public float Defense = 10;
        [Tooltip("攻击力")]
        public float Attack = 20;
        [Tooltip("徒手攻击间隔")]
        public float AttackInterval = 2;
        [Tooltip("徒手攻击距离")]
        public float AttackDistance = 0.6f;
        [Tooltip("移动速度")]
        public float MoveSpeed = 5;
        [Tooltip("初始背包容量")]
        public int BackpackCount = 2;
    }
    /// <summary>
    /// 人物目前状态
    /// </summary>
    public enum AdditionalStatus
    {
        /// <summary>
        /// Values are powers of two so several statuses combine in one value through |= and are
        /// removed with &amp;= ~. No status at all is the unnamed value 0.
        /// </summary>
        Cold = 1, //感冒
        HighFever = 2, //高烧
        Hemorrhage = 4,//失血
        Poisoning = 8,//中毒
        Inflammation = 16,//发炎 
        Weak = 32,//虚弱
        Dizzy = 64,//晕眩
    }

    public People.Data peopleData; //数据

    [Header("People Current Parameter")]

    public float HP; //当前体质
    public float satiety; //饱食度
    public float thirsty; //口渴值
    public float fatigue; //疲劳值

    public float defense; //防御
    public float attack; //攻击力
    /// <summary>
    /// Base attack times the current multiplier, without weapons. Melee and unarmed attacks use it,
    /// ranged attacks do not.
    /// </summary>
    public float bareHandsAttack; //徒手攻击力

    public float moveSpeed; //移动速度
    public float additionalSightDistance; //额外增加地图感知距离
    public float warm; //装备防寒

    /// <summary>
    /// Carrying limit; IsOverweight compares the backpack's total weight against it.
    /// </summary>
    public float weight; //负重上限
    public int backpackGridCount; //背包格子数量
    public AdditionalStatus additionalStatus;//目前人物状态

    /// <summary>
    /// Non-null while the player is inside an exploration map. It gates auto-attacking and
    /// IsCanOperation.
    /// </summary>
    private Map exploreMap;//探索地图
    private bool isMoveProgress; //玩家是否在移动中
    //武器
    private Weapon primaryWeapon;
    private Weapon secondWeapon;
    private Weapon meleeWeapon;
    /// <summary>
    /// Bullet IDs are cached by resetWeapon, and ToAttack fires a ranged weapon only when the
    /// backpack holds that resource.
    /// </summary>
    private string primaryWeaponBulletID; // 主武器子弹id
    private string secondWeaponBulletID; // 副武器子弹id
    private float lastHandsAttackTime; //上次徒手攻击时间
    private float lastPrimaryWeaponAttackTime; //上次主武器攻击时间
    private float lastSecondWeaponAttackTime; //上次副武器攻击时间
    private float lastMeleeWeaponAttackTime; //上次近战武器攻击时间
    private AudioSource soundAudio; //人物移动音效



    // Use this for initialization
    void Start( )
    {
        soundAudio = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        //攻击
        if (HP > 0 && exploreMap != null) ToAttack();
        // Checked every frame, so HP lost from any source ends the game on the next frame.
        checkDead();
    }

    /// <summary>
    /// 本地存档数据初始化 保存数据时要保存的数据
    /// </summary>
    public void InitPeople()
    {
        //初始化游戏地图状态
        UI_GameCanvas.controller.SetMapMove(DataManager.Instance.GetMapPosition());

        //初始化玩家位置
        transform.position = DataManager.Instance.GetPlayerPosition();

        //初始化玩家状态
        HP = DataManager.Instance.GetHP();
        // Loaded values are set before CalculatePeopleParameters and before the coroutines start,
        // so the first ticks work on restored state. Each call starts another copy of every loop.
        satiety = DataManager.Instance.GetSatiety();
        thirsty = DataManager.Instance.GetThirsty();
        fatigue = DataManager.Instance.GetFatigue();
        additionalStatus = DataManager.Instance.GetAdditionalStateus();


        //初始化玩家参数
        CalculatePeopleParameters();



        //计算玩家饱食度、口渴值、疲劳值、图标的变化情况
        StartCoroutine(IE_updateByTime());

        //计算玩家防寒值和温度值
        StartCoroutine(IE_checkWarmByTime());

        //查看状态结果
        StartCoroutine(IE_checkAdditionalsResult());

    }
    /// <summary>
    /// 设置人物初始化携带物品
    /// </summary>
    public void SetPeopleInitResources()
    {
        // Each entry goes into the backpack at full completeness (1), and the result is saved once
        // at the end.
        InitResource.Data[] dis = GetComponent<InitResource>().dataInitResources;
        if (dis != null)
        {
            for (int i = 0; i < dis.Length; i++)
            {
                UI_GameCanvas.controller.BackpackPanel.PutBackpackItem(dis[i].resourceObj.GetComponent<SpriteRenderer>().sprite, dis[i].count, dis[i].resourceObj, 1);
            }
            DataManager.Instance.SaveGameData();//存档物品栏数据
        }
    }
    /// <summary>
    /// 根据时间计算温度
    /// </summary>
    /// <returns></returns>
    IEnumerator IE_checkWarmByTime()
    {
        // Each pass waits Time.deltaTime * 150 seconds, with deltaTime read when the wait starts.
        while (HP > 0)
        {
            float temperature = WeatherController.Instance.timeTemperature;
            // If temperature plus equipment warmth is below 18, there is a 0.8% chance per pass of
            // catching Cold. For example, 10 degrees with warm 5 gives 15, which qualifies.
            if (temperature + warm < 18 && Random.Range(0, 1f) < 0.008f)
            {
                additionalStatus |= AdditionalStatus.Cold;
            }
            yield return new WaitForSeconds(Time.deltaTime * 150);
        }
    }

    /// <summary>
    /// 饱食度口渴度更新
    /// </summary>
    /// <returns></returns>
    IEnumerator IE_updateByTime()
    {
        // Runs until checkDead stops all coroutines.
        while (true)
        {
            // The wait and the changes below share the step deltaTime * 10. With deltaTime 0.02
            // the step is 0.2, so satiety drops by 0.016, thirst by 0.012 and fatigue rises by
            // 0.006 per tick.
            yield return new WaitForSeconds(Time.deltaTime * 10);

            satiety -= Time.deltaTime * 10 * 0.08f;
            thirsty -= Time.deltaTime * 10 * 0.06f;
            fatigue += Time.deltaTime * 10 * 0.03f;

            // Clamped before the ratio checks so the fractions below stay between 0 and 1.
            satiety = Mathf.Clamp(satiety, 0, peopleData.Satiety);
            thirsty = Mathf.Clamp(thirsty, 0, peopleData.Thirsty);
            fatigue = Mathf.Clamp(fatigue, 0, peopleData.Fatigue);

            // Each empty need costs 0.05 HP per tick.
            if (satiety <= 0)
            {
                HP -= 0.05f;
            }
            if (thirsty <= 0)
            {
                HP -= 0.05f;
            }

            // Healing needs satiety and thirst at 60% of their maxima or more, and fatigue below
            // 60%.
            if (satiety / peopleData.Satiety >= 0.6f && thirsty / peopleData.Thirsty >= 0.6f && fatigue / peopleData.Fatigue < 0.6f)
            {
                HP += 0.2f;
            }

            // Better condition (80%, 80%, fatigue under 40%) clears Weak and Dizzy and restores
            // the 1.0 multipliers.
            if (satiety / peopleData.Satiety >= 0.8f && thirsty / peopleData.Thirsty >= 0.8f && fatigue / peopleData.Fatigue < 0.4f)
            {
                additionalStatus &= ~AdditionalStatus.Weak;//删除该状态
                additionalStatus &= ~AdditionalStatus.Dizzy;//删除该状态
                RecoveryPeople();//取消所有效果
            }

            // These run after the clearing above, so with HP under 40 Dizzy is set again in the
            // same tick.
            if (HP < 40)
            {
                additionalStatus |= AdditionalStatus.Dizzy;
            }
            if (HP < 20)
            {
                additionalStatus |= AdditionalStatus.Weak;
            }


            // The clamp comes after all changes, so healing never passes the maximum and the check
            // below sees HP no lower than 0.
            HP = Mathf.Clamp(HP, 0, peopleData.HP);

            checkDead();
        }
    }

    /// <summary>
    /// 检查死亡状态
    /// </summary>
    void checkDead()
    {
        // The open game-over panel acts as a guard, so the death sequence runs once even though
        // Update and the survival tick both call this.
        if (HP <= 0 && !UI_GameCanvas.controller.OverPanel.gameObject.activeSelf)
        {
            Debug.Log("People is dead!");
            // Also stops the movement coroutine, so the time scale, move flag and sound it would
            // restore on arrival are reset here.
            StopAllCoroutines();
            TimeController.Instance.StopAllCoroutines();
            if (isMoveProgress)
            {//移动中死亡：结束移动
                Time.timeScale = 1;
                isMoveProgress = false;
                soundAudio.Stop();
            }
            if (exploreMap != null) exploreMap.ExploreFail();
            UI_GameCanvas.controller.OverPanel.OnOpenOverPanel();
            // All saved data is deleted, so a dead run cannot be loaded again.
            DataManager.Instance.DeleteAllData();
        }
    }

    /// <summary>
    /// 查看附加状态结果
    /// </summary>
    /// <returns></returns>
    IEnumerator IE_checkAdditionalsResult()
    {

        // Runs once per second. Each chance below is per second, and the HP losses add up per
        // second.
        if ((additionalStatus & AdditionalStatus.Cold) == AdditionalStatus.Cold && Random.Range(0, 1f) < 0.0001f)
        {
            additionalStatus |= AdditionalStatus.Dizzy;
        }
        if ((additionalStatus & AdditionalStatus.HighFever) == AdditionalStatus.HighFever && Random.Range(0, 1f) < 0.0001f)
        {
            additionalStatus |= AdditionalStatus.Weak;
            additionalStatus |= AdditionalStatus.Dizzy;
        }

        if ((additionalStatus & AdditionalStatus.Inflammation) == AdditionalStatus.Inflammation)
        {
            HP -= 0.005f;

            if (Random.Range(0, 1f) < 0.0001f)
            {
                additionalStatus |= AdditionalStatus.HighFever;
            }
        }
        if ((additionalStatus & AdditionalStatus.Poisoning) == AdditionalStatus.Poisoning)
        {
            HP -= 0.008f;
        }
        if ((additionalStatus & AdditionalStatus.Hemorrhage) == AdditionalStatus.Hemorrhage)
        {
            HP -= 0.01f;

            if (Random.Range(0, 1f) < 0.0001f)
            {
                additionalStatus |= AdditionalStatus.Inflammation;
            }
        }
        if ((additionalStatus & AdditionalStatus.Dizzy) == AdditionalStatus.Dizzy)
        {
            // Dizzy scales base defense and attack by 0.8. If Weak is also set, its 0.7 is applied
            // after this and wins. Example: base Defense 10 and equipment 5 give 5 + 7 = 12 while
            // Weak.
            resetDefense(0.8f);
            resetAttack(0.8f);
            UI_GameCanvas.controller.EquipmentPanel.ResetPeopleDataInEquipment(this);
        }
        if ((additionalStatus & AdditionalStatus.Weak) == AdditionalStatus.Weak)
        {
            resetDefense(0.7f);
            resetAttack(0.7f);
            resetMoveSpeed(0.7f);
            // These penalties stay until RecoveryPeople or CalculatePeopleParameters restores the
            // 1.0 values, and this check reapplies them within a second while the flag remains.
            resetWeight(0.8f);
            UI_GameCanvas.controller.EquipmentPanel.ResetPeopleDataInEquipment(this);
        }

        yield return new WaitForSeconds(1);
        if (HP > 0)
        {
            // The coroutine repeats by starting a fresh copy of itself after the wait, and stops
            // once HP is 0.
            StartCoroutine(IE_checkAdditionalsResult());
        }
    }

    /// <summary>
    /// 恢复所有影响值
    /// </summary>
    public void RecoveryPeople()
    {
        // Multiplier 1 gives equipment totals plus full base values, removing any status penalty.
        resetDefense(1);
        resetAttack(1);
        resetMoveSpeed(1);
        resetWeight(1);
    }

    /// <summary>
    /// 重算下玩家参数
    /// </summary>
    public void CalculatePeopleParameters()
    {
        // Resets status penalties to 1.0 until the next status check. Then it rereads warmth,
        // backpack size, sight and weapons from the equipment panel and refreshes the panel's
        // display of this player.
        RecoveryPeople();

        resetWarm();

        resetBackpackGridCount();

        resetAdditionalSightDistance();

        resetWeapon();

        UI_GameCanvas.controller.EquipmentPanel.ResetPeopleDataInEquipment(this);
    }
    /// <summary>
    /// 重置武器
    /// </summary>
    void resetWeapon()
    {
        // Primary and secondary weapons need weaponData.Bullet with a BaseObject to cache the
        // ammunition ID. When a slot is empty the weapon becomes null and ToAttack skips it, even
        // though the old bullet ID stays.
        if (UI_GameCanvas.controller.EquipmentPanel.PrimaryWeapon.resourceObj != null)
        {
            primaryWeapon = UI_GameCanvas.controller.EquipmentPanel.PrimaryWeapon.resourceObj.GetComponent<Weapon>();
            primaryWeaponBulletID = primaryWeapon.weaponData.Bullet.GetComponent<BaseObject>().ID;
        }
        else
        {
            primaryWeapon = null;
        }
        if (UI_GameCanvas.controller.EquipmentPanel.SecondWeapon.resourceObj != null)
        {
            secondWeapon = UI_GameCanvas.controller.EquipmentPanel.SecondWeapon.resourceObj.GetComponent<Weapon>();
            secondWeaponBulletID = secondWeapon.weaponData.Bullet.GetComponent<BaseObject>().ID;
        }
        else
        {
            secondWeapon = null;
        }
        if (UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.resourceObj != null)
        {
            meleeWeapon = UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.resourceObj.GetComponent<Weapon>();
        }
        else
        {
            meleeWeapon = null;
        }

    }


    //重置防御力
    void resetDefense(float percentage)
    {
        // Result is equipment defense plus base defense times percentage.
        defense = UI_GameCanvas.controller.EquipmentPanel.GetEquipmentsDefense() + peopleData.Defense * percentage;
    }
    //重置攻击力
    void resetAttack(float percentage)
    {
        attack = UI_GameCanvas.controller.EquipmentPanel.GetWeaponsAttack() + peopleData.Attack * percentage;
        bareHandsAttack = peopleData.Attack * percentage;
    }

    //重置保寒
    void resetWarm()
    {
        warm = UI_GameCanvas.controller.EquipmentPanel.GetEquipmentsWarm();
    }
    //重置移动速度
    void resetMoveSpeed(float percentage)
    {
        moveSpeed = UI_GameCanvas.controller.EquipmentPanel.GetEquipmentsMoveSpeed() + peopleData.MoveSpeed * percentage;
    }
    //重置负重
    void resetWeight(float percentage)
    {
        weight = peopleData.Weight * percentage;
        // The backpack is refreshed because its weight display depends on this limit.
        UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();//更新负重数值
    }
    //重置背包大小
    void resetBackpackGridCount()
    {
        // Total slots are equipment bonus plus the base count, and the backpack is rebuilt to that
        // size.
        backpackGridCount = UI_GameCanvas.controller.EquipmentPanel.GetEquipmentsBackpackGridCount() + peopleData.BackpackCount;
        UI_GameCanvas.controller.BackpackPanel.ResetNewBackpack(true);
    }
    //附加探索距离
    void resetAdditionalSightDistance()
    {
        additionalSightDistance = UI_GameCanvas.controller.EquipmentPanel.GetSightDistance();
    }

    /// <summary>
    /// 获取可用状态描述
    /// </summary>
    /// <returns></returns>
    public string GetAdditionalStatus()
    {
        // One line per active status, in enum order, each ending with a newline. With no status
        // the result is empty.
        string result = string.Empty;
        if (DRADELIX.LocalizationManager.instance.IsChinese())
        {
            if ((additionalStatus & AdditionalStatus.Cold) == AdditionalStatus.Cold) result += "感冒" + "\n";
            if ((additionalStatus & AdditionalStatus.HighFever) == AdditionalStatus.HighFever) result += "高烧" + "\n";
            if ((additionalStatus & AdditionalStatus.Hemorrhage) == AdditionalStatus.Hemorrhage) result += "流血" + "\n";
            if ((additionalStatus & AdditionalStatus.Poisoning) == AdditionalStatus.Poisoning) result += "中毒" + "\n";
            if ((additionalStatus & AdditionalStatus.Inflammation) == AdditionalStatus.Inflammation) result += "发炎" + "\n";
            if ((additionalStatus & AdditionalStatus.Weak) == AdditionalStatus.Weak) result += "虚弱" + "\n";
            if ((additionalStatus & AdditionalStatus.Dizzy) == AdditionalStatus.Dizzy) result += "晕眩" + "\n";
        }
        else
        {
            if ((additionalStatus & AdditionalStatus.Cold) == AdditionalStatus.Cold) result += "Cold" + "\n";
            if ((additionalStatus & AdditionalStatus.HighFever) == AdditionalStatus.HighFever) result += "HighFever" + "\n";
            if ((additionalStatus & AdditionalStatus.Hemorrhage) == AdditionalStatus.Hemorrhage) result += "Hemorrhage" + "\n";
            if ((additionalStatus & AdditionalStatus.Poisoning) == AdditionalStatus.Poisoning) result += "Poisoning" + "\n";
            if ((additionalStatus & AdditionalStatus.Inflammation) == AdditionalStatus.Inflammation) result += "Inflammation" + "\n";
            if ((additionalStatus & AdditionalStatus.Weak) == AdditionalStatus.Weak) result += "Weak" + "\n";
            if ((additionalStatus & AdditionalStatus.Dizzy) == AdditionalStatus.Dizzy) result += "Dizzy" + "\n";
        }

        return result;
    }

    /// <summary>
    /// 获取地图信息
    /// </summary>
    /// <param name="map"></param>
    public void EnterMap(Map map)
    {
        exploreMap = map;
    }
    /// <summary>
    /// 离开地图
    /// </summary>
    public void LeaveMap()
    {
        exploreMap = null;
    }

    /// <summary>
    /// 被攻击
    /// </summary>
    /// <param name="enemyAttack"></param>
    /// <param name="additionalProbability"></param>
    public void BeAttacked(float enemyAttack, float additionalProbability)
    {
        // Damage is the part of the attack above defense. Example: 70 against 15 deals 55, which
        // sets both Hemorrhage and Inflammation, while 40 against 15 deals 25 and sets neither.
        if (enemyAttack > defense)
        {
            float hurt = enemyAttack - defense;
            if (hurt >= 50)
            {
                additionalStatus |= AdditionalStatus.Hemorrhage;
            }
            if (hurt >= 30)
            {
                additionalStatus |= AdditionalStatus.Inflammation;
            }
            HP -= hurt;

            // Poison is rolled only when damage gets through.
            if (Random.Range(0, 1f) < additionalProbability)
            {
                additionalStatus |= AdditionalStatus.Poisoning;
            }

            UI_GameCanvas.controller.ExporePanel.ShowReduceHP();//显示人物血量下降
        }

        // Equipment wear is applied on every hit, blocked or not, at 10% of the raw attack.
        UI_GameCanvas.controller.EquipmentPanel.ResetEquipmentLoss(enemyAttack * 0.1f); //降低装备磨损率
    }
    /// <summary>
    /// 攻击敌人
    /// </summary>
    void ToAttack()
    {
        // Priority is melee, secondary, primary, then bare hands. At most one attack per frame,
        // and each weapon has its own cooldown.
        Enemy enemy = getNearestEnemy();
        if (enemy != null)
        {
            if (meleeWeapon && enemy.distanceToPlayer <= meleeWeapon.weaponData.Distance && !isAttackProgress(lastMeleeWeaponAttackTime, meleeWeapon.weaponData.Interval))
            {//近战武器
                Debug.Log("Mellee Weapon Attack");
                lastMeleeWeaponAttackTime = Time.time;
                // Melee damage includes bareHandsAttack and so carries any status multiplier.
                enemy.BeAttacked(bareHandsAttack + meleeWeapon.weaponData.Attack);
                UI_GameCanvas.controller.EquipmentPanel.ResetWeaponLoss(Weapon.Type.MeleeWeapon);
            }
            else if (secondWeapon && enemy.distanceToPlayer <= secondWeapon.weaponData.Distance && !isAttackProgress(lastSecondWeaponAttackTime, secondWeapon.weaponData.Interval)
                && UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(secondWeaponBulletID))
            {//副武器
                Debug.Log("Second Weapon Attack");
                lastSecondWeaponAttackTime = Time.time;
                // Ranged attacks need the cached bullet ID in the backpack and scale only the
                // weapon's attack by Firearms.
                enemy.BeAttacked(secondWeapon.weaponData.Attack * (1 + CareerController.Instance.people.peopleData.Firearms / 10.0f));
                UI_GameCanvas.controller.EquipmentPanel.ResetWeaponLoss(Weapon.Type.SecondWeapon);
            }
            else if (primaryWeapon && enemy.distanceToPlayer <= primaryWeapon.weaponData.Distance && !isAttackProgress(lastPrimaryWeaponAttackTime, primaryWeapon.weaponData.Interval) && UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(primaryWeaponBulletID))
            {//主武器
                Debug.Log("Primary Weapon Attack");
                lastPrimaryWeaponAttackTime = Time.time;
                enemy.BeAttacked(primaryWeapon.weaponData.Attack * (1 + CareerController.Instance.people.peopleData.Firearms / 10.0f));
                UI_GameCanvas.controller.EquipmentPanel.ResetWeaponLoss(Weapon.Type.PrimaryWeapon);
            }
            else if (enemy.distanceToPlayer <= peopleData.AttackDistance && !isAttackProgress(lastHandsAttackTime, peopleData.AttackInterval))
            {//徒手攻击
                Debug.Log("Bare Hands Attack");
                lastHandsAttackTime = Time.time;
                enemy.BeAttacked(bareHandsAttack);
            }

        }
    }

    /// <summary>
    /// 是否在攻击过程中
    /// </summary>
    /// <param name="lastTime"></param>
    /// <param name="intervalTime"></param>
    /// <returns></returns>
    bool isAttackProgress(float lastTime, float intervalTime)
    {
        // Example: last attack at 10 with interval 2 stays in progress at 11.5 and is free again
        // at 12.
        if (lastTime + intervalTime > Time.time)
        {//还没到时间，不进行攻击
            return true;
        }
        return false;
    }

    /// <summary>
    /// 最近的敌人
    /// </summary>
    /// <returns></returns>
    Enemy getNearestEnemy()
    {

        // Linear scan for the smallest distanceToPlayer; on ties the earliest enemy wins. Callers
        // must make sure exploreMap is set, as Update does.
        var enemys = exploreMap.triggerEnemys;
        if (enemys.Count <= 0) return null;

        var distance = float.PositiveInfinity;
        var index = 0;

        for (int i = 0; i < enemys.Count; i++)
        {
            if (enemys[i].distanceToPlayer < distance)
            {
                distance = enemys[i].distanceToPlayer;
                index = i;
            }
        }

        return enemys[index];
    }

    /// <summary>
    /// 是否可以操作
    /// </summary>
    /// <returns></returns>
    public bool IsCanOperation()
    {
        // Other actions are allowed only outside a map and when not travelling.
        return exploreMap == null && !isMoveProgress;
    }

    /// <summary>
    /// 增加额外疲劳值
    /// </summary>
    /// <param name="addFatigue"></param>
    public void ResetFatigue(float addFatigue)
    {
        // Negative values lower fatigue, and the result stays between 0 and peopleData.Fatigue.
        fatigue += addFatigue;
        fatigue = Mathf.Clamp(fatigue, 0, peopleData.Fatigue);
    }

    /// <summary>
    /// 移动到地图中
    /// </summary>
    public void MoveToMap(Vector3 target)
    {
        // Calls made while travelling or inside a map are ignored, so two moves never overlap.
        if (IsCanOperation())
        {
            StartCoroutine(IE_move(target));
        }

    }

    IEnumerator IE_move(Vector3 target)
    {
        isMoveProgress = true;

        // The game runs 20 times faster while travelling, and arrival or checkDead sets it back to
        // 1.
        Time.timeScale = 20;
        soundAudio.Play();

        // If the target is the current position, the distance is 0 and the loop is skipped.
        Vector3 direction = (target - transform.position).normalized;
        float willMoveDistance = Vector3.Distance(transform.position, target);
        float moveDistance = 0f;

        while (willMoveDistance > 0)
        {
            // Adds 0.001 fatigue per frame of travel.
            ResetFatigue(0.001f);//增加疲劳值
            if (IsOverweight())
            {//超进行移动速度减慢

                // Overweight divides speed by (0.03 + excess) / 0.03. At 10% overweight the factor
                // is 0.03 / 0.13, about 0.23.
                moveDistance = Time.deltaTime * moveSpeed * 0.1f * 0.03f / (0.03f + OverweightPercentage());
            }
            else
            {
                moveDistance = Time.deltaTime * moveSpeed * 0.1f;
            }
            transform.position += direction * moveDistance;
            // The loop ends once the remaining distance reaches zero or below.
            willMoveDistance -= moveDistance;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        Time.timeScale = 1;
        isMoveProgress = false;
        soundAudio.Stop();
        UI_GameCanvas.controller.MapExplainPanel.HideTargetFlag();
    }

    /// <summary>
    /// 是否负重加载
    /// </summary>
    /// <returns></returns>
    public bool IsOverweight()
    {
        return UI_GameCanvas.controller.BackpackPanel.allWeight > weight;
    }

    /// <summary>
    /// 超重程度
    /// </summary>
    /// <returns></returns>
    public float OverweightPercentage()
    {
        if (!IsOverweight()) return 0;

        // Excess as a fraction of the limit: 60 carried against a limit of 50 gives 0.2.
        return (UI_GameCanvas.controller.BackpackPanel.allWeight - weight) / weight;
    }
}
