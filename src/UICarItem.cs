using UnityEngine;
using UnityEngine.UI;

/// <summary> one car in the car screen. </summary>
public class UICarItem : MonoBehaviour
{
    public Image img;
    public Text countText;
    public Text titleText;
    // index of this car in GameManager.cars
    public int id;

    public void AssignValues(Sprite sp, int count, string title)
    {
        img.sprite = sp;
        countText.text = GameManager.FormatValue(count);
        titleText.text = title;
    }

    // choosing this car
    public void OnClickSelect()
    {
        GameManager.Instance.currCarID = id;
    }
}
