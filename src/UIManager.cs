/*
 * Drives the menus and in-game HUD from one scene object, reached through a lazily found static
 * instance. Screens are shown one at a time by index, and the car list is rebuilt from serialized
 * entries whenever screen 1 opens. Starting a game resets terrain and booster data for new runs,
 * hides transient overlays and opens screen 3. Gameplay calls toggle the landing, flip, warning
 * and fuel indicators. Pausing sets Time.timeScale to 0 and leaving the pause dialog restores it,
 * while the rate and spin prompts each appear once, driven by per-session counters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GAME_ENUM;


[Serializable]
public class SerializedValue
{
    public int count;
    public string title;
    public Sprite sp;
}

public class UIManager : MonoBehaviour
{
    public GameObject landingImageParent;
    public Sprite[] landingSprites;
    public Sprite[] flipSp;
    public Sprite[] coinMeterSp;
    public Image landingImage, flipImage;
    public GameObject flipObjParent;

    public GameObject pauseDialog;
    public Image warningSymbol;
    public ScrollRect scrollRect;
    public SerializedValue[] carItems;
    public GameObject[] screens, dialogs;
    UICarItem[] carObjs;
    public Sprite[] warningSprites;
    public Text[] coinsText;
    public Text distanceText;
    public BoosterManager boosterManager;
    public const string CAR = "CAR_", SCORE = "CAR_SCORE_";

    public CoinAnim carSelectCoinAnim;
    public GameObject spinWheel;
    int megaBoost;
    public const string SPIN_INFO = "SPIN_INFO", RATE_INFO = "RATE_INFO";
    public GameObject[] rateSpinInfoDialog;
    /// <summary>
    /// Static, so the counts outlive scene reloads but restart with the app; each new game raises
    /// both by one.
    /// </summary>
    static int showRate, showSpinInfo;

    void Start()
    {
        // Car widgets are paired with carItems by index, so screens[1] needs at least as many
        // UICarItem children as carItems has entries.
        carObjs = screens[1].GetComponentsInChildren<UICarItem>();
        SetUpCarStuff();
        scrollRect.horizontalNormalizedPosition = 0f;

        ShowScreen(SCREENS.MAIN_MENU);
    }

    /// <summary>
    /// Grades a landing by angle, where smaller angles rate better; every landing under 15 degrees
    /// adds one to the megaBoost streak.
    /// </summary>
    public void ShowLandingText(float angle)
    {
        // An angle of exactly 30, 15, 10 or 5 matches no branch and keeps the previous sprite,
        // though the boost checks below still run.
        if (angle > 30)
            landingImage.sprite = landingSprites[0];
        else if (angle < 30 && angle > 15)
            landingImage.sprite = landingSprites[1];
        else if (angle < 15 && angle > 10)
        {
            megaBoost++;
            landingImage.sprite = landingSprites[3];
        }
        else if (angle < 10 && angle > 5)
        {
            megaBoost++;
            landingImage.sprite = landingSprites[2];
        }
        else if (angle < 5)
        {
            megaBoost++;
            landingImage.sprite = landingSprites[4];
        }

        // The fourth qualifying landing (megaBoost 4) shows the mega sprite and restarts the
        // streak; a poor landing does not reset the counter.
        if (megaBoost > 3)
        {
            landingImage.sprite = landingSprites[5];
            megaBoost = 0;
            SoundsManager.Instance.PlayClip(AudioClipType.MegaBoost);
            GameManager.currCar.EquipNitro(false);
        }
        else if (UnityEngine.Random.Range(0, 100) > 50)
        {
            GameManager.currCar.EquipNitro(true);
        }

        landingImageParent.SetActive(true);
    }

    void SetUpCarStuff()
    {
        for (int i = 0; i < carItems.Length; i++)
        {
            carObjs[i].AssignValues(carItems[i].sp, carItems[i].count, carItems[i].title);
        }
    }

    public void ShowSettings(bool show)
    {
        ShowDialog(0);
    }

    public void ShowWarning(bool state, int id = 0)
    {
        // Acts only when the state changes, so calling again with the same state and a new id
        // leaves the old sprite.
        if (state != warningSymbol.gameObject.activeInHierarchy)
        {
            warningSymbol.sprite = warningSprites[id];
            warningSymbol.gameObject.SetActive(state);
        }
    }

    public void ShowShop(bool show)
    {
        dialogs[2].SetActive(show);
    }

    public void ShowScreen(int id)
    {
        for (int i = 0; i < screens.Length; i++)
        {
            // Only the screen at id stays active; an id outside the array hides every screen.
            screens[i].SetActive(id == i);
        }

        if (id == 1)
        {
            SetUpCarStuff();
        }

        if (id == SCREENS.MAIN_MENU)
        {
            AdsManager.Instance.RefereshAdBtn();

            // Opens once, when exactly five new games have started this session and the key was
            // never written; the stored 99 only marks it as shown.
            if (showRate == 5 && (!PlayerPrefs.HasKey(RATE_INFO)))
            {
                rateSpinInfoDialog[0].SetActive(true);
                PlayerPrefs.SetInt(RATE_INFO, 99);
                PlayerPrefs.Save();
            }            
            // The spin prompt follows the same rule after exactly two new games.
            if (showSpinInfo == 2 && (!PlayerPrefs.HasKey(SPIN_INFO)))
            {
                rateSpinInfoDialog[1].SetActive(true);
                PlayerPrefs.SetInt(SPIN_INFO, 99);
                PlayerPrefs.Save();
            }
        }

        // Passes true only for screen 3, the screen StartGame opens.
        SoundsManager.Instance.SetMusicVolume(id == 3);
    }

    public void RotateVehicle(bool front)
    {
        GameManager.currCar.RotateVehicleFront(front);
    }

    public void OnHoldTiltForward(bool isStarted)
    {
        Debug.LogFormat("Tilting Forward {0}", isStarted);
        if (GameManager.currCar)
        {
            GameManager.currCar.SetVerticalAxis(isStarted ? 1 : 0);
        }
    }

    public void OnHoldTiltBackward(bool isStarted)
    {
        Debug.LogFormat("Tilting Backward {0}", isStarted);
        if (GameManager.currCar)
        {
            GameManager.currCar.SetVerticalAxis(isStarted ? -1 : 0);
        }
    }

    public void StartGame(bool newGame = true)
    {
        if (newGame)
        {
            showRate++;
            showSpinInfo++;
            // Terrain and booster data reset only for new games; a continued run keeps them.
            SpawnManager.Instance.ResetTerrains();
            boosterManager.SetBoosterData();
        }
        GameManager.Instance.CreateGame(newGame);
        warningSymbol.gameObject.SetActive(false);
        pauseDialog.SetActive(false);
        flipObjParent.SetActive(false);
        landingImageParent.SetActive(false);

        // Clearing LowFuel hides the warning object left over from a previous run.
        LowFuel = false;
        ShowScreen(3);
    }


    internal void ShowDialog(int id)
    {
        dialogs[id].SetActive(true);
    }

    public void ShowSettings()
    {
        dialogs[0].SetActive(true);
        GameManager.Instance.RefreshSettings();
    }

    static UIManager _instance;

    public static UIManager Instance
    {
        get
        {
            // Finds the object on first use and caches it; if none exists, the search repeats on
            // every access.
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIManager>();
            }
            return _instance;
        }
    }

    public void ShowFlipText(bool front)
    {
        flipImage.sprite = flipSp[front ? 1 : 0];
        SoundsManager.Instance.PlayClip(AudioClipType.FlipMessage);
        flipObjParent.SetActive(true);
    }

    public void OnClickPauseInGame()
    {
        pauseDialog.SetActive(true);
        // Time.timeScale 0 freezes scaled time and physics until confirm or cancel sets it back to
        // 1.
        Time.timeScale = 0f;
    }

    public void OnClickConfirmQuit()
    {
        Time.timeScale = 1f;
        GameManager.Instance.GameOverForced();
    }

    public void OnClickCancelQuit()
    {
        Time.timeScale = 1f;
        pauseDialog.SetActive(false);
    }

    public void OnClickRate()
    {
        string url = "market://details?id=com.samplestudio.app";
        Application.OpenURL(url);
    }

    public bool LowFuel
    {
        // The warning object's active state is the only stored value; the setter toggles it only
        // when it differs.
        get { return lowFuelWarning.activeInHierarchy; }
        set
        {
            if (lowFuelWarning.activeInHierarchy != value)
            {
                lowFuelWarning.SetActive(value);
            }
        }
    }

    public GameObject lowFuelWarning;

    public void OnClickOpenPrivacy()
    {
        Application.OpenURL("https://samplestudio.example/privacy");
    }

    public void OpenMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }
}
