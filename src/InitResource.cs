/*
 * Holds Inspector-set pairs of resource prefab and starting count.
 */
using System;
using UnityEngine;

public class InitResource : MonoBehaviour {

    [Serializable]
    public class Data
    {
        public GameObject resourceObj;
        public float count;
    }

    public Data[] dataInitResources;

}
