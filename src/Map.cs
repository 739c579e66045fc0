/*
 * Runs one explorable map point: a click either walks the player's person to it or opens its
 * explain panel, and StartExploreMap begins a timed exploration. Each exploration step rolls
 * either an enemy event or a resource event, which append entries to triggerEventLogs and fill
 * triggerEnemys and triggerFindresources. The run ends through exploreFinish, reached when the
 * loop runs out or from ExploreFail. exploreFinish removes the person from the map, destroys
 * spawned enemies, drops gathered resources on failure and starts cooling. The status field moves
 * Normal to Explore to Cooling and back to Normal, and OnMapClick only reacts in Normal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class Map : MonoBehaviour
{
    // 地图状态
    public enum Status
    {
        Normal = 1,    // 正常
        Explore = 2,   // 探索中
        Cooling = 3,   // 冷却中
    }

    /// <summary>
    /// One log line; AddTiggerEvent fills triggerTime by copying the top panel's clock text at the
    /// moment the event is logged.
    /// </summary>
    [System.Serializable]
    public class TriggerEventLog
    {
        public string triggerTime = string.Empty;
        public string triggerEvent = string.Empty;
    }

    /// <summary>
    /// IE_CoolingMap writes the remaining cooling time into coolingDownTimeTxt on every step, so it
    /// has to be assigned for any map that can be explored.
    /// </summary>
    [Space(15)]
    public Text coolingDownTimeTxt;
    [Space(15)]
    public Map.Data mapData;                                 // 地图信息
    [Space(10)]
    public List<Map.TriggerEventLog> triggerEventLogs;       // 触发事件记录

    /// <summary>
    /// StartExploreMap rebuilds this list with one entry per mapData.ResourcesToBeFounds in the
    /// same order, and exploreEvent adds to it by that shared index i, so the two must stay
    /// aligned.
    /// </summary>
    public List<Map.ResourcesToBeFound> triggerFindresources;// 触发获得资源记录
    /// <summary>
    /// Enemies instantiated during the current run; exploreFinish destroys them and empties the
    /// list.
    /// </summary>
    public List<Enemy> triggerEnemys;                        // 触发遇见敌人
    private Status status = Status.Normal;                   // 地图状态

    /// <summary>
    /// Kept so ExploreFail can stop the running exploration loop before it reaches its own success
    /// ending.
    /// </summary>
    private Coroutine IEExploreMap;                          // 探索地图协程

    // 地图类型
    public enum Type
    {
        /// <summary>
        /// Of these values, the shown code only checks Hide, in Start.
        /// </summary>
        Normal = 1,
        Hide = 2,
        Task = 3
    }

    [System.Serializable]
    public class SpecialObject
    {
        public GameObject specialObj;          // 需要的特殊物品
        public int needCount;                  // 需要的特殊物品的数量
        public bool isSpecialObjReduce;        // 使用后该物品是否减少
    }

    [System.Serializable]
    public class ResourcesToBeFound
    {
        public GameObject resourceObj;         // 可以找到的资源
        public float count;                    // 获取资源的数量
        /// <summary>
        /// exploreEvent scales this by the person's luck before rolling, while enemyEvent compares
        /// it unchanged.
        /// </summary>
        public float probability;              // 概率 0~1
        public SpecialObject specialObject;    // 特殊物品条件
    }

    [System.Serializable]
    public class EnemyToBeFound
    {
        public GameObject enmeyObj;            // 可以发现的敌人
        public float probability;              // 概率 0~1
        /// <summary>
        /// enemyEvent adds the person's additionalSightDistance to this before passing it to
        /// InitEnemy.
        /// </summary>
        public float foundDistance;            // 发现距离
        public SpecialObject specialObject;    // 特殊物品条件
    }

    [System.Serializable]
    public class Data
    {
        [Tooltip("地图名称")]
        public string Name;
        public string NameCN;

        [Space(10)]
        [Tooltip("地图说明")]
        public string MapExplain;
        public string MapExplainCN;

        [Space(10)]
        [Tooltip("地图需要的特殊物品")]
        public SpecialObject EspecialObject;     

        [Space(15)]
        [Header("可以找到的资源")]
        [Tooltip("可以找到的资源")]
        public ResourcesToBeFound[] ResourcesToBeFounds;

        [Space(15)]
        [Header("可以遇到的敌人")]
        [Tooltip("可以遇到的敌人")]
        public EnemyToBeFound[] EnemysToBeFounds;

        [Tooltip("地图类型")]
        public Type type = Type.Normal;

        [Space(10)]
        [Tooltip("探索地图需要的时间")]
        public float ExploreSpentTime = 20f;  
        [Tooltip("地图冷却需要的时间")]
        public float CoolingTime = 30f;  

        [Space(10)]
        [Tooltip("敌人事件出现几率，和资源事件互斥")]
        public float EnemyProbability = 0.5f;  
        [Tooltip("危险等级")]
        public int DangerousLevel = 1;   
    }

    void Start()
    {
        // The language is read once here; every log line chooses its text from this cached flag.
        isChinese = LocalizationManager.instance.IsChinese();
        if (mapData.type == Type.Hide)
        {
            // A Hide map stays visible only while the backpack holds needCount of EspecialObject.
            // The false argument sits where the events pass isSpecialObjReduce, the flag their
            // logs treat as consuming the item. EspecialObject.specialObj must therefore be set
            // for Hide maps.
            if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(mapData.EspecialObject.specialObj.GetComponent<BaseObject>().ID, mapData.EspecialObject.needCount, false))
            {
                this.gameObject.SetActive(true);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    // 地图被点击
    public void OnMapClick()
    {
        switch (status)
        {
            case Status.Normal:    // 正常    移动到地图 打开探索界面 
                {
                    // Being within one unit of the map counts as having arrived.
                    if (Vector3.Distance(CareerController.Instance.people.transform.position, this.transform.position) <= 1)
                    {
                        // 打开地图说明界面 时间控制器暂停 行走状态则人物停止
                        if (CareerController.Instance.people.IsCanOperation())
                        {
                            UI_GameCanvas.controller.MapExplainPanel.OnOpenMapExplainPanel(this);
                        }
                    }
                    else
                    {
                        // When still far away, the click walks the person here, closes any open
                        // explain panel and moves the destination marker to this map.
                        CareerController.Instance.people.MoveToMap(this.transform.position);
                        UI_GameCanvas.controller.MapExplainPanel.OnCloseMapExplainPanel();

                        // 重置目的地显示指示器位置
                        UI_GameCanvas.controller.MapExplainPanel.ResetTargetFlagPosition(this.transform.position);
                    }
                    break;
                }
            // Clicks during exploration are ignored.
            case Status.Explore:     // 探索中    
                {
                    break;
                }
            case Status.Cooling:     // 冷却中
                {
                    Debug.Log("提示地图正在冷却中");
                    break;
                }
        }


    }

    // 开始探索地图
    public void StartExploreMap()
    {
        // Set first so clicks on this map are ignored for the whole run.
        status = Status.Explore;

        // 地图探索开始 记录相关数据
        triggerEventLogs = new List<TriggerEventLog>();
        // Fresh entries with count 0 are built in the same order as mapData.ResourcesToBeFounds,
        // so triggerFindresources[i] tallies entry i without touching the configured data.
        triggerFindresources = new List<ResourcesToBeFound>();
        for (int i = 0; i < mapData.ResourcesToBeFounds.Length; i++)
        {
            // 创建成一个全新的实例结构 防止数据引用影响源数据结构
            ResourcesToBeFound resourcesToBeFound = new ResourcesToBeFound();
            resourcesToBeFound.resourceObj = mapData.ResourcesToBeFounds[i].resourceObj;
            resourcesToBeFound.count = 0;
            triggerFindresources.Add(resourcesToBeFound);
        }
        triggerEnemys = new List<Enemy>();

        // 玩家进入地图开始
        CareerController.Instance.people.EnterMap(this);

        // Keep the handle; ExploreFail needs it for StopCoroutine.
        IEExploreMap = StartCoroutine(IE_ExploreMap());
    }

    // 探索地图
    IEnumerator IE_ExploreMap()
    {
        // 增加日志记录
        if (isChinese)
        {
            // This log goes into the list that StartExploreMap has just created, which must happen
            // before any AddTiggerEvent call.
            AddTiggerEvent("开始探索地图！");
        }
        else
        {
            AddTiggerEvent("Explore start!");
        }
        

        // Each pass subtracts deltaTime * 40 and waits that many seconds, so the event count
        // depends on frame rate: with 20 and deltaTime 0.02 a step is 0.8, giving 25 events; at
        // deltaTime 0.0167 a step is about 0.67, giving about 30.
        float time = mapData.ExploreSpentTime;

        while (time > 0)
        {
            time -= Time.deltaTime * 40f;
            yield return new WaitForSeconds(Time.deltaTime * 40f);

            // 随机地图事件
            if(Random.Range(0, Random.Range(0.9f, 1f)) <= mapData.EnemyProbability)
            {
                // 遭遇敌人机会满足
                CareerController.Instance.people.ResetFatigue(0.02f);
                // The roll is Random.Range(0, r) with r between 0.9 and 1, a float in [0, r]. With
                // r = 0.95 and EnemyProbability 0.5 the enemy branch is taken about 0.5 / 0.95,
                // roughly 53% of steps. Each event runs after its step's wait, so the first one
                // comes one step after the start.
                enemyEvent();
            }
            else
            {
                CareerController.Instance.people.ResetFatigue(0.01f);
                exploreEvent();
            }
        }

        // Only reached when the countdown runs out; ExploreFail stops this coroutine, so a failed
        // run never gets here.
        Debug.Log("Explore Finish!");
        // 探索成功
        exploreFinish(true);

         // 增加日志记录
        if (isChinese)
        {
            // The finish log is added after exploreFinish has already told the explore panel, so
            // it lands in the list after the panel's FinishExplore call.
            AddTiggerEvent("地图探索完成");
        }
        else
        {
            AddTiggerEvent("Explore finish!");
        }
    }

    // 探索失败
    public void ExploreFail()
    {
        Debug.Log("Explore Fail!");
        // Stopping the loop first prevents it from later running its own success ending as well.
        StopCoroutine(IEExploreMap);
        // 探索失败
        exploreFinish(false);

        // 增加日志记录
        if (isChinese)
        {
            AddTiggerEvent("<color=#ff7030>你死了，探索失败！</color>");
        }
        else
        {
            AddTiggerEvent("<color=#ff7030>You dead explore fail!</color>");
        }
    }

    // 探索结束
    void exploreFinish(bool success)
    {
        // 玩家离开地图
        CareerController.Instance.people.LeaveMap();

        // 销毁发现的敌人
        for (int i = 0; i < triggerEnemys.Count; i++)
        {
            // Entries that no longer exist are skipped rather than passed to Destroy.
            if (triggerEnemys[i] != null)
            {
                Destroy(triggerEnemys[i].gameObject);
            }
        }
        // Started from here, IE_CoolingMap runs up to its first yield right away, so status is
        // already Cooling when exploreFinish returns.
        triggerEnemys.Clear();

        // 进入冷却
        StartCoroutine(IE_CoolingMap());

        // 失败清空收获物
        if (!success)
        {
            // A failed run discards every gathered tally; a successful run leaves them in the
            // list.
            triggerFindresources.Clear();
        }

        // 探索面板探索结束
        UI_GameCanvas.controller.ExporePanel.FinishExplore(success);
    }

    // 机会事件
    private bool isChinese;
    void enemyEvent()
    {
        bool isFindSth = false;
        // The first entry whose roll passes ends the loop through the break below, so order
        // matters. With two entries at 0.5 each, the first appears 50% of the time, the second
        // 25%, and nothing 25%.
        for (int i = 0; i < mapData.EnemysToBeFounds.Length; i++)
        {
            if (Random.Range(0f, 1f) < mapData.EnemysToBeFounds[i].probability)
            {
                // probability 概率
                // 发现了对应概率的敌人 是否有特殊物品条件
                EnemyToBeFound enemyToBeFound = mapData.EnemysToBeFounds[i];
                // A null specialObj means this enemy needs no item and is spawned directly.
                if (enemyToBeFound.specialObject.specialObj != null)
                {
                    // 有消耗物品的机会
                    string consumeObjID = enemyToBeFound.specialObject.specialObj.GetComponent<BaseObject>().ID;
                    string consumeObjNameEN = enemyToBeFound.specialObject.specialObj.GetComponent<BaseObject>().NameEN;
                    string consumeObjNameCN = enemyToBeFound.specialObject.specialObj.GetComponent<BaseObject>().NameCN;

                    float needCount = enemyToBeFound.specialObject.needCount;
                    bool isTheHiddenObjReduce = enemyToBeFound.specialObject.isSpecialObjReduce;
                    // 如果有这个物品 
                    if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(consumeObjID, needCount, isTheHiddenObjReduce))
                    {                    
                        // The enemy is spawned and tracked only when the backpack check passes;
                        // the log then names the consumed item if isTheHiddenObjReduce is set.
                        GameObject enemyObj = Instantiate(enemyToBeFound.enmeyObj);
                        Enemy enemy = enemyObj.GetComponent<Enemy>();
                        enemy.InitEnemy(enemyToBeFound.foundDistance + CareerController.Instance.people.additionalSightDistance , this, CareerController.Instance.people);
                        this.triggerEnemys.Add(enemy);

                        if (isTheHiddenObjReduce)
                        {
                            // 增加日志记录
                            if (isChinese)
                            {
                                AddTiggerEvent("发现：" + enemyToBeFound.enmeyObj.GetComponent<Enemy>().enemyData.NameCN + " 并且消耗 " + consumeObjNameCN + "x" + needCount);
                            }
                            else
                            {
                                AddTiggerEvent("Find:" + enemyToBeFound.enmeyObj.GetComponent<Enemy>().enemyData.Name + " and consume " + consumeObjNameEN + "x" + needCount);
                            }
                        }
                        else
                        {
                            // 增加日志记录
                            if (isChinese)
                            {
                                AddTiggerEvent("发现：" + enemyToBeFound.enmeyObj.GetComponent<Enemy>().enemyData.NameCN);
                            }
                            else
                            {
                                AddTiggerEvent("Find:" + enemyToBeFound.enmeyObj.GetComponent<Enemy>().enemyData.Name);
                            }
                            
                        }                      
                        // Only an actual spawn sets this. When the item check fails, the loop
                        // still breaks after the "but need" line, so the nothing-found line is
                        // logged as well.
                        isFindSth = true;
                    }
                    else
                    {
                        // 没有消耗物品的机会
                        // 增加日志记录
                        if (isChinese)
                        {
                            AddTiggerEvent("发现：" + enemyToBeFound.enmeyObj.GetComponent<Enemy>().enemyData.NameCN + " 但是需要 " + consumeObjNameCN + "x" + needCount);
                        }
                        else
                        {
                            AddTiggerEvent("Find:" + enemyToBeFound.enmeyObj.GetComponent<Enemy>().enemyData.Name + " but need " + consumeObjNameEN + "x" + needCount);
                        }

                    }

                }
                else
                {
                    // 无消耗条件 直接发现敌人
                    GameObject enemyObj = Instantiate(enemyToBeFound.enmeyObj);
                    Enemy enemy = enemyObj.GetComponent<Enemy>();
                    enemy.InitEnemy(enemyToBeFound.foundDistance + CareerController.Instance.people.additionalSightDistance, this, CareerController.Instance.people);
                    this.triggerEnemys.Add(enemy);

                    // 增加日志记录
                    if (isChinese)
                    {
                        AddTiggerEvent("发现：" + enemyToBeFound.enmeyObj.GetComponent<Enemy>().enemyData.NameCN);
                    }
                    else
                    {
                        AddTiggerEvent("Find:" + enemyToBeFound.enmeyObj.GetComponent<Enemy>().enemyData.Name);
                    }
                    
                    isFindSth = true;
                }
                break;
            }
        }

        // 增加日志记录
        if (!isFindSth)
        {
            if (isChinese)
            {
                AddTiggerEvent("什么也没有发现！");
            }
            else
            {
                AddTiggerEvent("Nothink find!");
            }                    
        }
    }

    // 资源事件
    void exploreEvent()
    {
        bool isFindSth = false;

        // Unlike enemyEvent there is no break, so every resource entry rolls and several can be
        // found in one step.
        for (int i = 0; i < mapData.ResourcesToBeFounds.Length; i++)
        {
            // 幸运值加成概率
            float probability = mapData.ResourcesToBeFounds[i].probability;
            // Luck scales the chance linearly: probability 0.3 with Lucky 5 gives 0.3 × 1.5 =
            // 0.45, and any result of 1 or more always passes.
            probability *= (1f + (CareerController.Instance.people.peopleData.Lucky / 10f));

            if (Random.Range(0f, 1f) < probability)
            {
                // probability 概率
                // 发现了对应概率的资源 是否有特殊物品条件
                ResourcesToBeFound resourcesToBeFound = mapData.ResourcesToBeFounds[i];
                if (resourcesToBeFound.specialObject.specialObj != null)
                {
                    // 有消耗物品的机会
                    string consumeObjID = resourcesToBeFound.specialObject.specialObj.GetComponent<BaseObject>().ID;
                    string consumeObjNameEN = resourcesToBeFound.specialObject.specialObj.GetComponent<BaseObject>().NameEN;
                    string consumeObjNameCN = resourcesToBeFound.specialObject.specialObj.GetComponent<BaseObject>().NameCN;

                    float needCount = resourcesToBeFound.specialObject.needCount;
                    bool isTheHiddenObjReduce = resourcesToBeFound.specialObject.isSpecialObjReduce;
                    // 如果有这个物品 
                    if (UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(consumeObjID, needCount, isTheHiddenObjReduce))
                    {
                        // 资源
                        triggerFindresources[i].count += resourcesToBeFound.count;

                        // The tally above adds this entry's count on every hit, so two hits with
                        // count 3 leave 6 in triggerFindresources[i].
                        if (isTheHiddenObjReduce)
                        {
                            // 增加日志记录
                            if (isChinese)
                            {
                                AddTiggerEvent("获得：" + resourcesToBeFound.resourceObj.GetComponent<BaseObject>().NameCN + "x" + resourcesToBeFound.count + " 并且消耗 " + consumeObjNameCN + "x" + needCount);
                            }
                            else
                            {
                                AddTiggerEvent("Get:" + resourcesToBeFound.resourceObj.GetComponent<BaseObject>().NameEN + "x" + resourcesToBeFound.count + " and consume " + consumeObjNameEN + "x" + needCount);
                            }

                        }
                        else
                        {
                            // 增加日志记录
                            if (isChinese)
                            {
                                AddTiggerEvent("获得：" + resourcesToBeFound.resourceObj.GetComponent<BaseObject>().NameCN + "x" + resourcesToBeFound.count);
                            }
                            else
                            {
                                AddTiggerEvent("Get:" + resourcesToBeFound.resourceObj.GetComponent<BaseObject>().NameEN + "x" + resourcesToBeFound.count);
                            }
                                                        
                        }
                        isFindSth = true;
                    }
                    else
                    {
                        // 没有消耗物品的机会
                        // 增加日志记录
                        if (isChinese)
                        {
                            // A resource blocked by a missing item leaves isFindSth false, so if
                            // no other entry hits, the nothing-found line follows this one.
                            AddTiggerEvent("发现：" + resourcesToBeFound.resourceObj.GetComponent<BaseObject>().NameCN + " 但是需要 " + consumeObjNameCN + "x" + needCount);
                        }
                        else
                        {
                            AddTiggerEvent("Find:" + resourcesToBeFound.resourceObj.GetComponent<BaseObject>().NameEN + " but need " + consumeObjNameEN + "x" + needCount);
                        }

                    }

                }
                else
                {
                    // 无消耗条件 直接获得资源
                    // 资源
                    triggerFindresources[i].count += resourcesToBeFound.count;

                    // 增加日志记录
                    if (isChinese)
                    {
                        AddTiggerEvent("获得：" + resourcesToBeFound.resourceObj.GetComponent<BaseObject>().NameCN + "x" + resourcesToBeFound.count);
                    }
                    else
                    {
                        AddTiggerEvent("Get:" + resourcesToBeFound.resourceObj.GetComponent<BaseObject>().NameEN + "x" + resourcesToBeFound.count);
                    }

                    isFindSth = true;
                }              
            }
        }

        // 增加日志记录
        if (!isFindSth)
        {
            if (isChinese)
            {
                AddTiggerEvent("什么也没有发现！");
            }
            else
            {
                AddTiggerEvent("Nothink find!");
            }
                
        }
    }

    // 地图冷却行为
    IEnumerator IE_CoolingMap()
    {
        // Cooling begins here, which keeps OnMapClick from opening the map again until the
        // countdown ends.
        status = Status.Cooling;

        // Same stepping as exploration but at deltaTime * 10: CoolingTime 30 with deltaTime 0.02
        // gives steps of 0.2, so 150 updates over about 30 seconds.
        float time = mapData.CoolingTime;
        while (time > 0)
        {
            time -= Time.deltaTime * 10f;
            yield return new WaitForSeconds(Time.deltaTime * 10f);
            // The text is refreshed after each wait, so it shows the time left after that step.
            coolingDownTimeTxt.text = TimeController.Instance.ToFormatTime(time);
        }

        // Only now does a click open the map again.
        status = Status.Normal;
        Debug.Log("Cooling Finish");
    }

    /// <summary>
    /// Appends to triggerEventLogs, which StartExploreMap recreates for each run, so earlier runs'
    /// entries are dropped when a new exploration starts.
    /// </summary>
    public void AddTiggerEvent(string e)
    {
        TriggerEventLog triggerEvent = new TriggerEventLog();
        triggerEvent.triggerTime = UI_GameCanvas.controller.TopPanel.timeTxt.text;
        triggerEvent.triggerEvent = e;

        triggerEventLogs.Add(triggerEvent);
    }
}
