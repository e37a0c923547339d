/*
 * Drives the menu through the base class's text commands (a click by object name, a run of play
 * time, a slider move, and a show that lists what is on screen) and checks the panels, cameras,
 * texts and saved prefs that result. Several tests restart the menu with Host.Start to check what
 * lasts from one start to the next. Store results are forced through the static IAPButton.paid
 * flag, which is set back in a finally block so that later tests still see unpaid purchases.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void PanelsAndCamerasSwitch()
    {
        Do("click OpenShop");
        Assert.True(Shown("ShopPart") && Shown("ShowRoomCAm"));
        Assert.False(Shown("MainPArt") || Shown("MainCAm"));
        // Going back to main and then into game modes switches to the sceneCam camera, and picking
        // OneWay moves on to the map panel.
        Do("click OpenMain", "click OpenSGameMode");
        Assert.True(Shown("GameModePart") && Shown("sceneCam"));
        Do("click OneWay");
        Assert.True(Shown("ScenePart") && !Shown("GameModePart"));
        Do("click OpenMain");
        // The show listing must name OpenSettings, a button on the main panel, once the main panel
        // is back.
        Assert.Contains("OpenSettings", Do("show"));
    }

    [Fact]
    public void RaterShowsEverySixthStartUntilRated()
    {
        // The setup's own start counts as the first, so these four make five and the rater stays
        // hidden; the next start, the sixth, brings it up.
        for (int start = 2; start <= 5; start++) Host.Start(false);
        Assert.False(Shown("Rater"));
        Host.Start(false);
        Assert.True(Shown("Rater"));
        Do("click CloseRater");
        Assert.False(Shown("Rater"));
        // Six more starts reach the twelfth, a multiple of six, which shows the rater again so
        // that RateGame can be clicked.
        for (int start = 7; start <= 12; start++) Host.Start(false);
        Do("click RateGame");
        Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
        // With Rate at 1, the eighteenth start shows nothing, even though 18 is a multiple of six.
        for (int start = 13; start <= 18; start++) Host.Start(false);
        Assert.False(Shown("Rater"));
    }

    [Fact]
    public void HighScoresShowUnderscoreUntilSet()
    {
        // No score is stored for either mode, so both show an underscore; a stored TwoWay score
        // appears after a tenth of a second of play, while OneWay keeps the underscore.
        Assert.Equal("_", Find<Text>("OneWayHighScoreTExt").text);
        PlayerPrefs.SetInt("TwoWayHighScore", 321);
        Do("run 0.1");
        Assert.Equal("321", Find<Text>("TwoWayHighScoreTExt").text);
        Assert.Equal("_", Find<Text>("OneWayHighScoreTExt").text);
    }

    [Fact]
    public void ModeAndMapLoadTheRoad()
    {
        // TwoWay stores Way 2 and opens the map panel; Desert then stores Floor 1 and loads build
        // index 1.
        Do("click OpenSGameMode", "click TwoWay");
        Assert.Equal(2, PlayerPrefs.GetInt("Way"));
        Assert.True(Shown("ScenePart"));
        Do("click OpenDesert");
        Assert.Equal(1, PlayerPrefs.GetInt("Floor"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SeaDocksIsBoughtOnceAffordableElseOpensTheCoinShop()
    {
        // With no money, SeaDocks opens the coin shop and its SeadockBuy offer instead of loading
        // a scene.
        Do("click OpenSGameMode", "click OneWay", "click OpenSeaDocks");
        Assert.True(Shown("IAP") && Shown("SeadockBuy"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // 50001 falls to 1, so the map costs 50000; buying closes the offer without loading, and
        // the next click on the now-owned map sets Floor 3.
        PlayerPrefs.SetInt("TotalMoney", 50001);
        Do("click OpenSeaDocks");
        Assert.Equal(1, PlayerPrefs.GetInt("TotalMoney"));
        Assert.False(Shown("SeadockBuy"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Do("click OpenSeaDocks");
        Assert.Equal(3, PlayerPrefs.GetInt("Floor"));
        Assert.True(Shown("SeaDocks"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Do("click Quitgame");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SettingsSeedCycleAndLast()
    {
        Do("click OpenSettings");
        Assert.Contains("QualityText: VERY LOW\n  ChangeQuality\n  AccelerateText: MANUAL\n  AccelerateChange\n  ControlText: TILT\n"
            + "  ControlChange\n  SlowMo: NO\n  SlowMoChange\n  MusicSlider: 1\n  EffectsSlider: 1", Do("show"));
        // Quality steps up one level per click from VERY LOW at 0, so five clicks reach ULTRA at
        // 5.
        for (int i = 0; i < 5; i++) Do("click ChangeQuality");
        Assert.Equal("ULTRA", Find<Text>("QualityText").text);
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        // Two more clicks wrap past ULTRA to VERY LOW and on to LOW; that level, the three toggles
        // and both slider values must survive the restart below.
        Do("click ChangeQuality", "click ChangeQuality", "click AccelerateChange", "click ControlChange", "click SlowMoChange",
            "slide MusicSlider 0.25", "slide EffectsSlider 0.5", "click CloseSettings");
        Assert.False(Shown("SettingsPart"));
        Host.Start(false);
        Do("click OpenSettings");
        Assert.Contains("QualityText: LOW\n  ChangeQuality\n  AccelerateText: AUTOMATIC\n  AccelerateChange\n  ControlText: TOUCH\n"
            + "  ControlChange\n  SlowMo: YES\n  SlowMoChange\n  MusicSlider: 0.25\n  EffectsSlider: 0.5", Do("show"));
    }

    [Fact]
    public void GarageBrowsingWrapsAndSelectsOwnedCars()
    {
        // Prev from the first car wraps to the last one, GarageCar3, which is not owned, so play
        // is off and its price shows.
        Do("click OpenShop", "click Prev");
        Assert.True(Shown("GarageCar3") && !Shown("GarageCar0"));
        Assert.Equal("160", Find<Text>("SpeedText").text);
        Assert.Equal("60,000", Find<Text>("PriceText").text);
        Button play = Find<Shop>("Menu").PlayCarSceneBtn;
        Assert.False(play.interactable);
        // LockedImg is only checked after a short run of play.
        Do("run 0.1");
        Assert.True(Shown("LockedImg"));
        Do("click Next");
        Assert.True(Shown("GarageCar0"));
        Assert.False(Shown("PriceText"));
        Assert.True(play.interactable);
        // Car 2, marked as bought, becomes the selected car as soon as two Next clicks land on it.
        PlayerPrefs.SetInt("CarBought2", 1);
        Do("click Next", "click Next");
        Assert.Equal(2, PlayerPrefs.GetInt("CarSelected"));
    }

    [Fact]
    public void BuyingTakesTheMoneyOnlyWhenThereIsEnough()
    {
        // With 0 cash the prompt shows 5,000 missing and offers more coins instead of Buy, and
        // calling Buy directly changes nothing.
        Do("click OpenShop", "click Next", "click BuyInitiate", "run 0.1");
        Assert.Equal("5,000CASH", Find<Text>("PricePromt").text);
        Assert.True(Shown("OpenMoreCoins") && !Shown("Buy"));
        Find<Shop>("Menu").Buy();
        Assert.Equal(0, PlayerPrefs.GetInt("CarBought1"));
        // With 3200 in hand the prompt shows 1,800 missing, which puts the car's price at 5000.
        PlayerPrefs.SetInt("TotalMoney", 3200);
        Do("run 0.1");
        Assert.Equal("1,800CASH", Find<Text>("PricePromt").text);
        Do("click OpenMoreCoins");
        Assert.True(Shown("MoreCOins"));
        // The buy ends at 3200, so DebugCoins added 5000: 3200 + 5000 - 5000 = 3200.
        Do("click CloseMoreCoins", "click BuyCancel", "click DebugCoins", "click BuyInitiate", "run 0.1", "click Buy");
        Assert.Equal(3200, PlayerPrefs.GetInt("TotalMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarBought1"));
        Assert.True(Shown("BuySuccessPromt") && !Shown("BuyPromt"));
        Do("click CloseBuySuccess", "click ResetGame");
        Assert.Equal(0, PlayerPrefs.GetInt("TotalMoney"));
    }

    [Fact]
    public void ShowroomFollowsTheSelectionWithinRefreshTime()
    {
        // The showroom starts on car 0 and has switched to the newly selected car 2 within one
        // second of play.
        Assert.True(Shown("MenuCar0"));
        PlayerPrefs.SetInt("CarBought2", 1);
        Do("click OpenShop", "click Next", "click Next", "run 1");
        Assert.True(Shown("MenuCar2") && !Shown("MenuCar0"));
    }

    [Fact]
    public void CoinShopOpensAndClosesFromGarageAndMoreCoins()
    {
        // From the garage, openIAP hides itself while the coin shop is up; from the More Coins
        // prompt, OpenIAP hides the whole shop panel and plays the click sound, and CloseIAP
        // brings the shop back.
        Do("click OpenShop", "click openIAP");
        Assert.True(Shown("IAP") && !Shown("openIAP"));
        Do("click ClodeIAP");
        Assert.True(Shown("openIAP") && !Shown("IAP"));
        Do("click BuyInitiate", "click OpenMoreCoins", "click OpenIAP");
        Assert.True(Shown("IAP") && !Shown("ShopPart") && Find<AudioSource>("CLickSound").isPlaying);
        Do("click CloseIAP");
        Assert.True(Shown("ShopPart") && !Shown("IAP"));
    }

    [Fact]
    public void CoinPacksFailUnpaidAndPayWhenTheStoreSaysPaid()
    {
        // The stub store answers unpaid, so the 300000 pack shows Fail and adds no coins.
        Do("click OpenShop", "click openIAP", "click BuySuccess300000Coins");
        Assert.True(Shown("Fail"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalMoney"));
        Do("click CloseFail");
        Assert.False(Shown("Fail"));
        // paid is static and shared by every test, so it is put back in finally even if the click
        // throws.
        IAPButton.paid = true;
        try { Do("click BuySuccess80000Coins"); }
        finally { IAPButton.paid = false; }
        // A paid pack adds its coins and also sets Ads to 1.
        Assert.Equal(80000, PlayerPrefs.GetInt("TotalMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("Ads"));
        Assert.True(Shown("BuySuccess"));
        Do("click CloseBuySuccess");
        Assert.False(Shown("BuySuccess"));
    }

    [Fact]
    public void RewardedVideoGivesGemsAndGems0ClearsAll()
    {
        // One rewarded video gives 100 gems and plays BuySound; Gems0 then clears the gems and
        // also resets Begin.
        Do("click OpenShop", "click openIAP", "click ShowRewardedVideo");
        Assert.Equal(100, PlayerPrefs.GetInt("TotalGems"));
        Assert.True(Find<AudioSource>("BuySound").isPlaying);
        Do("click Gems0");
        Assert.Equal(0, PlayerPrefs.GetInt("TotalGems"));
        Assert.Equal(0, PlayerPrefs.GetInt("Begin"));
    }

    [Fact]
    public void EffectsSliderSetsVolumesAndTheMixer()
    {
        AudioMixer mixer = Find<MixLevels>("Menu").masterMixer;
        Do("click OpenSettings", "slide EffectsSlider 0.3", "slide MusicSlider 0.6");
        // The effects value lands on each sound's volume and on sfxVol, and the music value lands
        // on musicVol.
        Assert.Equal(0.3f, Find<AudioSource>("BuySound").volume);
        Assert.True(mixer.GetFloat("sfxVol", out float sfx) && sfx == 0.3f);
        Assert.True(mixer.GetFloat("musicVol", out float music) && music == 0.6f);
        AudioSource click = Find<AudioSource>("CLickSound");
        // After CLickSound's object is destroyed, later slides still reach BuySound but leave the
        // dead source at 0.3, so the volume update has to pass over it without failing.
        Object.Destroy(click.gameObject);
        Do("run 0.1", "slide EffectsSlider 0.8");
        Assert.Equal(0.8f, Find<AudioSource>("BuySound").volume);
        Assert.Equal(0.3f, click.volume);
    }

    [Fact]
    public void MenuSceneryMoves()
    {
        Transform driver = GameObject.Find("PlayerMainMenu").transform, turntable = GameObject.Find("Showroom").transform;
        Transform wheel = GameObject.Find("Wheel").transform, cam = GameObject.Find("MainCAm").transform;
        Vector3 camStart = cam.position;
        // Half a second of play moves the menu driver past z 2, turns the turntable and wheel more
        // than 20 degrees about x, and moves the camera along a path where x and y stay equal.
        Do("run 0.5");
        Assert.True(driver.position.z > 2f);
        Assert.True(turntable.eulerAngles.x > 20f && wheel.eulerAngles.x > 20f);
        Assert.True(cam.position.x != camStart.x && cam.position.x == cam.position.y);
    }
}
