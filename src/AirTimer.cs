using UnityEngine;
using UnityEngine.UI;

/// <summary> counts the seconds the car is in the air. </summary>
public class AirTimer : MonoBehaviour
{
    // shown while the timer runs
    public Text timeText;
    float airTime;
    bool running;

    // called every physics step, so starting while running does nothing
    public void StartStopTimer(bool start)
    {
        if (start == running)
            return;
        running = start;
        airTime = 0;
        ShowTime();
        timeText.gameObject.SetActive(start);
    }

    void Update()
    {
        if (running)
        {
            airTime += Time.deltaTime;
            ShowTime();
        }
    }

    void ShowTime()
    {
        timeText.text = airTime.ToString("0.0") + "s";
    }
}
