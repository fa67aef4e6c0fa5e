using UnityEngine;
using DataClass;

/// <summary>
/// 商城中的一个商品格
/// </summary>
public class Goods : MonoBehaviour
{
    public UILabel myNameTxt;
    public UILabel myCostTxt;
    public GameObject myNewIcon;

    public void SetData(MarketItemInfo data)
    {
        gameObject.SetActive(true);
        myNameTxt.text = data.name;
        myCostTxt.text = data.cost1.ToString();
        myNewIcon.SetActive(data.isNew);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
