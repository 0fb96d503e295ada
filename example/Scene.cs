// The start's scene: builds in code what the Unity editor's scene and Inspector would hold, under
// an inactive root, wires the fields the scripts read, then activates it. Stands in for the
// engine's scene loading. Objects are named after the field or class that holds them.
using System;
using System.Linq;
using GarvaVex;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Layer numbers become bit masks for the scripts: ground is 1 &lt;&lt; 8 = 256, zombies 1
    /// &lt;&lt; 10 = 1024.
    /// </summary>
    public const int GroundLayer = 8, CarLayer = 9, ZombieLayer = 10;
    /// <summary>
    /// A segment's ground spans x 0 to 200 and its nextSpawnPos sits at x 200, so segments chain
    /// end to end.
    /// </summary>
    public const float SegmentLength = 200;

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent; active false
    /// leaves the object itself switched off.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Everything is created under the inactive root, so the scripts added here get no Awake or
    /// OnEnable until the root is activated at the end of Build, after their fields are wired.
    /// </summary>
    static T Add<T>(string name, Transform parent, float x = 0, float y = 0, bool active = true) where T : Component, new()
    {
        return Make(name, parent, x, y, active).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// With a null sprite the image has none, and the printout shows only its name.
    /// </summary>
    static Image Picture(string name, Transform parent, string sprite = null, bool active = true)
    {
        var i = Add<Image>(name, parent, 0, 0, active);
        i.sprite = sprite == null ? null : new Sprite(sprite);
        return i;
    }

    /// <summary>
    /// Each name becomes its own Sprite, in the given order, so the position of a name is its index
    /// in the array.
    /// </summary>
    static Sprite[] Sprites(params string[] names) { return names.Select(n => new Sprite(n)).ToArray(); }

    /// <summary>
    /// Size is a box's side or a circle's radius; callers that need a non-square box overwrite size
    /// on the result, as with the ground's 200 by 2.
    /// </summary>
    static T Collider<T>(GameObject g, bool trigger, float size) where T : Collider2D, new()
    {
        var c = g.AddComponent<T>();
        c.isTrigger = trigger;
        if (c is BoxCollider2D box) box.size = new Vector2(size, size);
        if (c is CircleCollider2D circle) circle.radius = size;
        return c;
    }

    // An object whose animation calls the given function when its clip ends.
    static GameObject Animated(GameObject g, string trigger, string method)
    {
        // The trigger "" is the entry clip, which the engine fires on activation; trigger "b" on
        // the bomb names a clip started later.
        g.AddComponent<Animator>().clipEnds[trigger] = method;
        return g;
    }

    public static GameObject Build()
    {
        var root = new GameObject("Scene");
        // The root stays inactive during the whole build; see the activation just before Build
        // returns.
        root.SetActive(false);
        var r = root.transform;

        // UI: screens 1 and 2 are active at load so their managers start before UIManager.
        var canvas = Make("Canvas", r).transform;
        // The array index is the screen id: 0 main menu, 1 cars, 2 boosters, 3 play, 4 results,
        // matching SCREENS.MAIN_MENU and SCREENS.GAME_OVER.
        var screens = Enumerable.Range(0, 5).Select(i => Make("Screen" + i, canvas, 0, 0, i == 1 || i == 2)).ToArray();
        // One coin label each on screens 0, 2 and 4.
        var coinsText = new Text[3];
        coinsText[0] = Label("coinsText", screens[0].transform);
        // AdsManager shows or hides this button depending on whether an ad is ready.
        var adBtn = Make("AdButton", screens[0].transform);

        var scrollRect = screens[1].AddComponent<ScrollRect>();
        // Two car items with ids 0 and 1; these ids index both GameManager.cars and
        // UIManager.carItems, both built with two entries below.
        for (int i = 0; i < 2; i++)
        {
            var item = Add<UICarItem>("CarItem" + i, screens[1].transform);
            item.id = i;
            item.img = Picture("img", item.transform);
            item.countText = Label("countText", item.transform);
            item.titleText = Label("titleText", item.transform);
        }

        var boosterManager = Add<BoosterManager>("BoosterManager", screens[2].transform);
        coinsText[1] = Label("coinsText", screens[2].transform);
        var bm = boosterManager.transform;
        boosterManager.transSprite = new Sprite("Booster");
        var types = (BoosterType[])Enum.GetValues(typeof(BoosterType));
        // Prices are indexed by BoosterType value, so entry 2 of boosterData costs 250.
        int[] prices = { 200, 150, 250, 150, 300, 500, 400 };
        // Each entry's sprite and title are the enum name, so the printout shows which booster a
        // row holds.
        boosterManager.boosterData = Enumerable.Range(0, 7).Select(i => new BoosterData
        {
            boostType = (BoosterType)i,
            boosterSp = new Sprite(((BoosterType)i).ToString()),
            boosterPrice = prices[i],
            boosterTitle = ((BoosterType)i).ToString(),
            boosterDesc = "Boosts " + (BoosterType)i + " for one game"
        }).ToArray();
        // Seven items, one for each boosterData entry.
        for (int i = 0; i < 7; i++)
        {
            var item = Add<UIBoosterItem>("BoosterItem" + i, bm);
            item.img = Picture("img", item.transform);
            item.priceText = Label("priceText", item.transform);
            item.titleText = Label("titleText", item.transform);
            item.descText = Label("descText", item.transform);
        }
        // Three equipped slots 100 apart at y -300, each with a Ring status picture over its
        // image.
        for (int i = 0; i < 3; i++)
        {
            var slot = Add<UIEquippedBooster>("EquippedBooster" + i, bm, i * 100, -300);
            slot.id = i;
            slot.img = Picture("img", slot.transform);
            slot.status = Picture("status", slot.transform, "Ring");
        }
        boosterManager.coinAnim = Add<CoinAnim>("CoinAnim", bm);
        // Three coins start inactive under CoinAnim, which moves them from startPos (0,300) to
        // endPos (0,-300) relative to the booster manager.
        for (int i = 0; i < 3; i++)
            Add<UICoinObj>("Coin" + i, boosterManager.coinAnim.transform, 0, 0, false);
        boosterManager.coinAnim.startEndPos = new[] { new StartEndPos { startPos = Make("startPos", bm, 0, 300).transform, endPos = Make("endPos", bm, 0, -300).transform } };
        boosterManager.infoDialog = Make("InfoDialog", bm);
        boosterManager.descText = Label("descText", boosterManager.infoDialog.transform);

        var play = screens[3].transform;
        var distanceText = Label("distanceText", play);
        // The name order must follow the BoosterType values 0 to 3, since each timer's type is its
        // index: Fuel, Nitro, Spark, Magnet.
        var boostTimers = new[] { "FuelTimer", "NitroTimer", "SparkTimer", "MagnetTimer" }.Select((n, i) =>
        {
            var t = Add<BoostTimer>(n, play);
            t.boostType = (BoosterType)i;
            // The display child starts hidden, so a timer shows nothing until shown; fillImg's
            // sprite is named after the timer, e.g. fillImg: FuelTimer.
            t.display = Make("display", t.transform, 0, 0, false);
            t.fillImg = Picture("fillImg", t.display.transform, n);
            t.timeText = Label("timeText", t.display.transform);
            return t;
        }).ToArray();
        var airTimer = Add<AirTimer>("AirTimer", play);
        airTimer.timeText = Label("timeText", airTimer.transform);
        // The air time label starts hidden; AirTimer.StartStopTimer shows it while the car is
        // airborne.
        airTimer.timeText.gameObject.SetActive(false);
        var warningSymbol = Picture("warningSymbol", play, null, false);
        var lowFuelWarning = Make("lowFuelWarning", play, 0, 0, false);
        Label("text", lowFuelWarning.transform, "Low fuel");
        // OnAnimEnd is sent to this overlay's scripts when the clip that plays on activation ends;
        // AnimExit is the script that receives it.
        var landingImageParent = Animated(Make("landingImageParent", play, 0, 0, false), "", "OnAnimEnd");
        landingImageParent.AddComponent<AnimExit>();
        var flipObjParent = Animated(Make("flipObjParent", play, 0, 0, false), "", "OnAnimEnd");
        flipObjParent.AddComponent<AnimExit>();
        var pauseDialog = Make("pauseDialog", play, 0, 0, false);
        Label("text", pauseDialog.transform, "Paused: quit or resume?");
        // Order is backward, then forward.
        var leftRightBtns = new[] { Make("HoldBackward", play), Make("HoldForward", play) };
        var tutMan = Add<TutorialMan>("TutorialMan", play);
        tutMan.tutObj = Make("tutObj", tutMan.transform, 0, 0, false);
        Label("text", tutMan.tutObj.transform, "Swipe up to jump, down to slam, right to wipe; hold the buttons or tilt to turn");
        var goAnimObj = Animated(Make("Go", play, 0, 0, false), "", "OnAnimEnd");
        goAnimObj.AddComponent<AnimExit>();
        Label("text", goAnimObj.transform, "3 2 1 GO");

        var results = screens[4].AddComponent<GameOver>();
        // Three result rows in order: distance, zombies, coins.
        results.gameoverItems = new[] { "DistanceItem", "ZombieItem", "CoinItem" }.Select(n =>
        {
            var item = Add<GameOverItem>(n, screens[4].transform);
            item.titleText = Label("titleText", item.transform);
            item.valueText = Label("valueText", item.transform);
            item.rewardText = Label("rewardText", item.transform);
            return item;
        }).ToArray();
        results.totalCurrency = Label("totalCurrency", screens[4].transform);
        coinsText[2] = Label("coinsText", screens[4].transform);

        // Dialogs all start hidden; dialog 0 holds the tutorial toggle and the touch and tilt
        // images, dialog 2 is the shop.
        var dialogs = Enumerable.Range(0, 3).Select(i => Make("Dialog" + i, canvas, 0, 0, false)).ToArray();
        var tutTgl = Add<Toggle>("tutTgl", dialogs[0].transform);
        var touchTiltImg = new[] { Picture("TouchImage", dialogs[0].transform, "Touch").gameObject, Picture("TiltImage", dialogs[0].transform, "Tilt").gameObject };
        Label("text", dialogs[2].transform, "Shop");
        var rateSpinInfoDialog = new[] { Make("RateDialog", canvas, 0, 0, false), Make("SpinInfoDialog", canvas, 0, 0, false) };
        Label("text", rateSpinInfoDialog[0].transform, "Enjoying the game? Rate it!");
        Label("text", rateSpinInfoDialog[1].transform, "Spin the wheel for free rewards");

        // Managers.
        var ui = Add<UIManager>("UIManager", r);
        ui.screens = screens;
        ui.dialogs = dialogs;
        ui.coinsText = coinsText;
        ui.scrollRect = scrollRect;
        // The counts 1000 and 5000 are shown through GameManager.FormatValue in the car items.
        ui.carItems = new[] { new SerializedValue { count = 1000, title = "Jeep", sp = new Sprite("Jeep") }, new SerializedValue { count = 5000, title = "Truck", sp = new Sprite("Truck") } };
        ui.boosterManager = boosterManager;
        ui.distanceText = distanceText;
        ui.warningSymbol = warningSymbol;
        ui.warningSprites = Sprites("BombWarning");
        ui.lowFuelWarning = lowFuelWarning;
        ui.landingImageParent = landingImageParent;
        ui.landingImage = Picture("landingImage", landingImageParent.transform);
        // The order of these names is the index the landing image is picked by.
        ui.landingSprites = Sprites("Bad", "Okay", "Great", "Good", "Perfect", "MegaBoost");
        ui.flipObjParent = flipObjParent;
        ui.flipImage = Picture("flipImage", flipObjParent.transform);
        ui.flipSp = Sprites("BackFlip", "FrontFlip");
        ui.pauseDialog = pauseDialog;
        ui.rateSpinInfoDialog = rateSpinInfoDialog;

        var sounds = Add<SoundsManager>("SoundsManager", r);
        // One clip per AudioClipType name; GetNames returns the names in value order, so with the
        // default numbering clips[(int)type] in PlayClip is the clip of that type.
        sounds.clips = Enum.GetNames(typeof(AudioClipType)).Select(n => new AudioClip(n)).ToArray();
        // Two sources on one object: the first plays effects, the second the music whose volume
        // SetMusicVolume changes.
        sounds.sfxSource = sounds.gameObject.AddComponent<AudioSource>();
        sounds.musicSource = sounds.gameObject.AddComponent<AudioSource>();

        Add<AdsManager>("AdsManager", r).adBtn = adBtn;

        var spawn = Add<SpawnManager>("SpawnManager", r);
        // Four biomes cycled by SpawnNext over two pooled segments: segments go Env0, Env1, Env0
        // while biomes go 0, 1, 2, 3, 0.
        spawn.envSprites = Sprites("Desert", "Forest", "Snow", "City");
        spawn.envs = new[] { Segment(spawn.transform, 0), Segment(spawn.transform, 1) };

        var cam = Add<CameraController>("Camera", r, 0, 0);
        // The camera sits back at z -15, facing the track.
        cam.transform.position = new Vector3(0, 0, -15);
        cam.speed = new Vector3(10, 10, 10);
        cam.bg = Make("Sky", cam.transform).transform;
        for (int i = 0; i < 2; i++)
        {
            // Blood stains at x -2 and 2, y 1 on the camera, hidden until shown; each has a 2-unit
            // trigger box on a child Sprite.
            var blood = Add<BloodSplate>("BloodSplate" + i, cam.transform, i * 4 - 2, 1, false);
            Collider<BoxCollider2D>(Make("Sprite", blood.transform), true, 2);
        }
        // EndWiperAnim is sent when the wiper's entry clip ends, after the wiper is shown; its
        // 6-unit trigger box covers both blood stains.
        var wiper = Animated(Make("Wiper", cam.transform, 0, 0, false), "", "EndWiperAnim");
        wiper.AddComponent<Wiper>();
        Collider<BoxCollider2D>(wiper, true, 6);
        // Kinematic, so gravity and forces don't move it.
        wiper.AddComponent<Rigidbody2D>().isKinematic = true;

        // Prefabs live under an inactive holder.
        var prefabs = Make("Prefabs", r, 0, 0, false).transform;
        var carDestroy = Make("CarDestroy", prefabs);
        carDestroy.AddComponent<SpriteRenderer>();
        var trail = Add<SpriteRenderer>("BulletTrail", prefabs);
        trail.gameObject.AddComponent<MoveTrail>();
        var flash = Add<SpriteRenderer>("MuzzleFlash", prefabs);

        var gm = Add<GameManager>("GameManager", r);
        gm.fbMan = gm.gameObject.AddComponent<FBPlayFabManager>();
        // Both cars share the same bullet trail and muzzle flash prefabs.
        gm.cars = new[] { Car(prefabs, 0, trail.transform, flash.transform), Car(prefabs, 1, trail.transform, flash.transform) };
        gm.carDestroyPrefab = carDestroy;
        gm.goAnimObj = goAnimObj;
        gm.airTimer = airTimer;
        gm.boostTimers = boostTimers;
        gm.wiperObject = wiper;
        gm.tutMan = tutMan;
        // spanPos stands at (5,3) in the root.
        gm.spanPos = Make("spanPos", r, 5, 3).transform;
        gm.cam = cam;
        // Only the ground layer, 256.
        gm.whatsGround = 1 << GroundLayer;
        gm.tutTgl = tutTgl;
        gm.touchTiltImg = touchTiltImg;
        gm.leftRightBtns = leftRightBtns;
        // Changing the toggle calls GameManager.OnChangeTutorialState with the new value.
        tutTgl.onValueChanged.AddListener(gm.OnChangeTutorialState);

        root.SetActive(true);
        return root;
    }

    // A track segment: ground, coins on the road and above it, pickups (fuel hangs above the road:
    // a jump catches it), a bomb, zombies, the two triggers and where the next one starts.
    static Env Segment(Transform parent, int i)
    {
        // Each segment starts inactive, so it shows nothing until SpawnManager places it.
        var env = Add<Env>("Env" + i, parent, 0, 0, false);
        var t = env.transform;
        env.bgSpRend = Add<SpriteRenderer>("Background", t);
        // Centred at x 100, y -1 with a 200 by 2 box, so its top surface is y 0 from x 0 to 200.
        var ground = Make("Ground", t, SegmentLength / 2, -1);
        ground.tag = CarController.GROUND;
        ground.layer = GroundLayer;
        Collider<BoxCollider2D>(ground, false, 1).size = new Vector2(SegmentLength, 2);
        env.nextSpawnPos = Make("nextSpawnPos", t, SegmentLength, 0).transform;
        // Both triggers are 1 by 60 boxes centred at y 20, spanning y -10 to 50, at x 20 and x 180
        // of the segment.
        foreach (var (name, x) in new[] { (CarController.DESPAWN, 20f), (CarController.SKYCHANGER, 180f) })
            Collider<BoxCollider2D>(Make(name, t, x, 20), true, 1).size = new Vector2(1, 60);
        // Most pickups sit at y 1 on the road; two coins sit at y 6 and fuel at (75,5), where its
        // radius of 2 reaches down only to y 3; every other pickup has radius 0.5.
        foreach (var (type, x, y) in new[] { (BoosterType.Coin, 25f, 1f), (BoosterType.Coin, 27, 1), (BoosterType.Coin, 29, 1), (BoosterType.Magnet, 40, 1),
            (BoosterType.Coin, 50, 6), (BoosterType.Coin, 52, 6), (BoosterType.Fuel, 75, 5), (BoosterType.Spark, 120, 1), (BoosterType.NitroBoost, 165, 1) })
        {
            var p = Make(type.ToString(), t, x, y);
            p.AddComponent<SpriteRenderer>();
            Collider<CircleCollider2D>(p, true, type == BoosterType.Fuel ? 2 : 0.5f);
            p.AddComponent<BoostPickup>().boostType = type;
        }
        // Zombies at x 60, 66 and 140; a 1 by 2 box centred at y 1 spans y 0 to 2, standing on the
        // ground.
        foreach (var x in new[] { 60f, 66f, 140f })
        {
            var z = Make("Zombie", t, x, 1);
            z.layer = ZombieLayer;
            Collider<BoxCollider2D>(z, true, 1).size = new Vector2(1, 2);
            z.AddComponent<Animator>();
            z.AddComponent<Zombie>();
        }
        // The bomb at x 90 gets BlastDone when its "b" clip ends; its collider is not a trigger,
        // so the car meets it as a solid body.
        var bomb = Animated(Make("Bomb", t, 90, 0.5f), "b", "BlastDone").AddComponent<Bomb>();
        bomb.spRend = bomb.gameObject.AddComponent<SpriteRenderer>();
        bomb.mCollider = Collider<BoxCollider2D>(bomb.gameObject, false, 1);
        bomb.bmbType = BombType.Explosive;
        return env;
    }

    // A car prefab: body tagged Player, two wheels, the weapon with its fire point, the spark,
    // the nitro flame and the flip coin.
    static CarController Car(Transform parent, int i, Transform trail, Transform flash)
    {
        var car = Make("Car" + i, parent);
        // The Player tag and the car layer mark the body and the wheels below.
        car.tag = GameManager.PLAYER;
        car.layer = CarLayer;
        Collider<BoxCollider2D>(car, false, 1).size = new Vector2(3, 1);
        var cc = car.AddComponent<CarController>();
        cc.rb = car.AddComponent<Rigidbody2D>();
        cc.rb.mass = 1.5f;
        cc.rb.gravityScale = 2;
        // Front and back force are both 100.
        cc.frontForce = cc.backForce = 100;
        // Two wheel joints, the back wheel's added first; the wheel colliders below are listed
        // front, then back.
        cc.backWheel = car.AddComponent<WheelJoint2D>();
        cc.frontWheel = car.AddComponent<WheelJoint2D>();
        cc.wheels = new[] { ("Wheel_Front", 1.2f), ("Wheel_Back", -1.2f) }.Select(w =>
        {
            // Wheels at x 1.2 and -1.2, y -0.7, each a 0.5 radius circle.
            var wheel = Make(w.Item1, car.transform, w.Item2, -0.7f);
            wheel.layer = CarLayer;
            return Collider<CircleCollider2D>(wheel, false, 0.5f);
        }).ToArray();
        // The weapon starts hidden 3 ahead of the car with a 6 by 2 trigger; its Fire Point sits 2
        // further ahead, at x 5 from the car.
        cc.weapon = Add<Weapon>(GameManager.WEAPON, car.transform, 3, 0, false);
        Collider<BoxCollider2D>(cc.weapon.gameObject, true, 1).size = new Vector2(6, 2);
        Make("Fire Point", cc.weapon.transform, 2, 0);
        // Hits only the zombie layer, 1024.
        cc.weapon.whatToHit = 1 << ZombieLayer;
        cc.weapon.BulletTrailPrefab = trail;
        cc.weapon.MuzzleFlashPrefab = flash;
        // The spark starts hidden with a radius 4 trigger; its Shock child is the object
        // Spark.StartShock moves to a target and shows for half a second.
        cc.spark = Add<Spark>(GameManager.SPARK, car.transform, 0, 0, false);
        Collider<CircleCollider2D>(cc.spark.gameObject, true, 4);
        cc.spark.shockObj = Make("Shock", cc.spark.transform, 0, 0, false);
        // The nitro flame sits 2 behind the car and the flip coin 2 above it, both hidden until
        // used.
        cc.boostObj = Make("Nitro", car.transform, -2, 0, false);
        cc.coinAnim = Animated(Make("FlipCoin", car.transform, 0, 2, false), "", "OnAnimEnd");
        cc.coinAnim.AddComponent<AnimExit>();
        return cc;
    }
}
