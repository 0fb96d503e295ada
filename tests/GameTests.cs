// Tests on the example's own scene, driven as the player drives it. The engine stand-in is
// static, so tests run one at a time, each from cleared PlayerPrefs and a fresh scene.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// These shortcuts read the singletons on every access, so after Load rebuilds the scene they
    /// reach the new instances rather than ones captured earlier.
    /// </summary>
    static UIManager UI { get { return UIManager.Instance; } }
    static GameManager GM { get { return GameManager.Instance; } }
    /// <summary>
    /// Car reads GameManager.currCar; the pause test expects it to be null after a quit, so use it
    /// only while a game is running.
    /// </summary>
    static CarController Car { get { return GameManager.currCar; } }

    /// <summary>
    /// xUnit makes a new instance of this class per test, so this runs before every test: prefs are
    /// wiped, statics that outlive a scene are reset, and only then the scene is built.
    /// </summary>
    public GameTests()
    {
        // This must come before Load, because the built scene reads saved coins and settings, as
        // the launch test shows by changing prefs and reloading.
        PlayerPrefs.DeleteAll();
        // A new session: the prompt counters and sensitivity are static.
        foreach (var counter in new[] { "showRate", "showSpinInfo" })
            typeof(UIManager).GetField(counter, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        // The sensitivity is static, so the settings test's value of 1 would otherwise carry into
        // later tests.
        GameManager.tiltSentivity = 0.5f;
        Load();
    }

    /// <summary>
    /// Tests also call this mid-test to simulate a relaunch that reads what the previous scene
    /// saved; the single frame steps the newly built scene once before anything is asserted.
    /// </summary>
    static void Load()
    {
        Engine.Reset();
        Scene.Build();
        Engine.Frame();
    }

    /// <summary>
    /// Each line goes to Program.Do in order; the forms used here are "send &lt;object&gt;
    /// &lt;method&gt; [arg]", "wait &lt;seconds&gt;", "swipe &lt;direction&gt;" and "tilt
    /// &lt;value&gt;".
    /// </summary>
    static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Program.Do(line);
    }

    // Starts a game and waits out the countdown.
    static void Drive(float x = -1)
    {
        // A four-second wait outlasts the countdown, since the countdown test sees gameStarted
        // false at 2.9 s and true by 3.9 s; the default x of -1 leaves the car where it spawned,
        // while any x of 0 or more moves it onto the road at that x.
        Do("send UIManager StartGame true", "wait 4");
        if (x >= 0)
            Car.transform.position = new Vector3(x, 1.2f);
    }

    /// <summary>
    /// The condition is checked before each frame, so one already true costs no frames; the budget
    /// caps the loop at seconds / Engine.Step frames, and the final assert re-evaluates done so a
    /// timeout fails the test.
    /// </summary>
    static void Until(Func<bool> done, float seconds = 20)
    {
        for (int i = 0; i < seconds / Engine.Step && !done(); i++)
            Engine.Frame();
        Assert.True(done());
    }

    /// <summary>
    /// Sounds and opened links show up as printed "sound: " and "open: " lines, which is how the
    /// sound and link tests observe them.
    /// </summary>
    static string Printed(Action action)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restoring in finally keeps later output going to the console even when an assertion
            // inside the action throws.
            Console.SetOut(old);
        }
        return output.ToString();
    }

    /// <summary>
    /// Passing true includes inactive slots, so index i means the same slot whether it is shown or
    /// hidden.
    /// </summary>
    static UIEquippedBooster Slot(int i) { return UI.boosterManager.GetComponentsInChildren<UIEquippedBooster>(true)[i]; }
    /// <summary>
    /// Refusals on the booster screen, such as the equip limit or too few coins, are written here.
    /// </summary>
    static string Info { get { return UI.boosterManager.descText.text; } }
    static GameObject Env(int i) { return SpawnManager.Instance.envs[i].gameObject; }
    /// <summary>
    /// First throws when no component of that type has the name, which fails the test at the
    /// lookup.
    /// </summary>
    static T OnTrack<T>(int env, string name) where T : Component
    {
        return Env(env).GetComponentsInChildren<T>(true).First(c => c.name == name);
    }

    [Fact]
    public void LaunchShowsTheMenuWithSavedCoinsAndSettings()
    {
        // screens[0] is the menu; fresh prefs give 2000 coins, and the ad button stays hidden
        // because an ad is never ready.
        Assert.True(UI.screens[0].activeSelf);
        Assert.Equal("2000", UI.coinsText[0].text);
        Assert.False(AdsManager.Instance.adBtn.activeSelf);
        PlayerPrefs.SetInt(GameManager.COINS, 750);
        PlayerPrefs.SetInt(GameManager.TILT, 1);
        Load();
        // 750 shows as "0750", so the menu coin text is padded to four digits.
        Assert.Equal("0750", UI.coinsText[0].text);
        // A saved TILT of 1 selects tilt input: the tilt image shows and the left and right
        // buttons hide.
        Assert.True(GM.touchTiltImg[1].activeSelf);
        Assert.False(GM.leftRightBtns[0].activeSelf);
    }

    [Fact]
    public void ChosenCarIsTheOneDriven()
    {
        Do("send UIManager ShowScreen 1");
        // CarItem1 is titled Truck, and selecting it makes the next game spawn Car1(Clone).
        Assert.Equal("Truck", GameObject.Find("CarItem1").GetComponent<UICarItem>().titleText.text);
        Do("send CarItem1 OnClickSelect", "send UIManager StartGame true");
        Assert.Equal("Car1(Clone)", Car.name);
    }

    [Fact]
    public void BoosterIsBoughtKeptAppliedAndUsedUp()
    {
        Do("send UIManager ShowScreen 2");
        Assert.Equal("200", GameObject.Find("BoosterItem0").GetComponent<UIBoosterItem>().priceText.text);
        Do("send BoosterManager OnClickEquip 0");
        // 2000 - 200 = 1800: equipping charges the price at once.
        Assert.Equal(1800, GM.Coins);
        // Reloading checks that the equipped booster was saved, not just held in the scene.
        Load();
        Assert.Equal(BoosterType.Fuel, Slot(0).BoostTyp);
        Do("send UIManager StartGame true");
        // With the Fuel booster the fuel boost value is 40, against 20 in the next test where it
        // is not equipped.
        Assert.Equal(40, GameManager.GetBoostValue(BoosterType.Fuel));
        // One game took a quarter of the fill, so a booster lasts four games; the three further
        // games below use up the rest.
        Assert.Equal(0.75f, Slot(0).status.fillAmount);
        for (int i = 0; i < 3; i++)
            Do("send UIManager OnClickConfirmQuit", "send UIManager StartGame true");
        Assert.False(Slot(0).Filled);
    }

    [Fact]
    public void BoosterRefusalsAndRefunds()
    {
        // Booster 2 is equipped twice, so the second attempt is refused; 0 and 1 then fill the
        // three slots, and 3 hits the limit.
        Do("send UIManager ShowScreen 2", "send BoosterManager OnClickEquip 2", "send BoosterManager OnClickEquip 2");
        Assert.Equal("The Selected Booster is Already Equipped", Info);
        Do("send BoosterManager OnClickEquip 0", "send BoosterManager OnClickEquip 1", "send BoosterManager OnClickEquip 3");
        Assert.Equal("Can't equip more than 3 boosters per game", Info);
        // Three boosters cost 600 in all, and booster 0 alone costs 200.
        Assert.Equal(1400, GM.Coins);
        // With all slots full, re-equipping 2 still reports it as already equipped, so the
        // duplicate check comes before the limit.
        Do("send BoosterManager OnClickEquip 2");
        Assert.Equal("The Selected Booster is Already Equipped", Info);
        // A quarter of the price, rounded down, for each use left: 62 * 3 after one game.
        Do("send UIManager StartGame true", "send UIManager OnClickConfirmQuit", "send UIManager ShowScreen 2", "send EquippedBooster0 UnEquipBooster");
        Assert.Equal(1400 + 186, GM.Coins);
        Assert.False(Slot(0).Filled);
        // With only 100 coins, booster 5 is refused and nothing is charged.
        GM.Coins = 100;
        Do("send BoosterManager OnClickEquip 5");
        Assert.Equal("You don't have enough coins to equip this booster", Info);
        Assert.Equal(100, GM.Coins);
    }

    [Fact]
    public void EquippedBoostersSwitchTheBoostTables()
    {
        // Booster 5 gives revive (see the revive test) and 6 the weapon (see the zombie test);
        // Fuel stays at 20 because booster 0 is not equipped.
        Do("send UIManager ShowScreen 2", "send BoosterManager OnClickEquip 4", "send BoosterManager OnClickEquip 5", "send BoosterManager OnClickEquip 6", "send UIManager StartGame true");
        Assert.Equal(2, GameManager.GetBoostValue(BoosterType.CoinX2));
        Assert.Equal(20, GameManager.GetBoostValue(BoosterType.Fuel));
        Assert.True(GameManager.reviveActive && GameManager.carFire);
        Do("send UIManager OnClickConfirmQuit", "send UIManager ShowScreen 2");
        foreach (var slot in new[] { 0, 1, 2 })
            Do("send EquippedBooster" + slot + " UnEquipBooster");
        // Once all three are unequipped, the next start gives plain values, so the boost tables
        // are chosen at each StartGame.
        Do("send UIManager StartGame true");
        Assert.Equal(1, GameManager.GetBoostValue(BoosterType.CoinX2));
        Assert.False(GameManager.reviveActive || GameManager.carFire);
    }

    [Fact]
    public void StartedGameCountsDownThenDrives()
    {
        Do("send UIManager StartGame true");
        // Right after StartGame, the in-game screen and the go animation show while the car still
        // waits.
        Assert.True(UI.screens[3].activeSelf && GM.goAnimObj.activeSelf);
        Do("wait 2.9");
        Assert.False(Car.gameStarted);
        Do("wait 1");
        Assert.True(Car.gameStarted);
        float before = GM.Distance;
        Do("wait 1");
        // Distance grows by more than 15 in one second of driving, and the label is the float with
        // "M" appended.
        Assert.True(GM.Distance > before + 15);
        Assert.Equal(GM.Distance + "M", UI.distanceText.text);
    }

    [Fact]
    public void SwipesJumpSlamAndWipe()
    {
        Drive(100);
        // A finger lifted over a button is no swipe.
        UnityEngine.EventSystems.EventSystem.current.pointersOverUI.Add(0);
        // While pointer 0 is registered over the UI, the swipe is ignored; clearing the set lets
        // the same swipe jump.
        Do("wait 0.2", "swipe up");
        Assert.False(Car.inJump);
        UnityEngine.EventSystems.EventSystem.current.pointersOverUI.Clear();
        Do("swipe up");
        Assert.True(Car.inJump && Car.rb.velocity.y > 0);
        Do("wait 0.3");
        Assert.True(GM.airTimer.timeText.gameObject.activeSelf);
        Do("swipe down");
        // Swiping down in the air slams the car down faster than 50.
        Assert.True(Car.inAntiJump && Car.rb.velocity.y < -50);
        Do("swipe right");
        Assert.True(GM.wiperObject.activeSelf);
    }

    [Fact]
    public void HoldButtonsTiltAndRotateButtonsTurnTheCar()
    {
        Drive(100);
        // At a height of 40 the car stays airborne for the whole sequence, so only the input turns
        // it.
        Car.transform.position = new Vector3(100, 40);
        Do("send UIManager OnHoldTiltForward true", "wait 0.3");
        Assert.True(Car.rb.rotation < -1 && Car.rb.angularVelocity < 0);
        // In tilt mode, a tilt of -1 spins the car the other way from the hold button.
        Do("send UIManager OnHoldTiltForward false", "send GameManager OnClickChangeInputMode true", "tilt -1", "wait 0.6");
        Assert.True(Car.rb.angularVelocity > 0);
        float angle = Car.rb.rotation;
        Do("tilt 0", "send UIManager RotateVehicle true");
        // With tilt released, one RotateVehicle(true) turns the car by exactly 10 degrees, checked
        // to three decimals.
        Assert.Equal(angle - 10, Car.rb.rotation, 3);
    }

    [Fact]
    public void FlipsAndLandingsShowTheirSprites()
    {
        Drive(100);
        Car.transform.position = new Vector3(100, 30);
        Car.rb.rotation = 0;
        // Repeated rotate presses at a height of 30 complete a front flip, which shows its sprite
        // and the coin animation within 0.04 s.
        for (int i = 0; i < 18; i++)
            Do("send UIManager RotateVehicle false");
        Do("wait 0.04");
        Assert.Equal("FrontFlip", UI.flipImage.sprite.name);
        Assert.True(Car.coinAnim.activeSelf);
        // Levelling the car before it lands earns the Perfect grade.
        Car.rb.rotation = 0;
        Until(() => UI.landingImageParent.activeSelf);
        Assert.Equal("Perfect", UI.landingImage.sprite.name);
    }

    [Fact]
    public void LandingGradesAndTheMegaBoost()
    {
        Drive(100);
        // Angle to grade: 40 Bad, 30 and 20 Okay, 12 Good, 7 Great, 2 Perfect; the grade bands lie
        // between these values.
        var grades = new[] { (40f, "Bad"), (20f, "Okay"), (30f, "Okay"), (12f, "Good"), (7f, "Great"), (2f, "Perfect") };
        foreach (var (angle, sprite) in grades)
        {
            UI.ShowLandingText(angle);
            Assert.Equal(sprite, UI.landingImage.sprite.name);
        }
        Car.NitroActive = false;
        // With nitro off, a 3-degree landing gives MegaBoost, which turns nitro on and starts its
        // 5-second timer.
        UI.ShowLandingText(3);
        Assert.Equal("MegaBoost", UI.landingImage.sprite.name);
        Assert.True(Car.NitroActive);
        Assert.Equal("5", GM.nitroTimer.timeText.text);
    }

    [Fact]
    public void PickupsTakeEffect()
    {
        // Starting at x 20 puts the car before the first segment's pickups: the magnet comes
        // first, then coins, spark and nitro.
        Drive(20);
        Until(() => Car.MagnetActive);
        Assert.True(GM.magnetTimer.display.activeSelf);
        // Three coins on the road, two above it that only the magnet brings.
        Until(() => GM.CoinsCollected == 5, 3);
        Until(() => Car.SparkActive);
        Assert.True(Car.spark.gameObject.activeSelf);
        Until(() => Car.NitroActive && GM.nitroTimer.timeText.text == "5");
        // Fuel hangs above the road: a jump catches it and refills.
        Car.transform.position = new Vector3(55, 1.2f);
        // By now some fuel has burned, so the refill below can be seen.
        Assert.True(GM.fuelTime.fillImg.fillAmount < 0.8f);
        Do("wait 0.1", "swipe up");
        Until(() => GM.fuelTime.fillImg.fillAmount > 0.95f, 2);
    }

    [Fact]
    public void BombWarnsThenThrowsTheCarUp()
    {
        // The warning appears before the bomb throws the car up.
        Drive(30);
        Until(() => UI.warningSymbol.gameObject.activeSelf);
        Until(() => Car.rb.velocity.y > 20);
        Do("wait 0.6");
        Assert.True(Car.transform.position.y > 10);
        // The bomb's sprite is hidden once it has gone off.
        Assert.False(OnTrack<Bomb>(0, "Bomb").spRend.enabled);
    }

    [Fact]
    public void ZombiesDieByCarSparkAndWeapon()
    {
        // From x 50 the car hits the zombie at x 60 within a second; it plays state "b" and blood
        // covers the camera.
        Drive(50);
        Until(() => GM.ZombiesKilled == 1, 1);
        Assert.Equal("b", OnTrack<Animator>(0, "Zombie").state);
        Assert.True(GM.cam.bloodObj[0].gameObject.activeSelf);
        // At x 115 the next zombie dies with state "s" and the spark's shock shows.
        Car.transform.position = new Vector3(115, 1.2f);
        Until(() => GM.ZombiesKilled == 2);
        Assert.Equal("s", Env(0).GetComponentsInChildren<Animator>().Last(a => a.name == "Zombie").state);
        Assert.True(Car.spark.shockObj.activeSelf);

        // Quitting and then equipping booster 6 mounts the weapon for the next run.
        Do("send UIManager OnClickConfirmQuit", "send UIManager ShowScreen 2", "send BoosterManager OnClickEquip 6");
        Drive(45);
        Assert.True(Car.weapon.gameObject.activeSelf);
        // The gun kills the first zombie (x 60) before the car reaches it.
        Until(() => GM.ZombiesKilled == 1, 1);
        // Staying below x 58 shows the kill came from the gun, before the car reached the zombie.
        Assert.True(Car.transform.position.x < 58);
        Assert.NotNull(GameObject.Find("BulletTrail(Clone)"));
    }

    [Fact]
    public void WiperWipesTheBlood()
    {
        Drive(50);
        Until(() => GM.cam.bloodObj[0].gameObject.activeSelf, 1);
        // Swiping right clears the blood within 0.1 s, and the wiper hides itself by 0.7 s.
        Do("swipe right", "wait 0.1");
        Assert.False(GM.cam.bloodObj[0].gameObject.activeSelf);
        Do("wait 0.6");
        Assert.False(GM.wiperObject.activeSelf);
    }

    [Fact]
    public void TrackSpawnsAheadAndDespawnsBehind()
    {
        Drive(20);
        // Taking the three road coins first lets the test check later that they come back.
        Until(() => GM.CoinsCollected == 3, 1);
        // Near x 175 the next segment spawns one SegmentLength ahead, with biome index 1 and the
        // Forest background.
        Car.transform.position = new Vector3(175, 1.2f);
        Until(() => Env(1).activeSelf, 1);
        Assert.Equal(Scene.SegmentLength, Env(1).transform.position.x);
        Assert.Equal(1, SpawnManager.Instance.EnvIndex);
        Assert.Equal("Forest", SpawnManager.Instance.envs[1].bgSpRend.sprite.name);
        Do("wait 5.1");
        Assert.Equal(1.2f, GM.cam.bg.localPosition.y, 3);
        // At x 215 the first segment is behind the car and despawns.
        Car.transform.position = new Vector3(215, 1.2f);
        Until(() => !Env(0).activeSelf, 1);
        // The next turn brings the first segment back, its coins reset.
        Car.transform.position = new Vector3(375, 1.2f);
        Until(() => Env(0).activeSelf, 1);
        // The returning segment is placed two lengths along, after the one now ahead.
        Assert.Equal(2 * Scene.SegmentLength, Env(0).transform.position.x);
        Assert.True(OnTrack<BoostPickup>(0, "Coin").spriteRend.enabled);
    }

    [Fact]
    public void SegmentPoolCyclesWithBiomesUnderSeven()
    {
        // Two pooled segments alternate (i % 2) while the biome index cycles through four (i % 4);
        // for example, i = 5 leaves Env(1) active at 5 * SegmentLength, Env(0) inactive, and
        // EnvIndex 1.
        Do("send UIManager StartGame true");
        for (int i = 1; i <= 9; i++)
        {
            SpawnManager.Instance.SpawnNext();
            SpawnManager.Instance.DeSpawnPrev();
            Assert.Equal(i % 4, SpawnManager.Instance.EnvIndex);
            Assert.True(Env(i % 2).activeSelf && !Env((i + 1) % 2).activeSelf);
            Assert.Equal(i * Scene.SegmentLength, Env(i % 2).transform.position.x);
        }
    }

    [Fact]
    public void CameraFollowsAndZoomsOut()
    {
        Drive(100);
        Do("wait 1");
        // After a second of driving, the camera sits 7 ahead of the car and at z -15; lifting the
        // car to a height of 30 pulls it back past -16 within half a second.
        Assert.Equal(7, GM.cam.transform.position.x - Car.transform.position.x, 1);
        Assert.Equal(-15, GM.cam.transform.position.z, 1);
        Car.transform.position = new Vector3(Car.transform.position.x, 30);
        Do("wait 0.5");
        Assert.True(GM.cam.transform.position.z < -16);
    }

    [Fact]
    public void FuelOutPaysTheResultsAndKeepsTheBest()
    {
        // With no position given, the car drives until its fuel runs out, within 60 seconds.
        Drive();
        Until(() => UI.screens[4].activeSelf, 60);
        int distance = (int)GM.Distance;
        // Integer division floors the distance part: for example, 410 m, 1 zombie and 5 coins give
        // 102 + 2 + 5 = 109.
        int reward = distance / 4 + 2 * GM.ZombiesKilled + GM.CoinsCollected;
        var results = UI.screens[4].GetComponent<GameOver>();
        Assert.Equal(reward.ToString(), results.totalCurrency.text);
        Assert.Equal((distance / 4).ToString(), results.gameoverItems[0].rewardText.text);
        Assert.Equal(2000 + reward, GM.Coins);
        Assert.Equal(distance, PlayerPrefs.GetInt(UIManager.SCORE + 0));
        // A shorter run keeps the best distance.
        Drive();
        // Setting one second of fuel ends the second run almost at once; its shorter distance
        // leaves the saved score unchanged.
        GM.fuelTime.RunTimer(1);
        Do("wait 1.1");
        Assert.Equal(distance, PlayerPrefs.GetInt(UIManager.SCORE + 0));
    }

    [Fact]
    public void ReviveContinuesOnceThenResults()
    {
        Do("send UIManager ShowScreen 2", "send BoosterManager OnClickEquip 5");
        Drive();
        GM.fuelTime.RunTimer(1);
        Do("wait 1.1");
        // With revive equipped, the first fuel-out keeps the car and the game screen and spends
        // the revive, so the next fuel-out shows the results.
        Assert.True(Car.gameObject.activeSelf && UI.screens[3].activeSelf);
        Assert.False(GameManager.reviveActive);
        Do("wait 4");
        GM.fuelTime.RunTimer(1);
        Do("wait 1.1");
        Assert.True(UI.screens[4].activeSelf);
    }

    [Fact]
    public void TimersSwitchTheirBoostsOffAndWarnOfLowFuel()
    {
        // Off the track, so no pickup restarts a timer.
        Drive(1000);
        // Nitro and spark end after 5 s but the magnet runs on, ending somewhere between 5.1 and
        // 8.1 s.
        Car.MagnetActive = Car.SparkActive = true;
        Car.EquipNitro(false);
        Do("wait 5.1");
        Assert.False(Car.NitroActive || Car.SparkActive);
        Assert.True(Car.MagnetActive);
        Do("wait 3");
        Assert.False(Car.MagnetActive);
        GM.fuelTime.RunTimer(8);
        // With 8 seconds of fuel, the warning is off at 5.9 s and on at 6.1 s, so it appears when
        // about 2 seconds remain; resetting the timer clears it.
        Do("wait 5.9");
        Assert.False(UI.LowFuel);
        Do("wait 0.2");
        Assert.True(UI.LowFuel && GM.fuelTime.display.activeSelf);
        GM.fuelTime.ResetTimer();
        Assert.False(UI.LowFuel);
    }

    [Fact]
    public void PauseHoldsTheGameUntilResumeOrQuit()
    {
        Drive(100);
        Do("send UIManager OnClickPauseInGame", "wait 1");
        float held = GM.Distance;
        Do("wait 2");
        // While paused, the distance does not change; cancelling resumes the run, and confirming
        // quit returns to the menu and clears currCar.
        Assert.Equal(held, GM.Distance);
        Assert.True(UI.pauseDialog.activeSelf);
        Do("send UIManager OnClickCancelQuit", "wait 1");
        Assert.True(GM.Distance > held);
        Do("send UIManager OnClickPauseInGame", "send UIManager OnClickConfirmQuit", "wait 0.1");
        Assert.True(UI.screens[0].activeSelf);
        Assert.True(Car == null);
    }

    [Fact]
    public void SettingsAreAppliedAndSaved()
    {
        Assert.True(GM.tutMan.tutObj.activeSelf);
        // Tilt input, tutorial off and a sensitivity of 1 are applied at once, and the first two
        // are saved to prefs.
        Do("send UIManager ShowSettings", "send GameManager OnClickChangeInputMode true", "send GameManager OnChangeTutorialState false", "send GameManager SetTiltSensitvity 1");
        Assert.True(UI.dialogs[0].activeSelf && GM.touchTiltImg[1].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(GameManager.TILT));
        Assert.Equal(0, PlayerPrefs.GetInt(GameManager.TUT));
        Assert.False(GM.tutMan.tutObj.activeSelf);
        Assert.Equal(1f, GameManager.tiltSentivity);
    }

    [Fact]
    public void LinksOpen()
    {
        string opened = Printed(() => Do("send UIManager OnClickRate", "send UIManager OnClickOpenPrivacy", "send UIManager OpenMoreGames"));
        // Splitting on "open: " gives one more part than there are occurrences, so 3 means each of
        // the three buttons opened a link.
        Assert.Equal(3, opened.Split("open: ").Length - 1);
        Assert.Contains("open: market://details?id=com.samplestudio.app", opened);
    }

    [Fact]
    public void PromptsForSpinInfoAfterTwoGamesAndRatingAfterFive()
    {
        // The constructor resets the prompt counters, so the count starts at game 1: spin info
        // shows from the second game on, and the rating prompt only after the fifth.
        for (int game = 1; game <= 5; game++)
        {
            Do("send UIManager StartGame true", "send UIManager OnClickConfirmQuit");
            Assert.Equal(game >= 2, UI.rateSpinInfoDialog[1].activeSelf);
            Assert.Equal(game == 5, UI.rateSpinInfoDialog[0].activeSelf);
        }
    }

    [Fact]
    public void EventsPlayTheirSoundsAndMusicQuietensInPlay()
    {
        // Music plays at full volume on the menu and is turned down while driving.
        Assert.Equal(1f, SoundsManager.Instance.musicSource.volume);
        string played = Printed(() => Drive(20));
        Assert.True(SoundsManager.Instance.musicSource.volume < 1f);
        played += Printed(() => Until(() => GM.CoinsCollected > 0, 1));
        Assert.Contains("sound: CoinPickup", played);
        // Running out of fuel plays the Destroy sound.
        Assert.Contains("sound: Destroy", Printed(() => { GM.fuelTime.RunTimer(1); Do("wait 1.1"); }));
    }
}
