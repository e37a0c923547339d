// The two scenes of the game as the host builds them: the objects the scripts reference, named after the
// fields that hold them, one button per handler under the panel where a player finds it. Art is left out.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Host.Start registers Menu as scene 0 and Road as scene 1. Each builder makes a whole scene from
/// scratch every time that scene loads.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Host.Start sets this before any scene loads, and Road copies it into GameManager.IsAndroid.
    /// </summary>
    public static bool Android;
    /// <summary>
    /// These are indexed by car. Cars makes one object per price, so Prices.Length sets the car
    /// count (four). Speeds needs at least as many entries, because Road reads Speeds[i] for each
    /// car.
    /// </summary>
    public static readonly int[] Prices = { 0, 5000, 20000, 60000 };
    public static readonly float[] Speeds = { 100f, 120f, 140f, 160f };

    /// <summary>Scene 0: main menu, game mode and map lists, garage, settings, rating prompt, coin shop.</summary>
    public static void Menu()
    {
        // All the menu scripts share this one object, and the fields below link them to the
        // objects they drive.
        GameObject menu = Obj("Menu", null);
        Main main = menu.AddComponent<Main>();
        Settings settings = menu.AddComponent<Settings>();
        Shop shop = menu.AddComponent<Shop>();
        IAPManager iapManager = menu.AddComponent<IAPManager>();
        Purchases purchases = menu.AddComponent<Purchases>();
        IAP iap = menu.AddComponent<IAP>();
        MixLevels mix = menu.AddComponent<MixLevels>();
        mix.masterMixer = new AudioMixer();
        purchases.BuySound = Sound("BuySound", menu.transform);
        purchases.CLickSound = Sound("CLickSound", menu.transform);

        // Only MainCAm starts active; the showroom and scene cameras start hidden.
        main.MainCAm = Obj("MainCAm", null);
        main.MainCAm.AddComponent<Sway>();
        main.ShowRoomCAm = Obj("ShowRoomCAm", null, false);
        main.sceneCam = Obj("sceneCam", null, false);
        Transform showroom = Obj("Showroom", null).transform;
        showroom.gameObject.AddComponent<Rotate>();
        // GarageCar0 to GarageCar3 are created inactive under the rotating Showroom, and Shop gets
        // the same price and speed tables.
        shop.CArs = Cars("GarageCar", showroom);
        shop.Prices = Prices;
        shop.Speeds = Speeds;
        // Both scenes build a CarRefresh. This one keeps InGame false, while Road sets it to true.
        CarRefresh menuCars = Add<CarRefresh>("CarRefresh", null);
        menuCars.CArs = Cars("MenuCar", menuCars.transform);
        GameObject driver = Obj("PlayerMainMenu", null);
        driver.AddComponent<PlayerMainMenu>();
        Add<WheelRot>("Wheel", driver.transform);

        // Host.Run finds the root named Canvas by name, so every button and label a command can
        // reach must sit under it.
        Transform ui = Obj("Canvas", null).transform;
        // MainPArt is the only top-level panel that starts active; every other panel is hidden
        // until a handler shows it.
        Transform mainPart = Panel("MainPArt", ui, true);
        main.MainPArt = mainPart.gameObject;
        main.OneWayHighScoreTExt = Label("OneWayHighScoreTExt", mainPart);
        main.TwoWayHighScoreTExt = Label("TwoWayHighScoreTExt", mainPart);
        // Btn names each button after its handler's method, so this button is clicked as
        // OpenSGameMode.
        Btn(mainPart, main.OpenSGameMode);
        Btn(mainPart, main.OpenShop);
        Btn(mainPart, settings.OpenSettings);
        Btn(mainPart, main.Quitgame);

        Transform shopPart = Panel("ShopPart", ui, false);
        // The chained assignment makes Main and Purchases hold the same panel object.
        main.ShopPart = purchases.InSHop = shopPart.gameObject;
        shop.TotalMoneyText = Label("TotalMoneyText", shopPart);
        shop.SpeedSlider = Add<Slider>("SpeedSlider", shopPart);
        shop.SpeedText = Label("SpeedText", shopPart);
        shop.PriceText = Label("PriceText", shopPart);
        shop.LockedImg = Obj("LockedImg", shopPart);
        Btn(shopPart, shop.Prev);
        Btn(shopPart, shop.Next);
        Btn(shopPart, shop.BuyInitiate);
        // This second OpenSGameMode button is named like the one in MainPArt. A click reaches
        // whichever comes first depth-first among the active ones.
        shop.PlayCarSceneBtn = Btn(shopPart, main.OpenSGameMode);
        iapManager.IAPBTN = Btn(shopPart, iapManager.openIAP).gameObject;
        Btn(shopPart, shop.DebugCoins);
        Btn(shopPart, shop.ResetGame);
        Btn(shopPart, main.OpenMain);
        // The buy prompt is hidden inside the shop panel. YesBuy and YesMoreCoins are active
        // inside it, so both appear only while BuyPromt is shown.
        Transform buy = Panel("BuyPromt", shopPart, false);
        shop.BuyPromt = buy.gameObject;
        shop.PricePromt = Label("PricePromt", buy);
        // These two labels carry fixed wording from the start; PricePromt starts empty.
        shop.PriceComm = Label("PriceComm", buy, "BUY FOR");
        shop.PriceComm2 = Label("PriceComm2", buy, "YOU NEED");
        shop.YesBuy = Panel("YesBuy", buy, true).gameObject;
        Btn(shop.YesBuy.transform, shop.Buy);
        shop.YesMoreCoins = Panel("YesMoreCoins", buy, true).gameObject;
        Btn(shop.YesMoreCoins.transform, shop.OpenMoreCoins);
        Btn(buy, shop.BuyCancel);
        shop.BuySuccessPromt = Panel("BuySuccessPromt", shopPart, false).gameObject;
        Btn(shop.BuySuccessPromt.transform, shop.CloseBuySuccess);
        Transform moreCoins = Panel("MoreCOins", shopPart, false);
        shop.MoreCOins = purchases.MoreCoins = moreCoins.gameObject;
        Btn(moreCoins, purchases.OpenIAP);
        Btn(moreCoins, shop.CloseMoreCoins);

        Transform modes = Panel("GameModePart", ui, false);
        main.GameModePart = modes.gameObject;
        Btn(modes, main.OneWay);
        Btn(modes, main.TwoWay);
        Btn(modes, main.OpenMain);
        Transform maps = Panel("ScenePart", ui, false);
        main.ScenePart = maps.gameObject;
        Btn(maps, main.OpenCity);
        Btn(maps, main.OpenDesert);
        Btn(maps, main.OpenOasis);
        Btn(maps, main.OpenSeaDocks);
        // The Sea Docks price label is preset to 50,000, and only its GameObject is stored.
        main.SeadockBuy = Label("SeadockBuy", maps, "50,000").gameObject;
        Btn(maps, main.OpenMain);

        Transform settingsPart = Panel("SettingsPart", ui, false);
        settings.SettingsPart = settingsPart.gameObject;
        settings.QualityText = Label("QualityText", settingsPart);
        Btn(settingsPart, settings.ChangeQuality);
        settings.AccelerateText = Label("AccelerateText", settingsPart);
        Btn(settingsPart, settings.AccelerateChange);
        settings.ControlText = Label("ControlText", settingsPart);
        Btn(settingsPart, settings.ControlChange);
        settings.SlowMo = Label("SlowMo", settingsPart);
        Btn(settingsPart, settings.SlowMoChange);
        settings.MusicSlider = Add<Slider>("MusicSlider", settingsPart);
        // Each volume slider forwards its value to the mixer through onValueChanged.
        settings.MusicSlider.onValueChanged.AddListener(mix.SetMusicLvl);
        // The object is named EffectsSlider although the field is SoundSlider, and commands must
        // use EffectsSlider.
        settings.SoundSlider = Add<Slider>("EffectsSlider", settingsPart);
        settings.SoundSlider.onValueChanged.AddListener(mix.SetSfxLvl);
        Btn(settingsPart, settings.CloseSettings);

        Transform rater = Panel("Rater", ui, false);
        main.Rater = rater.gameObject;
        Btn(rater, main.RateGame);
        Btn(rater, main.CloseRater);

        Transform coinShop = Panel("IAP", ui, false);
        // One coin-shop panel is referenced from four fields across Main, Purchases and
        // IAPManager.
        main.IAP = purchases.IAP = iapManager.ShopPart = coinShop.gameObject;
        // There are five coin packs, each built in this order by the loop below.
        foreach (UnityAction pack in new UnityAction[] { iap.BuySuccess50000Coins, iap.BuySuccess80000Coins,
            iap.BuySuccess300000Coins, iap.BuySuccess650000Coins, iap.BuySuccess1500000Coins })
        {
            // Each pack's object is named after its handler, for example BuySuccess50000Coins, and
            // the same name becomes the product id. So completing that product calls that handler,
            // and any failure calls FailedBuy.
            IAPButton store = Add<Button>(pack.Method.Name, coinShop).gameObject.AddComponent<IAPButton>();
            store.productId = pack.Method.Name;
            store.onPurchaseComplete.AddListener(pack);
            store.onPurchaseFailed.AddListener(iap.FailedBuy);
        }
        Btn(coinShop, purchases.ShowRewardedVideo);
        Btn(coinShop, purchases.Gems0);
        // ClodeIAP and CloseIAP are separate handlers on two different scripts, so the panel gets
        // two close buttons.
        Btn(coinShop, iapManager.ClodeIAP);
        Btn(coinShop, purchases.CloseIAP);
        // Failure and success sub-panels start hidden inside the coin shop.
        iap.Fail = Panel("Fail", coinShop, false).gameObject;
        Btn(iap.Fail.transform, iap.CloseFail);
        iap.BuySuccess = Panel("BuySuccess", coinShop, false).gameObject;
        Btn(iap.BuySuccess.transform, iap.CloseBuySuccess);
    }

    /// <summary>Scene 1: the road, the player's cars, traffic, crossings and the in-game screens.</summary>
    public static void Road()
    {
        GameObject player = Obj("Player", null);
        // The Player tag is set on the object that the camera, spawner and GameManager point at.
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        Player thePlayer = player.AddComponent<Player>();
        thePlayer.Guide = Obj("Guide", player.transform).transform;
        thePlayer.GuideLookAt = Obj("GuideLookAt", player.transform).transform;

        GameObject manager = Obj("GameManager", null);
        // GameManager's object is tagged GameController.
        manager.tag = "GameController";
        GameManager gm = manager.AddComponent<GameManager>();
        gm.IsAndroid = Android;
        gm.TheP = thePlayer;

        CarRefresh cars = Add<CarRefresh>("CarRefresh", null);
        cars.InGame = true;
        cars.CArs = Cars("Car", cars.transform);
        // Each car's MaxSpeed is its garage speed times 25: car 0 gets 100 × 25 = 2500, and car 3
        // gets 160 × 25 = 4000.
        for (int i = 0; i < cars.CArs.Length; i++) PlayerCar(cars.CArs[i], Speeds[i] * 25f);
        Add<TheCam>("TheCam", null).Target = player.transform;

        // The Prefabs root is inactive, so every template under it stays inactive in the
        // hierarchy. Engine.Wake skips such objects, and the templates never get Awake or Start.
        Transform prefabs = Obj("Prefabs", null, false).transform;
        GameObject pedestrian = Pedestrian(prefabs);
        CarSpawner spawner = Add<CarSpawner>("CarSpawner", null);
        spawner.TheP = player.transform;
        spawner.TheMan = gm;
        // The spawner carries a trigger box 12 wide, 2 high and 8 deep, centred 100 units ahead at
        // z = 100.
        Box(spawner.gameObject, new Vector3(0f, 1f, 100f), new Vector3(12f, 2f, 8f), true);
        // The four spawn points sit in the lanes at x = 1.5, 4.5, −1.5 and −4.5, all at z = 100
        // with yaw 0.
        spawner.SpawnPos1 = Point("SpawnPos1", spawner.transform, 1.5f, 100f, 0f);
        spawner.SpawnPos2 = Point("SpawnPos2", spawner.transform, 4.5f, 100f, 0f);
        spawner.SpawnPos3 = Point("SpawnPos3", spawner.transform, -1.5f, 100f, 0f);
        spawner.SpawnPos4 = Point("SpawnPos4", spawner.transform, -4.5f, 100f, 0f);
        // Bike and Police are built with car = false, so they get no indicators and no loose prop.
        GameObject bike = Vehicle("Bike", prefabs, false);
        bike.GetComponent<CarAi>().IsBike = true;
        Character riders = bike.AddComponent<Character>();
        riders.Bikers = new[] { Obj("Biker0", bike.transform, false), Obj("Biker1", bike.transform, false) };
        GameObject police = Vehicle("Police", prefabs, false);
        police.AddComponent<SirenLights>().TheLights = Obj("TheLights", police.transform, false);
        GameObject parked = Vehicle("ParkedCar", prefabs, true);
        // ParkedCar keeps the full car dressing but is marked ImMobile.
        parked.GetComponent<CarAi>().ImMobile = true;
        ZebraCrossing zebra = Add<ZebraCrossing>("ZebraCrossing", prefabs);
        zebra.Peds = new[] { pedestrian };
        // The two pedestrian spawn points lie outside the outer lanes (x = ±6.5) and face each
        // other across the road: yaw 90 on the left, 270 on the right.
        zebra.SPawnPos = new[] { Point("SPawnPos0", zebra.transform, -6.5f, 0f, 90f).gameObject,
            Point("SPawnPos1", zebra.transform, 6.5f, 0f, 270f).gameObject };
        // Index order is 0 car, 1 bike, 2 police, 3 parked car, 4 zebra crossing; the plain car
        // template is built inline here.
        spawner.Vehicles = new[] { Vehicle("Car", prefabs, true), bike, police, parked, zebra.gameObject };
        GameObject[] tiles = { Obj("RoadTile0", prefabs), Obj("RoadTile1", prefabs) };
        FloorSpawnerManager floors = Add<FloorSpawnerManager>("FloorSpawnerManager", null);
        // The array has four slots, one per map name below, filled in the same order.
        floors.FloorSpawners = new GameObject[4];
        string[] maps = { "City", "Desert", "Oasis", "SeaDocks" };
        for (int i = 0; i < maps.Length; i++)
        {
            // Every floor spawner is created inactive. All of them share the two tile templates,
            // and Randomstart is true for every map except City (i = 0).
            floorspawner floor = Add<floorspawner>(maps[i], floors.transform, false);
            floor.tileprefabs = tiles;
            floor.Randomstart = i > 0;
            floors.FloorSpawners[i] = floor.gameObject;
        }

        Transform ui = Obj("Canvas", null).transform;
        Transform hud = Panel("IngameHud", ui, true);
        gm.IngameHud = hud.gameObject;
        Transform inGame = Panel("InGameUI", hud, true);
        gm.InGameUI = inGame.gameObject;
        gm.SpeedText = Label("SpeedText", inGame);
        gm.DistanceText = Label("DistanceText", inGame);
        gm.ScoreText = Label("ScoreText", inGame);
        gm.HighspeedPart = Panel("HighspeedPart", hud, false).gameObject;
        // The timer labels under the two bonus panels are not kept in any field.
        Label("HighspeedTime", gm.HighspeedPart.transform);
        gm.OppositeLane = Panel("OppositeLane", hud, false).gameObject;
        Label("OppositeLaneTime", gm.OppositeLane.transform);
        Btn(inGame, gm.PauseGame);
        // Touch and tilt controls both start active under InGameUI.
        Transform touch = Panel("TouchControls", inGame, true);
        gm.TouchControls = touch.gameObject;
        // The Down and Up handlers each get their own button, named LeftDown, LeftUp and so on.
        Btn(touch, gm.LeftDown);
        Btn(touch, gm.LeftUp);
        Btn(touch, gm.RightDown);
        Btn(touch, gm.RightUp);
        gm.TiltControls = Panel("TiltControls", inGame, true).gameObject;
        // GasBtn holds the GAsDown button's object at index 0 and the GAsUp one at index 1.
        gm.GasBtn = new[] { Btn(inGame, gm.GAsDown).gameObject, Btn(inGame, gm.GAsUp).gameObject };
        Btn(inGame, gm.BrakesDown);
        Btn(inGame, gm.BrakesUp);
        Transform paused = Panel("PausedUI", hud, false);
        gm.PausedUI = paused.gameObject;
        Btn(paused, gm.ResumeGame);
        // PausedUI and GameoverHud each get their own RestartGame, MainMenu and OpenGarage buttons
        // with the same names. A click takes the first active one depth-first.
        LeaveButtons(paused, gm);
        gm.OvertakeCanvas = Panel("OvertakeCanvas", ui, false).gameObject;
        Label("Overtake", gm.OvertakeCanvas.transform, "CLOSE OVERTAKE");

        Transform over = Panel("GameoverHud", ui, false);
        gm.GameoverHud = over.gameObject;
        gm.GameOverScoreText = Label("GameOverScoreText", over);
        gm.DistTravelled = Label("DistTravelled", over);
        gm.DistRewardText = Label("DistRewardText", over);
        gm.CloseOvertakesText = Label("CloseOvertakesText", over);
        gm.CloseOvertakesRewardText = Label("CloseOvertakesRewardText", over);
        gm.overspeedText = Label("overspeedText", over);
        gm.OverspeedRewardText = Label("OverspeedRewardText", over);
        gm.OppositeLaneText = Label("OppositeLaneText", over);
        gm.OppositeLaneRewardText = Label("OppositeLaneRewardText", over);
        gm.MoneyEarnedText = Label("MoneyEarnedText", over);
        gm.TotalMoneyText = Label("TotalMoneyText", over);
        // A lambda's method name is not a usable button name, so this button is named ShowAd
        // explicitly.
        gm.RewardBtn = Btn(over, () => gm.ShowAd(), "ShowAd");
        LeaveButtons(over, gm);
    }

    static void LeaveButtons(Transform panel, GameManager gm)
    {
        Btn(panel, gm.RestartGame);
        Btn(panel, gm.MainMenu);
        Btn(panel, gm.OpenGarage);
    }

    /// <summary>A player car, at the start of the right lane; MaxSpeed fits the garage speed (KMH = 2 x m/s).</summary>
    static void PlayerCar(GameObject car, float maxSpeed)
    {
        // The player car has a non-trigger 2 × 1 × 4 box, the same size as a traffic vehicle's
        // solid box.
        car.AddComponent<Rigidbody>();
        Box(car, Vector3.zero, new Vector3(2f, 1f, 4f), false);
        CarPhysics physics = car.AddComponent<CarPhysics>();
        physics.MaxSpeed = maxSpeed;
        physics.Holder = Obj("Holder", car.transform).transform;
        physics.EngineSound = Add<AudioSource>("EngineSound", car.transform);
        physics.Crash = Add<AudioSource>("Crash", car.transform);
        physics.CarSkid = Add<AudioSource>("CarSkid", car.transform);
        physics.Woosh = Add<AudioSource>("Woosh", car.transform);
        physics.RightTrail = Add<TrailRenderer>("RightTrail", car.transform).gameObject;
        physics.LeftTrail = Add<TrailRenderer>("LeftTrail", car.transform).gameObject;
        // BrakeLights reuses Indicator with neither side flag set, and its lights object starts
        // inactive.
        Add<Indicator>("BrakeLights", car.transform).IndicatorLights = Obj("IndicatorLights", car.transform, false);
        Wheels(car.transform);
        // Each car starts at x = 1.5, the lane of SpawnPos1.
        car.transform.position = new Vector3(1.5f, 1f, 0f);
    }

    /// <summary>A traffic vehicle tagged Car: a solid box, a wider trigger box, six Raycasts (two ahead in
    /// the lanes, four to the sides); a car also gets turn signals and a loose prop.</summary>
    static GameObject Vehicle(string name, Transform parent, bool car)
    {
        GameObject vehicle = Obj(name, parent);
        vehicle.tag = "Car";
        vehicle.AddComponent<Rigidbody>();
        Box(vehicle, new Vector3(0f, 0.5f, 0f), new Vector3(2f, 1f, 4f), false);
        // A wider 5 × 2 × 6 trigger box surrounds the solid 2 × 1 × 4 box.
        Box(vehicle, new Vector3(0f, 1f, 0f), new Vector3(5f, 2f, 6f), true);
        CarAi ai = vehicle.AddComponent<CarAi>();
        ai.Guide = Obj("Guide", vehicle.transform).transform;
        ai.GuideLookAt = Obj("GuideLookAt", vehicle.transform).transform;
        ai.Checkers = new Raycasts[6];
        for (int i = 0; i < 6; i++)
        {
            ai.Checkers[i] = Add<Raycasts>("Raycasts" + i, vehicle.transform);
            // Checkers 0 and 1 share offset (0, 0.5, 4). Checker 2 is at (−1.2, 0.5, 1.5), 3 at
            // (1.2, 0.5, 1.5), 4 at (−1.2, 0.5, −1.5) and 5 at (1.2, 0.5, −1.5). Even-numbered
            // side checkers face yaw 270 and odd ones yaw 90.
            ai.Checkers[i].offset = i < 2 ? new Vector3(0f, 0.5f, 4f) : new Vector3(i % 2 == 0 ? -1.2f : 1.2f, 0.5f, i < 4 ? 1.5f : -1.5f);
            ai.Checkers[i].SideCheck = i >= 2;
            // Forward checks reach 10 units and side checks 3.
            ai.Checkers[i].MaxDist = i < 2 ? 10f : 3f;
            ai.Checkers[i].transform.eulerAngles = new Vector3(0f, i < 2 ? 0f : i % 2 == 0 ? 270f : 90f, 0f);
        }
        Wheels(vehicle.transform);
        if (car) Dress(vehicle);
        return vehicle;
    }

    static void Dress(GameObject car)
    {
        Indicator left = Add<Indicator>("LeftIndicator", car.transform);
        left.LeftIndicator = true;
        left.IndicatorLights = Obj("IndicatorLights", left.transform, false);
        Indicator right = Add<Indicator>("RightIndicator", car.transform);
        right.RightIndicator = true;
        right.IndicatorLights = Obj("IndicatorLights", right.transform, false);
        GameObject prop = Obj("RigidObjs", car.transform);
        prop.transform.position = new Vector3(0f, 1.5f, 0f);
        // The prop sits 1.5 up with a kinematic Rigidbody and a 1 × 0.5 × 1 box.
        prop.AddComponent<Rigidbody>().isKinematic = true;
        Box(prop, Vector3.zero, new Vector3(1f, 0.5f, 1f), false);
        prop.AddComponent<RigidObjs>();
    }

    static GameObject Pedestrian(Transform parent)
    {
        GameObject ped = Obj("Pedestrian", parent);
        ped.tag = "NPC";
        ped.AddComponent<Rigidbody>();
        CapsuleCollider body = ped.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0f, 1f, 0f);
        body.size = new Vector3(1f, 2f, 1f);
        ped.AddComponent<Animator>();
        // Suicide is disabled, so Engine.Live is false for it, and it gets no Start or Update
        // until something enables it.
        ped.AddComponent<Suicide>().enabled = false;
        ped.AddComponent<RandomAnimationPoint>();
        ped.AddComponent<NPC>().Speed = 100f;
        return ped;
    }

    static void Wheels(Transform car)
    {
        for (int i = 0; i < 4; i++) Add<WheelRot>("Wheel" + i, car);
    }

    static GameObject[] Cars(string name, Transform parent)
    {
        // There is one inactive object per price, named name plus index, such as MenuCar0.
        GameObject[] cars = new GameObject[Prices.Length];
        for (int i = 0; i < cars.Length; i++) cars[i] = Obj(name + i, parent, false);
        return cars;
    }

    static AudioSource Sound(string name, Transform parent)
    {
        AudioSource source = Add<AudioSource>(name, parent);
        source.gameObject.AddComponent<VolumeHandler>();
        return source;
    }

    static void Box(GameObject go, Vector3 center, Vector3 size, bool isTrigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = isTrigger;
    }

    static Transform Point(string name, Transform parent, float x, float z, float yaw)
    {
        Transform point = Obj(name, parent).transform;
        point.position = new Vector3(x, 0f, z);
        point.eulerAngles = new Vector3(0f, yaw, 0f);
        return point;
    }

    /// <summary>
    /// The parent is set before the active flag, and objects are active unless told otherwise.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    static Transform Panel(string name, Transform parent, bool active) => Obj(name, parent, active).transform;

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Btn(Transform parent, UnityAction handler, string name = null)
    {
        // The button's object name is what Host's click command looks up.
        Button button = Add<Button>(name ?? handler.Method.Name, parent);
        button.onClick.AddListener(handler);
        return button;
    }
}
