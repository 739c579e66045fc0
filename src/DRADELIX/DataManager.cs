/*
 * Holds the player's coin count, unlocked level, selected character and per-character unlocks,
 * writing every change straight to PlayerPrefs. Start loads the saved values, using the
 * inspector's init fields as defaults when keys are missing, and marks initUnlockCharacter as
 * unlocked. Reads before Start return zero. The high score is kept only in PlayerPrefs and read
 * fresh on each call.
 */
using UnityEngine;

namespace DRADELIX
{
    public class DataManager : SingletonMonoBehaviour<DataManager>
    {
        //单例模式
        public static DataManager instance;

        [Header("character")]
        public int initUnlockCharacter;
        int _characterIndex;
        //切换当前使用角色下标
        public int characterIndex
        {
            get
            {
                return _characterIndex;
            }
            set
            {
                //存储一个索引，下次进入用（默认第一个解锁，成本为0）
                _characterIndex = value;
                // Any value is stored as given, so the selection survives restarts.
                PlayerPrefs.SetInt("KEY_USE_CHARACTER_INDEX", _characterIndex);
            }
        }

        [Header("coin")]
        public int intiCoinCount;
        /// <summary>
        /// With no public setter, the balance changes only through AddCoin and ReduceCoin, which
        /// both save immediately.
        /// </summary>
        int _coinCount;
        //获取
        public int coinCount
        {
            get
            {
                return _coinCount;
            }
        }

        [Header("level")]
        public int initUnlockLevel;
        int _unlockLevel;
        public int unlockLevel
        {
            get
            {
                return _unlockLevel;
            }
            set
            {
                _unlockLevel = value;
                // Saved on every assignment; the value is not checked.
                PlayerPrefs.SetInt("KEY_UNLOCK_LEVEL", _unlockLevel);
            }
        }

        /// <summary>
        /// Missing keys fall back to intiCoinCount, initUnlockLevel and initUnlockCharacter. The
        /// starting character is unlocked again on every launch, even with an empty save.
        /// </summary>
        void Start()
        {
            //金币
            _coinCount = PlayerPrefs.GetInt("KEY_COIN_COUNT", intiCoinCount);

            //我方整个游戏进度
            _unlockLevel = PlayerPrefs.GetInt("KEY_UNLOCK_LEVEL", initUnlockLevel);

            //目前解锁的角色下标
            _characterIndex = PlayerPrefs.GetInt("KEY_USE_CHARACTER_INDEX", initUnlockCharacter);

            //初始角色解锁
            SaveUnlockCharacter(initUnlockCharacter);
        }

        /// <summary>
        /// “增加金币数”供我们在吃到金币的时候去调用
        /// </summary>
        public void AddCoin(int count)
        {
            //金币数量增加
            _coinCount += count;
            //进行保存：“吃到几个金币就存几个金币”
            PlayerPrefs.SetInt("KEY_COIN_COUNT", _coinCount);
        }

        /// <summary>
        /// “减少金币数量”，在购买时调用（返回值，表示这次购买是否成功）
        /// </summary>
        public bool ReduceCoin(int count)
        {
            // A purchase goes through only when the balance covers it. For example, with 50 coins,
            // count 30 leaves 20 and returns true, while count 60 changes nothing and returns
            // false.
            if (count <= _coinCount)
            {
                _coinCount -= count;
                PlayerPrefs.SetInt("KEY_COIN_COUNT", _coinCount);
                return true;
            }
            return false;
        }

        /// <summary>
        /// “判断是否解锁角色”：根据角色下标索引
        /// </summary>
        public bool IsUnlockCharacter(int index)
        {
            //索引取不到返回 -1
            return
                PlayerPrefs.GetInt("KEY_CHARACTER_UNLOCK_" + index, -1) == 1
                ? true
                : false;//否则返回false
        }

        /// <summary>
        /// “购买角色解锁后”，我们给角色索引进行解锁
        /// </summary>
        public void SaveUnlockCharacter(int index)
        {
            // Each character has its own key, the prefix plus the index, set to 1.
            // IsUnlockCharacter treats only 1 as unlocked; its -1 default stands for never saved.
            PlayerPrefs.SetInt("KEY_CHARACTER_UNLOCK_" + index, 1);
        }

        /// <summary>
        /// Key,获取存储的最高分，没有默认0
        /// </summary>
        public int GetHightScore()
        {
            return PlayerPrefs.GetInt("KEY_HIGHT_SCORE", 0);
        }

        /// <summary>
        /// 如果比最高分大，就存储
        /// </summary>
        public bool SaveHightScore(int score)
        {
            // The comparison is strict, so a score equal to the record is not saved and returns
            // false. True tells the caller that a new record was set.
            if (score > GetHightScore())
            {
                //PlayerPrefs存储
                PlayerPrefs.SetInt("KEY_HIGHT_SCORE", score);
                return true;
            }
            return false;//判断结果
        }
    }
}
