/*
 * Fills one booster row of the booster screen: its sprite, its price formatted by
 * GameManager.FormatValue, its title and description, all set together by AssignValues.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary> one booster in the booster screen. </summary>
public class UIBoosterItem : MonoBehaviour
{
    public Image img;
    public Text priceText;
    public Text titleText;
    public Text descText;

    public void AssignValues(Sprite sp, int price, string title, string desc)
    {
        img.sprite = sp;
        priceText.text = GameManager.FormatValue(price);
        titleText.text = title;
        descText.text = desc;
    }
}
