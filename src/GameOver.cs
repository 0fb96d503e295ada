/*
 * Pays out the end-of-run reward each time the results panel is enabled. The reward is distance /
 * 4, plus 2 per zombie, plus coins collected times the CoinX2 value; it is added to the player's
 * coins and shown. A new best distance for the current car is saved in PlayerPrefs and sent to the
 * leaderboard, then an interstitial ad is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public Text totalCurrency;
    public GameOverItem[] gameoverItems;
    public static string[] gameOverItemText = new string[] { "Distance", "Zombie Killed", "Coins Collected"};
    private void OnEnable()
    {
        ComputeProgress();
    }

    public void ComputeProgress()
    {
        // Truncates the distance, e.g. 123.45 becomes 123, and integer division gives 30 coins.
        int distRew = (int)GameManager.Instance.Distance;
        gameoverItems[0].SetValue(gameOverItemText[0],GameManager.Instance.Distance.ToString(), distRew/4, false);
        int zombRew = 2 * GameManager.Instance.ZombiesKilled;
        gameoverItems[1].SetValue(gameOverItemText[1], GameManager.Instance.ZombiesKilled.ToString(), zombRew, false);
        // The CoinX2 boost value is 1 normally and 2 when upgraded.
        int coinColl = GameManager.Instance.CoinsCollected * GameManager.GetBoostValue(BoosterType.CoinX2);
        gameoverItems[2].SetValue(gameOverItemText[2], GameManager.Instance.CoinsCollected.ToString(), coinColl, false);

        int totalReward = distRew / 4 + zombRew + coinColl;

        GameManager.Instance.Coins += totalReward;
        totalCurrency.text = totalReward.ToString();

        // Best scores are kept per car under SCORE followed by the car ID.
        string leaderBoardKey = string.Format("{0}{1}", UIManager.SCORE, GameManager.Instance.currCarID);
        int prevScore = PlayerPrefs.GetInt(leaderBoardKey, 0);
        if (prevScore < distRew)
        {
            GameManager.Instance.fbMan.UpdateScore(distRew);
            PlayerPrefs.SetInt(leaderBoardKey, distRew);
            PlayerPrefs.Save();
        }
        AdsManager.Instance.ShowInterstitial();
    }
}
