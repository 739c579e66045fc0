/*
 * Stores inspector-set pairs of a game object and a count, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;


public class BreakUp : MonoBehaviour {
    /// <summary>
    /// Serializable lets Unity show and edit each entry of the array in the inspector.
    /// </summary>
    [System.Serializable]
    public  class Data{
        [Tooltip("分解后产生的物品")]
        public GameObject ProduceObject;
        [Tooltip("产生的个数")]
        public int Count;
    }

    public Data[] breakUpData;
}
