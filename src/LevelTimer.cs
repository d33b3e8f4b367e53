using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the time of a level or challenge down and loses it when the time runs out.
/// </summary>
public class LevelTimer : MonoBehaviour
{
    /// <summary>
    /// Stopped until the dialog's OK.
    /// </summary>
    public bool stop = true;
    public Text timerText;
    float timeLeft;

    public void StartTimer(float seconds)
    {
        timeLeft = seconds;
        timerText.text = Mathf.CeilToInt(timeLeft).ToString();
    }

    void Update()
    {
        if (!stop)
        {
            timeLeft = Mathf.Max(timeLeft - Time.deltaTime, 0);
            timerText.text = Mathf.CeilToInt(timeLeft).ToString();
            if (timeLeft == 0)
            {
                GameManager.instance.GameOver("lose");
            }
        }
    }
}
