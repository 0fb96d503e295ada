/*
 * Scene-wide singleton holding session state and settings. Awake loads coins and the tilt and
 * tutorial settings from PlayerPrefs. CreateGame spawns or resets the selected car and starts it;
 * GameOver shows the destruction effect and either revives once or opens the results screen. Boost
 * durations live in a static table indexed by BoosterType, switched between default and upgraded
 * values by SetBoostData and read by cars and the results screen. Coins, Distance, tutorial and
 * tilt properties push changes to the UI and persist them.
 */
using UnityEngine;
using GarvaVex;
using GAME_ENUM;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public FBPlayFabManager fbMan;
    /// <summary>
    /// Indexed by (int)BoosterType in the order Fuel, NitroBoost, Spark, Magnet, CoinX2; boostValue
    /// starts with fuel at 25 until SetBoostData replaces it with 20 or 40.
    /// </summary>
    private static int[] BOOST_TIMER_DEFAULT = new int[] { 20, 5, 5, 8, 1 };
    private static int[] BOOST_TIMER_XTRA = new int[] { 40, 10, 10, 15, 2 };
    private static int[] boostValue = new int[] { 25, 5, 5, 8, 1 };//Fuel, Nitro, Spark, Magnet, Coinx2
    #region Singleton
    private static GameManager _instance;
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Found lazily on first access; stays null if no GameManager is in the scene.
                _instance = FindObjectOfType<GameManager>();
            }

            return _instance;
        }
    }
    #endregion
    #region Strings
    public const string PLAYER = "Player", COINS = "COINS_", WEAPON = "Weapon", SPARK = "Spark", FORGROUND = "Foreground",
        TILT = "TILT_CONTROL", TUT = "TUTzzz", RAMP = "Ramp";
    #endregion
    private float _meters;
    public CarController[] cars;
    public GameObject carDestroyPrefab, goAnimObj;
    internal int currCarID;
    public AirTimer airTimer;
    public BoostTimer[] boostTimers;


    #region Revive and Boost Methods
    /// <summary>
    /// These accessors assume boostTimers holds at least four entries in this order.
    /// </summary>
    internal BoostTimer fuelTime
    {
        get { return boostTimers[0]; }
    }
    internal BoostTimer nitroTimer
    {
        get { return boostTimers[1]; }
    }
    internal BoostTimer sparkTimer
    {
        get { return boostTimers[2]; }
    }
    internal BoostTimer magnetTimer
    {
        get { return boostTimers[3]; }
    }
    #endregion Revive and Boost Methods

    public GameObject wiperObject;
    public TutorialMan tutMan;
    internal int CoinsCollected;
    internal int ZombiesKilled;
    private int _coinCount;
    internal static bool reviveActive;
    internal static bool carFire;
    internal static CarController currCar;
    public Transform spanPos;
    private bool _tut;
    private bool _tiltControl;
    public CameraController cam;

    public LayerMask whatsGround;

    private void Awake()
    {
        // New players start with 2000 coins; the Coins setter writes the value straight back.
        Coins = PlayerPrefs.GetInt(COINS, 2000);
        RefreshSettings();
        PlayerPrefs.Save();
    }
    public void RefreshSettings()
    {
        // Assigning TitlControl also rewrites the tilt preference and toggles the control images
        // and buttons.
        TitlControl = PlayerPrefs.GetInt(TILT, 0) == 1;
        tutTgl.isOn = PlayerPrefs.GetInt(TUT, 1) == 1;
    }
    public void GameOver()//Plays when the car gets destroyed
    {
        Instantiate(carDestroyPrefab, currCar.transform.position, Quaternion.identity);
        SoundsManager.Instance.PlayClip(AudioClipType.Destroy);
        currCar.gameObject.SetActive(false);
        // An equipped revive continues once; otherwise the results screen opens and pays out.
        if (reviveActive)
        {
            reviveActive = false;
            UIManager.Instance.StartGame(false);
        }
        else
        {
            UIManager.Instance.ShowScreen(SCREENS.GAME_OVER);
        }
    }
    public void EndTimerBoost()
    {
        foreach (var t in boostTimers)
        {
            t.EndTimer();
        }
    }
    public void GameOverForced()
    {
        if (currCar)
            Destroy(currCar.gameObject);
        UIManager.Instance.ShowScreen(SCREENS.MAIN_MENU);
        EndTimerBoost();
    }

    public void CreateGame(bool newGame)
    {
        if (newGame)
        {
            goAnimObj.SetActive(true);
            if (currCar != null)
                Destroy(currCar.gameObject);
            // Any other car in the scene loses only its controller.
            Destroy(FindObjectOfType<CarController>());
            // Spawns the selected car prefab at spanPos; currCarID must be a valid index into
            // cars.
            currCar = Instantiate(cars[currCarID], spanPos.position, Quaternion.identity);
            CoinsCollected = ZombiesKilled = 0;
            RefreshSettings();
        }
        else
        {
            currCar.Reset();
        }
        currCar.StartTheGame();
    }
    #region Setting Menu Methods
    public int Coins
    {
        get { return _coinCount; }
        set
        {
            // Negative totals become 0; the format pads to four digits, e.g. 42 shows as "0042".
            _coinCount = value > 0 ? value : 0;
            foreach (var c in UIManager.Instance.coinsText)
                c.text = string.Format("{0:0000}", _coinCount);
            PlayerPrefs.SetInt(COINS, _coinCount);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Activates the first inactive blood effect of the camera.
    /// </summary>
    public void ActivateBlood()
    {
        foreach (var b in cam.bloodObj)
        {
            if (!b.gameObject.activeInHierarchy)
            {
                b.SetActive(true);
                return;
            }
        }
        return;
    }
    #endregion Setting Menu Methods
    public static string FormatValue(int value)//1234567 output: 1,234,567
    {
        return value.ToString("#,#");
    }
    internal void PlayWiperAnim()
    {
        if (!wiperObject.activeInHierarchy)
        {
            SoundsManager.Instance.PlayClip(AudioClipType.Wiper);
            wiperObject.SetActive(true);
        }
    }

    internal void AddIAPCoins(int i)
    {
        Coins += i;
    }
    private int PreferredActiveBoost
    {
        get
        {
            // Nitro outranks spark, spark only counts while fuel isn't low, and 0 means the fuel
            // timer.
            if (currCar.NitroActive)
                return 1;
            if (currCar.SparkActive && !UIManager.Instance.LowFuel)
                return 2;
            return 0;
        }
    }
    public void UpdateBoostUI()
    {
        for (int i = 0; i < 3; i++)
            boostTimers[i].ShowBoostTimer(PreferredActiveBoost == i, PreferredActiveBoost);
    }

    public float Distance
    {
        get { return _meters; }
        set
        {
            _meters = value;
            // Example: a distance of 123.45 displays as "123.45M".
            UIManager.Instance.distanceText.text = string.Format("{0}M", _meters);
        }
    }



    public static void SetBoostData(BoosterType bT, bool boostActive)
    {
        int id = (int)bT;
        switch (bT)
        {
            case BoosterType.Fuel:
            case BoosterType.NitroBoost:
            case BoosterType.Spark:
            case BoosterType.Magnet:
            case BoosterType.CoinX2:
                // The five timed boosts switch between default and upgraded values; Revive and
                // CarFire only set static flags that GameOver and ResetValues read.
                boostValue[id] = boostActive ? BOOST_TIMER_XTRA[id] : BOOST_TIMER_DEFAULT[id];
                break;
            case BoosterType.Revive:
                reviveActive = boostActive;
                break;
            case BoosterType.CarFire:
                carFire = boostActive;
                break;
            default:
                break;
        }
    }

    public static int GetBoostValue(BoosterType b)
    {
        return boostValue[(int)b];
    }

    public bool tutEnabled
    {
        get { return _tut; }
        set
        {
            _tut = value;
            tutMan.EnableTut(_tut);
            PlayerPrefs.SetInt(TUT, _tut ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    public bool TitlControl
    {
        get { return _tiltControl; }
        set
        {
            _tiltControl = value;
            // Image 0 marks touch mode and image 1 tilt mode; the left/right buttons are hidden
            // while tilt is on.
            touchTiltImg[0].SetActive(!_tiltControl);
            touchTiltImg[1].SetActive(_tiltControl);
            for (int i = 0; i < leftRightBtns.Length; i++)
            {
                leftRightBtns[i].SetActive(!TitlControl);
            }
            PlayerPrefs.SetInt(TILT, _tiltControl ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    public void OnChangeTutorialState(bool t)
    {
        tutEnabled = t;
    }
    /// <summary>
    /// Read each frame by CarController.TiltControl as a multiplier on device tilt.
    /// </summary>
    internal static float tiltSentivity = 0.5f;
    public void SetTiltSensitvity(float v)
    {
        tiltSentivity = v;
    }
    public void OnClickChangeInputMode(bool v)
    {
        TitlControl = v;
    }

    public Toggle tutTgl;
    public GameObject[] touchTiltImg;
    public GameObject[] leftRightBtns;
    #region MonoBehaviours Callback

    public void SavePrefs()
    {
        PlayerPrefs.Save();
    }
    #endregion MonoBehaviours Callback
}
