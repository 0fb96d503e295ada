using UnityEngine;
using UnityEngine.UI;

/// <summary> counts down one boost: 0 fuel, 1 nitro, 2 spark, 3 magnet in GameManager.boostTimers. </summary>
public class BoostTimer : MonoBehaviour
{
    public BoosterType boostType;
    // the shown part, a child, so the count goes on while it is hidden
    public GameObject display;
    // share of the time left
    public Image fillImg;
    // seconds left
    public Text timeText;
    float duration;
    float timeLeft;
    bool running;

    public void RunTimer(int dur)
    {
        // 0 takes the value of this boost type
        duration = dur > 0 ? dur : GameManager.GetBoostValue(boostType);
        timeLeft = duration;
        running = true;
        ShowTime();
    }

    // restarts the running count at full
    public void ResetTimer()
    {
        timeLeft = duration;
        ShowTime();
    }

    // stops and refills
    public void ResetTheTimer()
    {
        running = false;
        duration = GameManager.GetBoostValue(boostType);
        ResetTimer();
    }

    public void EndTimer()
    {
        running = false;
    }

    public void ShowBoostTimer(bool show, int shownId)
    {
        SetActive(show);
    }

    public void SetActive(bool show)
    {
        display.SetActive(show);
    }

    void Update()
    {
        if (!running)
            return;
        timeLeft -= Time.deltaTime;
        ShowTime();
        if (timeLeft <= 0)
        {
            running = false;
            TimeUp();
        }
    }

    void ShowTime()
    {
        fillImg.fillAmount = timeLeft / duration;
        timeText.text = Mathf.CeilToInt(timeLeft).ToString();
        // fuel warns in its last quarter, and a refill clears the warning
        bool low = running && timeLeft < duration / 4;
        if (boostType == BoosterType.Fuel && UIManager.Instance.LowFuel != low)
        {
            UIManager.Instance.LowFuel = low;
            GameManager.Instance.UpdateBoostUI();
        }
    }

    void TimeUp()
    {
        switch (boostType)
        {
            case BoosterType.Fuel:
                GameManager.Instance.GameOver();
                break;
            case BoosterType.NitroBoost:
                GameManager.currCar.NitroActive = false;
                break;
            case BoosterType.Spark:
                GameManager.currCar.SparkActive = false;
                break;
            case BoosterType.Magnet:
                GameManager.currCar.MagnetActive = false;
                break;
        }
    }
}
