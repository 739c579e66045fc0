/// <summary>
/// 物体父类
/// </summary>
public class BaseObject : UnityEngine.MonoBehaviour
{

    public string ID;
    public string NameEN;
    public string NameCN;
    public string Describe;
    public string DescribeCN;
    public float Weight;

    /// <summary>
    /// 是否已经操作完成（背包物体修理完成，建筑建造完成等都会置为true）
    /// </summary>
    public bool IsComplete;

    /// <summary>
    /// Defaults to true, with StackCount defaulting to 20, so a new object counts as stackable
    /// unless changed in the Inspector.
    /// </summary>
    public bool IsStack = true;

    /// <summary>
    /// 可以叠加的数量（非可堆叠物品默认为1，只有集合和资源可以叠加）
    /// </summary>
    public float StackCount = 20;
}
