/*
 * Applies a medicine's effects in a fixed order: HP and fatigue gains are scaled by the Treatment
 * value of the people held by CareerController.Instance, then the relieveStatue bits are cleared,
 * RecoveryPeople runs, and the additionalStatus bits are added last.
 */
using UnityEngine;

/// <summary>
/// 药品类
/// </summary>
public class Medicine : MonoBehaviour
{
    [System.Serializable]
    public class Data
    {
        [Tooltip("药品名称")]
        public string Name;
        [Tooltip("药品类型")]
        public Type type = Type.Coldrex;
        public float HP;
        public float Fatigue;
        [Tooltip("解除的附加状态")]
        public People.AdditionalStatus relieveStatue;
        [Tooltip("新增加的附加状态")]
        public People.AdditionalStatus additionalStatus;
    }

    public enum Type
    {
        /// <summary>
        /// 感冒药
        /// </summary>
        Coldrex = 1,
        /// <summary>
        /// 退烧药
        /// </summary>
        Febrifuge = 2,
        /// <summary>
        /// 抗过敏药
        /// </summary>
        Anticatarrhals = 3,
        /// <summary>
        /// 绷带
        /// </summary>
        Bandage = 4,
        /// <summary>
        /// 输血袋
        /// </summary>
        BloodBag = 5,
        /// <summary>
        /// 血清
        /// </summary>
        Serum = 6,
        /// <summary>
        /// 肾上腺素
        /// </summary>
        Analeptic = 7,
        /// <summary>
        /// 急救包
        /// </summary>
        MedicalBag = 8
    }

    #region Data
    public Data medicineData;
    #endregion Data

    /// <summary>
    /// 使用该药品
    /// </summary>
    /// <param name="people"></param>
    public void UseMedicine(People people)
    {
        Debug.Log("Use Medicine:" + medicineData.Name);
        // Each point of Treatment adds 10 percent: with HP 20 and Treatment 5 the gain is 20 * 1.5
        // = 30. Treatment is read from CareerController.Instance, not from the people argument.
        people.HP += medicineData.HP * (1f + CareerController.Instance.people.peopleData.Treatment / 10f);
        people.fatigue += medicineData.Fatigue * (1f + CareerController.Instance.people.peopleData.Treatment / 10f);
        // AND with the complement clears exactly the relieveStatue bits and leaves every other
        // flag as it was.
        people.additionalStatus &= ~medicineData.relieveStatue;        
        people.RecoveryPeople();
        // Added after RecoveryPeople, so that call never sees the bits this medicine grants.
        people.additionalStatus |= medicineData.additionalStatus;
    }
}
