using UnityEngine;
using UnityEngine.UI;

/// <summary> one line of the results screen. </summary>
public class GameOverItem : MonoBehaviour
{
    public Text titleText;
    public Text valueText;
    public Text rewardText;

    public void SetValue(string title, string value, int reward, bool highlight)
    {
        titleText.text = title;
        valueText.text = value;
        rewardText.text = reward.ToString();
    }
}
