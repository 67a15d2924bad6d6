/*
 * Checks the shop on the map, the boosters, paid packs, the daily bonus and the ads. Gold and
 * bought items live in PlayerPrefs keys, which each test sets before loading a scene and reads
 * afterwards. The store and ad callbacks are called directly by the tests, so each step of a
 * purchase or a video happens only when the test says so.
 */
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void BoostersAreBoughtAndRefundedWithGoldOrOpenTheStore()
    {
        PlayerPrefs.SetInt("Gold", 2);
        Load("Map");
        Map_Manager map = Engine.Find<Map_Manager>();
        IAPManager shop = Engine.Find<IAPManager>();
        GameObject store = Scenes.Get<GameObject>(shop, "_IapStore");
        // Opening the first level's button fills the play panel, where the booster buttons are
        // children, each with a first child that marks it as bought.
        map.OnClickLevels(map.LevelsButtons[0].gameObject);
        GameObject fireball = Child(map.playPanel, "BoosterFireball"), paddle = Child(map.playPanel, "BoosterPaddle"), limits = Child(map.playPanel, "BoosterLimits");

        // 2 gold is too little for a fireball, so BuyFireball opens the store instead and changes
        // no key; OpenCloseIAP shuts it again.
        shop.BuyFireball(fireball);
        Assert.True(store.active);
        Assert.Equal((2, 0), (PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("Fireball")));
        shop.OpenCloseIAP();
        Assert.False(store.active);

        // 15 gold buys one of each booster and leaves 0.
        PlayerPrefs.SetInt("Gold", 15);
        shop.BuyFireball(fireball);
        shop.BuyPaddle(paddle);
        shop.BuyLimits(limits);
        Assert.Equal((0, 1, 1, 1), (PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("Fireball"), PlayerPrefs.GetInt("Paddle"), PlayerPrefs.GetInt("Limit")));
        Assert.All(new[] { fireball, paddle, limits }, b => Assert.True(b.transform.GetChild(0).gameObject.active));
        // Buying an owned paddle again refunds it: 3 gold back, Paddle at 0 and its mark hidden,
        // with the map's gold label catching up on the next step.
        shop.BuyPaddle(paddle);
        Engine.Step();
        Assert.Equal((3, 0, "3"), (PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("Paddle"), map.Gold.text));
        Assert.False(paddle.transform.GetChild(0).gameObject.active);
    }

    [Fact]
    public void BoughtBoostersTakeEffectWhenTheNextLevelStarts()
    {
        // Boosters are spent when the level starts: the fireball object is on, level 1's white
        // bricks are triggers, the paddle is at 1.4, the limit is 35 (30 plus 5), and all three
        // keys are back at 0.
        PlayerPrefs.SetInt("Fireball", 1);
        PlayerPrefs.SetInt("Paddle", 1);
        PlayerPrefs.SetInt("Limit", 1);
        Play(1);
        Assert.True(Scenes.Get<GameObject>(Game.ball.GetComponent<BallScript>(), "fireBall").active);
        Assert.All(Bricks(Block_Script.TypeBrick.white), b => Assert.True(b.GetComponent<BoxCollider2D>().isTrigger));
        Assert.Equal((1.4f, 35), (Game.paddle.transform.localScale.x, Levels.LimitLevel));
        Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("Fireball"), PlayerPrefs.GetInt("Paddle"), PlayerPrefs.GetInt("Limit")));
    }

    [Fact]
    public void UnpaidStoreAddsNothing()
    {
        PlayerPrefs.SetInt("Gold", 12);
        Load("Map");
        // Buy and BuyStarterPack only start a purchase; with no ProcessPurchase call the gold
        // stays 12 and no other key is set.
        Engine.Find<IAPManager>().Buy("125");
        Engine.Find<StarterPackIAP>().BuyStarterPack();
        Assert.Equal((12, 0, 0), (PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("NoAds"), PlayerPrefs.GetInt("StarterPack")));
    }

    [Theory]
    [InlineData("12_gold", 12, 0)]
    [InlineData("39_gold", 39, 1)]
    [InlineData("125_gold", 125, 1)]
    [InlineData("250_gold", 250, 1)]
    [InlineData("720_gold", 720, 1)]
    [InlineData("starter", 50, 1)]
    public void PaidPurchaseAddsThePacksGold(string product, int gold, int noAds)
    {
        Load("Map");
        // ProcessPurchase is called as the store would after payment: each pack adds its gold,
        // every pack but the 12 gold one also sets NoAds, and the starter pack gives 50 gold and
        // is hidden once the map reloads.
        Engine.Find<UnityIAP>().ProcessPurchase(new PurchaseEventArgs(new Product(product)));
        Assert.Equal((gold, noAds), (PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("NoAds")));
        Load("Map");
        Assert.Equal(product != "starter", Scenes.Get<GameObject>(Engine.Find<StarterPackIAP>(), "_starterPackButton").active);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, "0$")]
    [InlineData(RuntimePlatform.OSXPlayer, "0.99$")]
    public void PriceLabelReadsTheStoresPriceOnAndroid(RuntimePlatform platform, string price)
    {
        // On Android the label is expected to show the store's price with a dollar sign, here 0$;
        // other platforms show a fixed 0.99$.
        Application.platform = platform;
        Load("Map");
        IAPManager shop = Engine.Find<IAPManager>();
        shop.OpenCloseIAP();
        Engine.Step();
        Assert.Equal(price, Child(Scenes.Get<GameObject>(shop, "_IapStore"), "Price 250_gold").GetComponent<Text>().text);
    }

    static DailyBonus OpenMapFromStart()
    {
        Load("Start");
        Engine.Find<StartMenu>().GoMap();
        Engine.Step(3);
        return Engine.Find<DailyBonus>();
    }

    [Fact]
    public void DailyBonusOpensByItselfAndAVideoPaysTheDay()
    {
        DailyBonus daily = OpenMapFromStart();
        Assert.True(Scenes.Get<GameObject>(daily, "_dailyBonus").active);
        Text time = Scenes.Get<Text>(daily, "_timeText");
        Assert.Equal("Get Bonus Now!", time.text);

        // On a first visit with no day claimed, the video pays day 1's 14 gold, sets day1 and its
        // used marker, starts a countdown just under 24 hours and schedules one notification 24
        // hours ahead.
        daily.WatchVideo();
        Engine.Step();
        Assert.Equal((14, 1), (PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("day1")));
        DailyModel day1 = Scenes.Get<List<DailyModel>>(daily, "_days")[0];
        Assert.True(Scenes.Get<GameObject>(day1, "_usedBonus").active);
        Assert.StartsWith("23:59:", time.text);
        Assert.Equal(System.TimeSpan.FromHours(24), Assert.Single(NotificationManager.Pending).Delay);
    }

    [Fact]
    public void AfterTheNinthDayTheBonusButtonHides()
    {
        // With days 1 to 8 claimed, the ninth video pays 22 gold and sets day9; with no day left
        // the button and timer are hidden and no notification is scheduled.
        for (int day = 1; day <= 8; day++)
            PlayerPrefs.SetInt("day" + day, 1);
        DailyBonus daily = OpenMapFromStart();
        Assert.True(Scenes.Get<GameObject>(daily, "_buttonDailyBonus").active);
        daily.WatchVideo();
        Assert.Equal((22, 1), (PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("day9")));
        Assert.False(Scenes.Get<GameObject>(daily, "_buttonDailyBonus").active);
        Assert.False(Scenes.Get<Text>(daily, "_timeText").gameObject.active);
        Assert.Empty(NotificationManager.Pending);
    }

    [Fact]
    public void RewardedVideoAnswersEachShowOnceTrueOnlyWhenRewarded()
    {
        Load("Start");
        var answers = new List<string>();
        void Show(string show) => AdManager.Instance.ShowReward(result => answers.Add(show + " " + result));
        // Each ShowReward is answered exactly once. The first plays through and answers True; the
        // second, made right after, answers False with no video events. With PlaysThrough off,
        // Closed gives False; LeftApplication then Closed gives a single False; Rewarded,
        // LeftApplication and Closed give one True, and the late FailedToLoad adds nothing.
        RewardBasedVideoAd video = RewardBasedVideoAd.Instance;
        Show("watched");
        Show("not loaded");
        video.PlaysThrough = false;
        Show("closed early");
        video.Closed();
        Show("left");
        video.LeftApplication();
        video.Closed();
        Show("rewarded then left");
        video.Rewarded();
        video.LeftApplication();
        video.Closed();
        video.FailedToLoad();
        Assert.Equal(new[] { "watched True", "not loaded False", "closed early False", "left False", "rewarded then left True" }, answers);
    }

    [Fact]
    public void BannerShowsInALevelHidesOnTheMapAndStaysOffWithNoAds()
    {
        Load("Start");
        PlayerPrefs.SetInt("CurrentLevel", 1);
        Load("Game");
        // The banner is read once and checked again after two more scene loads, so the same
        // AdManager and banner are expected to last across loads: shown in Game, hidden on Map,
        // and still hidden in Game once NoAds is set.
        BannerView banner = Scenes.Get<BannerView>(AdManager.Instance, "banner");
        Assert.Equal("banner-id", Scenes.Get<string>(banner, "adUnitId"));
        Assert.True(banner.IsOnScreen);
        Load("Map");
        Assert.False(banner.IsOnScreen);
        PlayerPrefs.SetInt("NoAds", 1);
        Load("Game");
        Assert.False(banner.IsOnScreen);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, true)]
    [InlineData(RuntimePlatform.WindowsEditor, true)]
    [InlineData(RuntimePlatform.OSXPlayer, false)]
    public void UnityAdsRewardsOnAndroidAndInTheEditorOnly(RuntimePlatform platform, bool rewarded)
    {
        Load("Start");
        Application.platform = platform;
        var answers = new List<bool>();
        // The platform is set after Start loads, so it is checked when ShowVideo runs. Only the
        // first call has a callback, so answers holds one entry: True on Android and in the
        // editor, False elsewhere.
        UnityAds.Instance.ShowVideo(answers.Add);
        UnityAds.Instance.ShowVideo();
        Assert.Equal(new[] { rewarded }, answers);
    }
}
