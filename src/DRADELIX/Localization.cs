/*
 * Serializable containers for a localization table, holding an array of key/value string pairs.
 * This is the shape that Unity's JsonUtility fills from a JSON object with an items array.
 */
using System;
using UnityEngine;

namespace DRADELIX
{
    //方便可以序列化，能转成Json
    [Serializable]
    public class LocalizationData
    {
        //Json数组相同
        public LocalizationItem[] items;
    }

    [Serializable]
    public class LocalizationItem
    {
        public string key;
        public string value;
    }
}
