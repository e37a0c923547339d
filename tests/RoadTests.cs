/*
 * Plays the driving game through the host's typed commands and checks the resulting scene,
 * PlayerPrefs and timers. Drive clicks through the menus into a mode and map. Spawn places prefabs
 * relative to the player's car. RunUntil and "run" advance simulated time. Each test then asserts
 * on objects found by name or tag. Crash and CrashPrinting are the shared setup for the game-over,
 * money and ad tests. The lookups at the top call GameObject.Find on every access, so after a
 * scene reload they return the new objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RoadTests : Play
{
    static Player P => Find<Player>("Player");
    /// <summary>
    /// The car being driven is P.Target; its CarPhysics holds speed, sounds, trails and the tilting
    /// Holder.
    /// </summary>
    static CarPhysics Car => P.Target.GetComponent<CarPhysics>();
    static GameManager Manager => Find<GameManager>("GameManager");
    static CarSpawner Spawner => Find<CarSpawner>("CarSpawner");

    /// <summary>
    /// Clicks the mode screen, then the way (OneWay or TwoWay), then the map. Without traffic, the
    /// spawner's maxVeh is set to 0, so the road carries only what a test spawns itself.
    /// </summary>
    static void Drive(string way = "OneWay", string map = "OpenCity", bool traffic = false)
    {
        Do("click OpenSGameMode", "click " + way, "click " + map);
        if (!traffic) Spawner.maxVeh = 0;
    }

    /// <summary>
    /// Places the prefab at lateral x and `ahead` units past the player car's z, with y 0 and no
    /// rotation; Spawn(Vehicles[0], 1.5f, 30f) puts a car 30 units ahead at x = 1.5. Only objects
    /// with a CarAi get ImMobile; pedestrians are left as they are.
    /// </summary>
    static GameObject Spawn(GameObject prefab, float x, float ahead, bool parked = true)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0f, P.Target.position.z + ahead), Quaternion.identity);
        if (go.GetComponent<CarAi>()) go.GetComponent<CarAi>().ImMobile = parked;
        return go;
    }

    /// <summary>
    /// Index 4 of the spawner's vehicles is the zebra crossing, as the crossing test below shows;
    /// its first pedestrian serves as a spawnable prefab.
    /// </summary>
    static GameObject Pedestrian => Spawner.Vehicles[4].GetComponent<ZebraCrossing>().Peds[0];

    static void RunUntil(Func<bool> done)
    {
        // Steps 0.02 s at most 600 times (12 simulated seconds). It returns without error when the
        // limit runs out, so the caller's asserts report the failure.
        for (int i = 0; i < 600 && !done(); i++) Do("run 0.02");
    }

    /// <summary>
    /// Parks a car 30 ahead in the player's lane at x = 1.5 and holds full throttle until the
    /// player dies. The extra 0.5 s lets game-over handling run before callers assert.
    /// </summary>
    static void Crash()
    {
        Drive();
        Spawn(Spawner.Vehicles[0], 1.5f, 30f);
        Do("axis Vertical 1");
        RunUntil(() => P.IsDead);
        Do("run 0.5");
    }

    /// <summary>Crashes and returns what the game printed meanwhile.</summary>
    static string CrashPrinting()
    {
        // Captures Console output. The finally block restores a fresh auto-flushing stdout even if
        // Crash throws, so later tests don't write into this discarded buffer.
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try { Crash(); }
        finally { Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true }); }
        return printed.ToString();
    }

    [Fact]
    public void ChosenFloorLaysTilesAheadAndDropsTheOldest()
    {
        Drive(map: "OpenOasis");
        Transform oasis = GameObject.Find("Oasis").transform;
        Assert.True(Shown("Oasis") && !Shown("City"));
        Assert.Equal(4, oasis.childCount);
        Assert.NotEqual(oasis.GetChild(0).name, oasis.GetChild(1).name);
        Transform first = oasis.GetChild(0);
        // After 40 s at full throttle the first tile has been passed and destroyed. A destroyed
        // Unity object converts to false, which is what Assert.False(first) checks.
        Do("axis Vertical 1", "run 40");
        Assert.False(first);
        Assert.Equal(4, oasis.childCount);
        // The count stays at 4, and the newest tile sits exactly one tilelenght beyond the one
        // before it.
        Assert.Equal(oasis.GetChild(2).position.z + oasis.GetComponent<floorspawner>().tilelenght, oasis.GetChild(3).position.z);
    }

    [Fact]
    public void KeyboardDrivesTheSelectedCar()
    {
        // Marks Car1 as bought; clicking Next in the shop selects it, so Car1 is the car that gets
        // driven.
        PlayerPrefs.SetInt("CarBought1", 1);
        Do("click OpenShop", "click Next");
        Drive();
        Assert.Equal("Car1", P.Target.name);
        Do("run 1");
        // With no throttle the car settles at 400 after one second. Full throttle brings it to
        // about 1600 after 3 s and to the 3000 cap after 6 more.
        Assert.Equal(400f, Car.Speed);
        Do("axis Vertical 1", "run 3");
        Assert.InRange(Car.Speed, 1550f, 1650f);
        Do("run 6");
        Assert.InRange(Car.Speed, 3000f, 3008f);
        // The top speed of 3000 reads as 120 KMH, and engine pitch is Speed / 3000 * 2, so the
        // pitch is 2 at the cap.
        Assert.Equal("120 KMH", Find<Text>("SpeedText").text);
        Assert.Equal(Car.Speed / 3000f * 2f, Car.EngineSound.pitch, 3);
        // One second of braking drops the speed to 1450–1600 and turns on the skid trail.
        Do("axis Vertical -1", "run 1");
        Assert.InRange(Car.Speed, 1450f, 1600f);
        Assert.True(Car.LeftTrail.GetComponent<TrailRenderer>().emitting);
        // Two seconds of full right steer move the car to x ≈ 4 and tilt the holder 30°. Distance
        // tracks the player's z, shows in km to two decimals, and the camera trails 5 units
        // behind.
        Do("axis Vertical 0", "axis Horizontal 1", "run 2");
        Assert.InRange(P.Target.position.x, 3.8f, 4.1f);
        Assert.Equal(30f, Car.Holder.eulerAngles.z, 3);
        Assert.Equal(P.Distance, P.transform.position.z, 3);
        Assert.Equal(Math.Round(P.Distance / 1000, 2) + " KM", Find<Text>("DistanceText").text);
        Assert.Equal(P.transform.position.z - 5f, GameObject.Find("TheCam").transform.position.z, 3);
        Assert.NotEqual(0f, P.Target.Find("Wheel0").eulerAngles.x);
    }

    [Fact]
    public void PhoneControlsFollowTheControlSetting()
    {
        // Restarts the host in phone mode, where tilt controls show by default.
        Host.Start(true);
        Drive();
        Assert.True(Shown("TiltControls") && !Shown("TouchControls"));
        Do("tilt -0.5", "run 0.5");
        Assert.Equal(-0.5f, P.H);
        Do("click GAsDown", "run 0.5");
        Assert.Equal(1f, P.V);
        // While the brake button is held, the car's Indicator lights are on; releasing it turns
        // them off within 0.1 s.
        Do("click GAsUp", "click BrakesDown", "run 0.5");
        Assert.Equal(-1f, P.V);
        Assert.True(Car.GetComponentInChildren<Indicator>().IndicatorLights.activeSelf);
        Do("click BrakesUp", "run 0.1");
        Assert.False(Car.GetComponentInChildren<Indicator>().IndicatorLights.activeSelf);
        // Changing the Control and GasAuto prefs mid-run takes effect within 0.1 s. The touch
        // controls replace tilt, the gas button hides, and V stays at 1 without being pressed.
        PlayerPrefs.SetInt("Control", 1);
        PlayerPrefs.SetInt("GasAuto", 1);
        Do("run 0.1");
        Assert.True(Shown("TouchControls") && !Shown("TiltControls") && !Shown("GAsDown"));
        Do("click RightDown", "run 0.5");
        Assert.Equal(1f, P.H);
        Assert.Equal(1f, P.V);
        Do("click RightUp", "click LeftDown", "run 0.5");
        Assert.Equal(-1f, P.H);
    }

    [Fact]
    public void ScoreGrowsBySpeedBandAndTimersShow()
    {
        Drive("TwoWay");
        // The score is still 0 after one second of throttle and grows from the second-to-third
        // second on. The high-speed display shows only after about 6 s, with roughly 2 s of
        // over-speed time counted.
        Do("axis Vertical 1", "run 1");
        Assert.Equal("0", Find<Text>("ScoreText").text);
        Do("run 2");
        Assert.True(Manager.Score > 0f && !Shown("HighspeedPart"));
        Do("run 3");
        Assert.True(Shown("HighspeedPart"));
        Assert.InRange(Manager.OverSpeedTime, 1.5f, 2.5f);
        Assert.Equal(Mathf.RoundToInt(Manager.Highspeed).ToString(), Find<Text>("HighspeedTime").text);
        // In TwoWay mode, steering left puts the car into the oncoming lanes, which shows the
        // OppositeLane display and counts time.
        Do("axis Horizontal -1", "run 1");
        Assert.True(Shown("OppositeLane") && P.OppositeLaneTime > 0f);
    }

    [Fact]
    public void OppositeLaneCountsOnlyInTwoWayMode()
    {
        Drive("OneWay");
        // The same left steer crosses x < 0, but in OneWay mode nothing is shown or counted.
        Do("axis Horizontal -1", "run 1");
        Assert.True(P.Target.position.x < 0f);
        Assert.False(Shown("OppositeLane"));
        Assert.Equal(0f, P.OppositeLaneTime);
    }

    [Fact]
    public void TrafficSpawnsAheadInFourLanesUpToMaxVeh()
    {
        Drive("TwoWay", traffic: true);
        // While the car stands still, no traffic spawns; spawning starts once it moves.
        Do("run 2");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Car"));
        Do("axis Vertical 1", "run 6");
        RunUntil(() => GameObject.FindGameObjectsWithTag("Car").Any(c => c.GetComponent<CarAi>().LeftLane));
        Do("run 0.1");
        CarAi[] cars = GameObject.FindGameObjectsWithTag("Car").Select(c => c.GetComponent<CarAi>()).ToArray();
        Assert.InRange(cars.Length, 1, 5);
        // Oncoming cars (LeftLane) use lanes -1.5 or -4.5 and face -z. Same-direction cars use 1.5
        // or 4.5 and face +z. No car sits more than 10 units behind the player.
        Assert.All(cars, c => Assert.Contains(c.GuidePosX, c.LeftLane ? new[] { -1.5f, -4.5f } : new[] { 1.5f, 4.5f }));
        Assert.All(cars, c => Assert.Equal(c.LeftLane, c.transform.forward.z < 0f));
        Assert.All(cars, c => Assert.True(c.transform.position.z > P.transform.position.z - 10f));
    }

    [Fact]
    public void NoSpawnWhileSomethingSitsInTheSpawnBox()
    {
        Drive(traffic: true);
        GameObject blocker = new GameObject("Blocker");
        // A kinematic body with a box collider sits in the spawn box. It is parented to the
        // spawner so it moves along with it and keeps the box occupied.
        blocker.AddComponent<Rigidbody>().isKinematic = true;
        blocker.AddComponent<BoxCollider>();
        blocker.transform.position = Spawner.SpawnPos1.position;
        blocker.transform.parent = Spawner.transform;
        Do("axis Vertical 1", "run 6");
        // Cars named ParkedCar are excluded; no other car may appear while the box is blocked.
        // Within 3 s of removing the blocker, spawning resumes.
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Car"), c => c.name != "ParkedCar");
        UnityEngine.Object.Destroy(blocker);
        Do("run 3");
        Assert.Contains(GameObject.FindGameObjectsWithTag("Car"), c => c.name != "ParkedCar");
    }

    [Fact]
    public void BlockedCarChangesLaneSignallingElseBrakesAndLeavesOutOfRange()
    {
        Drive();
        // A moving car 60 ahead meets a parked car 12 units further on in the same lane.
        GameObject car = Spawn(Spawner.Vehicles[0], 1.5f, 60f, false);
        Spawn(Spawner.Vehicles[0], 1.5f, 72f);
        GameObject light = car.transform.Find("RightIndicator").GetComponent<Indicator>().IndicatorLights;
        bool lit = false, dark = false;
        // The loop samples the indicator before each 0.02 s step. Over 0.4 s it has to see the
        // light both on and off, which proves it blinks.
        for (int i = 0; i < 20; i++, Do("run 0.02"))
        {
            lit |= light.activeSelf;
            dark |= !light.activeSelf;
        }
        CarAi ai = car.GetComponent<CarAi>();
        // The car moves to the free right lane at 4.5, signalling right.
        Assert.Equal(4.5f, ai.GuidePosX);
        Assert.True(ai.RightIndicator && ai.ChangingLane && lit && dark);
        // With both right-hand lanes blocked 12 ahead, the car can't change lane; within 0.1 s it
        // brakes and its V goes negative.
        GameObject boxedIn = Spawn(Spawner.Vehicles[0], 1.5f, 100f, false);
        Spawn(Spawner.Vehicles[0], 1.5f, 112f);
        Spawn(Spawner.Vehicles[0], 4.5f, 112f);
        Do("run 0.1");
        Assert.True(boxedIn.GetComponent<CarAi>().IsBrakes && boxedIn.GetComponent<CarAi>().V < 0f);
        // A car 15 units behind the player is removed within 0.1 s.
        GameObject behind = Spawn(Spawner.Vehicles[0], -1.5f, -15f);
        Do("run 0.1");
        Assert.False(behind);
    }

    [Fact]
    public void SirensFlashAndBikesCarryOneRider()
    {
        Drive();
        GameObject police = Spawn(Spawner.Vehicles[2], -4.5f, 50f), bike = Spawn(Spawner.Vehicles[1], 4.5f, 50f);
        GameObject lights = police.GetComponent<SirenLights>().TheLights;
        int flips = 0;
        // Counts three on/off changes of the siren lights. The Time.time bound ends the loop if
        // the lights never change.
        for (bool was = lights.activeSelf; flips < 3 && Time.time < 1000f; Do("run 0.02"))
            if (lights.activeSelf != was) { flips++; was = lights.activeSelf; }
        Assert.Equal(3, flips);
        // Exactly one of the bike's Bikers objects is active.
        Assert.Equal(1, bike.GetComponent<Character>().Bikers.Count(b => b.activeSelf));
    }

    [Fact]
    public void RunningIntoTheBackOfACarEndsTheRun()
    {
        Crash();
        Assert.True(Shown("GameoverHud") && !Shown("IngameHud"));
        Assert.True(Car.Crash.isPlaying);
        // A rear-end crash shows the game-over HUD, plays the crash sound and leaves the car's
        // rigidbody stopped.
        Assert.Equal(0f, Car.GetComponent<Rigidbody>().velocity.magnitude);
    }

    [Fact]
    public void BikesTumblePedestriansFallAndPropsBreakFree()
    {
        Drive();
        // When the player hits the parked Vehicles[3] prefab, its RigidObjs child comes loose from
        // the car.
        GameObject parked = Spawn(Spawner.Vehicles[3], 4.5f, 30f);
        Transform prop = parked.transform.Find("RigidObjs");
        Do("axis Vertical 1");
        RunUntil(() => parked.GetComponent<CarAi>().Crashed);
        Do("run 0.1");
        Assert.Null(prop.parent);
        // A Driver object with an Animator and a disabled Suicide is put under the player's car.
        // Hitting a bike, which makes the bike's rotation free to tumble, doesn't kill the player.
        // It detaches this driver, stops its Animator and enables its Suicide.
        GameObject driver = new GameObject("Driver");
        driver.AddComponent<Animator>();
        driver.AddComponent<Suicide>().enabled = false;
        driver.transform.parent = P.Target;
        GameObject bike = Spawn(Spawner.Vehicles[1], P.Target.position.x, 20f);
        RunUntil(() => !bike.GetComponent<Rigidbody>().freezeRotation);
        Assert.False(P.IsDead);
        Assert.True(driver.transform.parent == null && !driver.GetComponent<Animator>().enabled && driver.GetComponent<Suicide>().enabled);
        // A struck pedestrian loses its animation and collider, enables Suicide, and is gone 2.1 s
        // later.
        GameObject ped = Spawn(Pedestrian, P.Target.position.x, 30f);
        RunUntil(() => !ped.GetComponent<Animator>().enabled);
        Assert.True(ped.GetComponent<Suicide>().enabled && !ped.GetComponent<CapsuleCollider>().enabled);
        Do("run 2.1");
        Assert.False(ped);
        // RigidObjs also comes loose when it is moved directly into the player's car.
        GameObject car = Spawn(Spawner.Vehicles[0], 4.5f, 3f);
        Transform hit = car.transform.Find("RigidObjs");
        hit.position = P.Target.position;
        Do("run 0.1");
        Assert.Null(hit.parent);
    }

    [Fact]
    public void PassingASlowCarCountsAnOvertakeAndShowsThePopup()
    {
        Drive();
        // Five seconds of throttle bring the car up to speed before it passes a parked car 20
        // ahead at x = 4.5.
        Do("axis Vertical 1", "run 5");
        GameObject slow = Spawn(Spawner.Vehicles[0], 4.5f, 20f);
        RunUntil(() => P.CloseOvertakes > 0);
        Do("run 0.1");
        Assert.Equal(1, P.CloseOvertakes);
        // The pass counts one close overtake and shows the popup at the passed car's x with
        // IsRight set; the popup is gone a second later.
        Assert.True(Shown("OvertakeCanvas") && Manager.IsRight);
        Assert.Equal(slow.transform.position.x, GameObject.Find("OvertakeCanvas").transform.position.x);
        Do("run 1");
        Assert.False(Shown("OvertakeCanvas"));
    }

    [Fact]
    public void PedestriansCrossFromAlternatingSidesAndLeaveTheRoad()
    {
        Drive();
        // A zebra crossing is placed at x = 0, 100 ahead.
        Transform zebra = Spawn(Spawner.Vehicles[4], 0f, 100f).transform;
        Do("run 3.5");
        var peds = Enumerable.Range(0, zebra.childCount).Select(zebra.GetChild).Where(t => t.GetComponent<NPC>()).ToList();
        Assert.True(peds.Count >= 3);
        // Each pedestrian walks in the opposite x direction to the one before it.
        for (int i = 1; i < peds.Count; i++)
            Assert.Equal(-Math.Sign(peds[i - 1].GetComponent<Rigidbody>().velocity.x), Math.Sign(peds[i].GetComponent<Rigidbody>().velocity.x));
        Do("run 4");
        // Four seconds later the first pedestrian has left and been destroyed, while the last is
        // still there.
        Assert.False(peds[0]);
        Assert.True(peds[peds.Count - 1]);
    }

    [Fact]
    public void GameOverShowsTheFiguresAndBanksTheMoneyOnce()
    {
        string printed = CrashPrinting();
        // Money is round(Distance / 10) + 100 per close overtake + round(OverSpeedTime). With
        // distance 250, no overtakes and 0 s over speed, that is 25. Since prefs start empty,
        // TotalMoney must equal that amount, so it was banked once.
        int earned = Mathf.RoundToInt(P.Distance / 10) + P.CloseOvertakes * 100 + Mathf.RoundToInt(Manager.OverSpeedTime);
        Assert.Equal(earned, Manager.MoneyEarned);
        Assert.Equal(earned, PlayerPrefs.GetInt("TotalMoney"));
        Assert.Equal(earned.ToString("n0"), Find<Text>("MoneyEarnedText").text);
        Assert.Equal(Math.Round(P.Distance / 1000, 2) + " KM", Find<Text>("DistTravelled").text);
        // In OneWay mode the opposite-lane figure shows "_". The rounded score is saved as the
        // OneWay high score, which the main menu then displays.
        Assert.Equal("_", Find<Text>("OppositeLaneText").text);
        Assert.Equal(Mathf.RoundToInt(Manager.Score), PlayerPrefs.GetInt("OneWayHighScore"));
        Assert.Contains("Interstitial ad plays", printed);
        Do("click MainMenu", "run 0.1");
        Assert.Equal(PlayerPrefs.GetInt("OneWayHighScore").ToString(), Find<Text>("OneWayHighScoreTExt").text);
    }

    [Fact]
    public void NoInterstitialOnceAdsAreBoughtOff()
    {
        // The Ads pref set to 1 suppresses the interstitial after a crash.
        PlayerPrefs.SetInt("Ads", 1);
        string printed = CrashPrinting();
        Assert.DoesNotContain("Interstitial", printed);
    }

    [Fact]
    public void RewardAdPaysTheRunAgainOnce()
    {
        Crash();
        int earned = Manager.MoneyEarned;
        Do("click ShowAd");
        // Watching the reward ad adds the run's money a second time. The button then turns off, so
        // the host refuses a second click.
        Assert.Equal(2 * earned, PlayerPrefs.GetInt("TotalMoney"));
        Assert.Contains("ShowAd (off)", Do("show"));
        Assert.Equal("No active button ShowAd\n", Do("click ShowAd"));
    }

    [Fact]
    public void PauseFreezesAndTheButtonsLeaveTheRoad()
    {
        Drive(traffic: true);
        GameObject car = Spawn(Spawner.Vehicles[0], -4.5f, 50f, false);
        // The car spawns 50 ahead, moving in the far left lane; pausing freezes it in place.
        Do("run 1", "click PauseGame");
        float z = car.transform.position.z;
        Do("run 1");
        // Pause sets timeScale to 0, swaps the UI and makes rigidbodies kinematic. Resume restores
        // timeScale to 1 and the car moves on.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PausedUI") && !Shown("InGameUI") && car.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(z, car.transform.position.z);
        Do("click ResumeGame", "run 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(car.transform.position.z > z && Shown("InGameUI"));
        GameObject player = P.gameObject;
        // Restart destroys the old player and reloads scene index 1.
        Do("click PauseGame", "click RestartGame");
        Assert.False(player);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // From pause, the garage button opens the shop; the main menu button returns to the main
        // part.
        Do("click PauseGame", "click OpenGarage");
        Assert.True(Shown("ShopPart") && !Shown("MainPArt"));
        Do("click OpenMain", "click OpenSGameMode", "click OneWay", "click OpenCity", "click PauseGame", "click MainMenu");
        Assert.True(Shown("MainPArt") && !Shown("ShopPart"));
    }

    [Fact]
    public void HittingAPedestrianSlowsTimeWhenSlowMotionIsOn()
    {
        // With SlowMo set to 0, slow motion is on; the next test, with the key left unset, gets
        // none.
        PlayerPrefs.SetInt("SlowMo", 0);
        Drive();
        // An idling car reaches a pedestrian 6 ahead in its lane.
        GameObject ped = Spawn(Pedestrian, 1.5f, 6f);
        RunUntil(() => !ped.GetComponent<Animator>().enabled);
        Do("run 0.02");
        // Time runs at 0.3 right after the hit and is still at 0.3 after run 6. One more second of
        // run restores it to 1.
        Assert.Equal(0.3f, Time.timeScale);
        Do("run 6");
        Assert.Equal(0.3f, Time.timeScale);
        Do("run 1");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void NoSlowMotionWhenItIsOff()
    {
        Drive();
        GameObject ped = Spawn(Pedestrian, 1.5f, 6f);
        RunUntil(() => !ped.GetComponent<Animator>().enabled);
        Do("run 0.02");
        Assert.Equal(1f, Time.timeScale);
    }
}
