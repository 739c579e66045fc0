/*
 * Fills the price label and optional count label from each IAPData entry at Start, and wires each
 * buy button to start a native purchase for that entry's projectId.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPPanel : MonoBehaviour
{
    public IAPData[] iapDatas;

    void Start()
    {
        for (int i = 0; i < iapDatas.Length; i++)
        {
            // Copying the element into a local inside the loop gives each listener its own
            // captured entry; capturing i instead would make every button see the final index.
            IAPData iap = iapDatas[i];
            iap.priceText.text = iap.price + "";
            if (iap.countText)
            {
                iap.countText.text = iap.count + "";
            }
            iap.buyButton.onClick.AddListener(delegate ()
            {
                NativePlugin.IAPBuy(iap.projectId);

                Debug.Log("TODO add coin or unlock prop " + iap.projectId);
            });
        }
    }

    /// <summary>
    /// IAP金币购买回调(升级购买的话要处理的方式不一样)
    /// </summary>
    /// <param name="projectId"></param>
    public void IAP_AddCoinCall(string projectId)
    {
        for (int i = 0; i < iapDatas.Length; i++)
        {
            IAPData iap = iapDatas[i];
            if (iap.projectId == projectId)
            {
                break;
            }
        }
    }

    [System.Serializable]
    public class IAPData
    {
        public string projectId;
        public string price;
        public int count;

        public Text priceText;
        /// <summary>
        /// 可以为空
        /// </summary>
        [Tooltip("can null")]
        public Text countText;
        public Button buyButton;
    }
}
