/*
 * Fills a shop entry's sprite, price text and formatted count; SetLocalPrice later overwrites the
 * price with a localized string.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopItem : MonoBehaviour
{
    public Image img;
    public Text topText;
    public Text btmText;

    public void AssignIAPValues(Sprite sp,int count,string price)
    {
        img.sprite=sp;
        topText.text=price;
        btmText.text= GameManager.FormatValue(count);
    }

    internal void SetLocalPrice(string localizedPriceString)
    {
        topText.text=localizedPriceString;
    }
}
