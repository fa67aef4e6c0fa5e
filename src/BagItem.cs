/*
 * Fills one bag slot's UI from a BagItemInfo: the name, a remaining-time label, the count, the
 * in-use and expired icons, and a texture that LoadManager loads by item id.
 */
using UnityEngine;
using DataClass;

public class BagItem : MonoBehaviour 
{
    public UILabel myNameTxt;
    public UITexture myTexture;
    public UILabel myTimeTxt;
    public UILabel myNumTxt;
    public GameObject myUsingIcon;
    public GameObject myExpireIcon;

    public void SetData(BagItemInfo data)
    {
        myNameTxt.text = data.name;

        //更改时间显示字符串
        if (data.time == 0)
        {
            myTimeTxt.text = ScreenInfo.YiGuoQi;
        }
        else if (data.time == -1)
        {
            myTimeTxt.text = ScreenInfo.YongJiu;
        }
        else
        {
            // Any other time, including negatives other than -1, is divided by 86400 (24*3600) and
            // rounded up, so 90000 gives 2.
            myTimeTxt.text = string.Format("{0}" + ScreenInfo.Tian + ScreenInfo.Hou + ScreenInfo.ShiXiao, Mathf.CeilToInt(data.time / 24f / 3600));
        }
        myNumTxt.text = "X" + data.num;
        myUsingIcon.gameObject.SetActive(data.isUsing);
        myExpireIcon.gameObject.SetActive(data.time == 0);
    
        LoadManager.instance.LoadTexture(data.id, myTexture);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
