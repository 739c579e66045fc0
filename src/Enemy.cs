/*
 * Simulates one enemy in a map encounter with a distance number rather than scene movement. After
 * InitEnemy it closes in once per second, then strikes the player at a fixed interval until
 * BeAttacked brings its health to zero. On death it posts a localized message, leaves the map's
 * enemy list and destroys its object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRADELIX;

public class Enemy : MonoBehaviour
{
    public Data enemyData;

    /// <summary>
    /// Working health, copied from enemyData.HP by InitEnemy so the data asset is left unchanged.
    /// </summary>
    private float HP;

    private People people;
    private Map exploreMap;

    [HideInInspector]
    public float distanceToPlayer;

    [System.Serializable]
    public class DropResource
    {
        public GameObject dropObj;
        public float count;
        public float probability;
    }
    [System.Serializable]
    public class Data
    {
        [Header("Base")]
        [Tooltip("角色名称")]
        public string Name;
        public string NameCN;
        [Tooltip("被攻击人物增加附加状态的几率")]
        public float PeopleAdditionalProbability;
        [Tooltip("掉落的资源")]
        public DropResource[] DropResources;
        [Header("Parameter")]
        [Tooltip("健康值")]
        public float HP = 100;
        [Tooltip("防御")]
        public float Defense = 2;
        [Tooltip("攻击力")]
        public float Attack = 3;
        [Tooltip("移动速度")]
        public float MoveSpeed = 1.2f;
        [Tooltip("开始攻击距离")]
        public float AttackDistance = 1;
        [Tooltip("攻击间隔")]
        public float AttackInterval = 3;
    }


    public void InitEnemy(float distance,Map map,People p)
    {
        this.people = p;
        HP = enemyData.HP;
        distanceToPlayer = distance;
        exploreMap = map;

        StartCoroutine(IE_Move());
    }

    IEnumerator IE_Move()
    {
        // Example: distance 5, MoveSpeed 1.2 and AttackDistance 1 pass through 3.8, 2.6, 1.4 and
        // 0.2, so attacks begin after four one-second waits.
        while (distanceToPlayer > enemyData.AttackDistance)
        {
            distanceToPlayer -= enemyData.MoveSpeed;
            yield return new WaitForSeconds(1);
        }

        StartCoroutine(IE_Attack());
    }

    IEnumerator IE_Attack()
    {
        // The first hit lands at once, then one per AttackInterval; destroying the object in dead
        // stops this coroutine.
        while (HP > 0)
        {
            people.BeAttacked(enemyData.Attack,enemyData.PeopleAdditionalProbability);
            yield return new WaitForSeconds(enemyData.AttackInterval);
        }
    }

    void dead()
    {
        if (LocalizationManager.instance.IsChinese())
        {
            exploreMap.AddTiggerEvent(enemyData.NameCN + " 被打死了！");
        }
        else
        {
            exploreMap.AddTiggerEvent(enemyData.Name + " is Dead!");
        }
        Debug.Log("Kill " + enemyData.Name);
        exploreMap.triggerEnemys.Remove(this);
        Destroy(gameObject);
    }

    public void BeAttacked(float playerAttack)
    {
        // Damage is attack minus defense, so 5 against 2 removes 3; an attack at or below defense
        // does nothing.
        if (playerAttack > enemyData.Defense)
        {
            HP -= playerAttack - enemyData.Defense;

            if (HP <= 0)
            {
                dead();
            }
        }

    }

}
