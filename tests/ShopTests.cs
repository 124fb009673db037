/*
 * Exercises the shop, videos, subscription and follow links from a garage reached through
 * GarageRun. Each test checks balances in run.Status and lines written to run.Log. Purchases are
 * answered by StoreStandIn.AnswerPaid: unset, the store declines them. A test that sets AnswerPaid
 * resets it to null in finally, so a failing assert does not carry paid answers into later tests.
 * Timers are checked across a save and Start.
 */
using System;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The shop, rewarded videos, subscription, free coins, statistics and achievements, each driven with the host's commands.</summary>
public class ShopTests
{
    /// <summary>A new game flown from London to its garage, past the first-flight tutorial popups.</summary>
    static GameRun GarageRun()
    {
        GameRun run = new GameRun();
        // The first-flight tutorial popups are closed in order before the garage opens; the assert
        // below fails early if this path no longer lands there.
        run.Run("click CareerButton", "wait 1", "click London", "wait 10", "click CloseButton", "wait 1", "click ArrowsButton", "wait 1",
            "click NormalMode", "wait 1", "click CloseButton", "wait 1", "click GarageButton", "wait 5");
        Assert.Contains("interface: GarageInterface", run.Run("screen"));
        return run;
    }

    [Fact]
    public void UnpaidPurchaseGrantsNothingAndEnablesShop()
    {
        using (GameRun run = GarageRun())
        {
            int dollars = run.Status.TotalDollars, coins = run.Status.TotalCoins;
            Assert.Contains("Button_6/value: 10,000", run.Run("click CreditsButton", "wait 1", "screen"));
            // Three packs are clicked with no wait while AnswerPaid is unset, so the store
            // declines them.
            string screen = run.Run("click Button_1", "click Button_6", "click Button_12", "screen");
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.selvonex.flightsim2018.subscription', PurchaseFailureReason: PaymentDeclined", run.Log.ToString());
            // Carriage returns are removed so the match with a trailing newline works with either
            // line ending and pins the whole popup line.
            Assert.Contains("popup: DollarsShopPopup\n", screen.Replace("\r", ""));
            Assert.Equal(dollars, run.Status.TotalDollars);
            Assert.Equal(coins, run.Status.TotalCoins);
            Assert.False(run.Status.Subscription);
        }
    }

    [Fact]
    public void PaidPacksAddMoneyAndRemoveAdsHidesItsButton()
    {
        using (GameRun run = GarageRun())
        {
            int dollars = run.Status.TotalDollars, coins = run.Status.TotalCoins;
            // Every product answers as paid.
            StoreStandIn.AnswerPaid = product => true;
            try
            {
                string screen = run.Run("click CreditsButton", "wait 1", "click Button_2", "click Button_7", "click Button_11", "screen");
                // Button_2 and Button_7 together add 2,500,000 dollars and 25,000 coins. Button_11
                // removes ads, which hides its own button and the banner.
                Assert.Equal(dollars + 2500000, run.Status.TotalDollars);
                Assert.Equal(coins + 25000, run.Status.TotalCoins);
                Assert.True(run.Status.AdsFree);
                Assert.DoesNotContain("Button_11", screen);
                Assert.Contains("Advertisements: banner hidden", run.Log.ToString());
            }
            finally
            {
                StoreStandIn.AnswerPaid = null;
            }
        }
    }

    [Fact]
    public void ShopVideosRewardAndTimersOutliveRestart()
    {
        using (GameRun run = GarageRun())
        {
            int dollars = run.Status.TotalDollars, coins = run.Status.TotalCoins;
            // The second dollars video is refused while its timer runs, so dollars rise by one
            // reward of 25,000 and credits by 20.
            string screen = run.Run("click CreditsButton", "wait 1", "click WatchVideoDollarsButton", "click WatchVideoCreditsButton", "click WatchVideoDollarsButton", "screen");
            Assert.Equal(dollars + 25000, run.Status.TotalDollars);
            Assert.Equal(coins + 20, run.Status.TotalCoins);
            Assert.Contains("freeCoinsPriceText: 00:04:5", screen);
            Assert.Contains("WatchVideoDollarsButton is not interactable", run.Log.ToString());
            // The credits timer has run out while the game was closed.
            run.Status.GetTimeHodler().Find(t => t.timeName == "RewardedVideo_Time_Coins").time = DateTime.Now.AddMinutes(-6).ToBinary().ToString();
            // Saved before Start so the restart reads the edited time.
            run.Status.SaveGameStatus(true);
            run.Start();
            screen = run.Run("click BuyPlaneButton", "wait 1", "screen");
            // After the restart the dollars timer is still counting down, while the credits video
            // offers WATCH again.
            Assert.Contains("freeCoinsPriceText: 00:04:", screen);
            Assert.Contains("freeCreditsPriceText: WATCH", screen);
            run.Run("click WatchVideoCreditsButton");
            // A second credits reward brings coins to the starting value plus 40.
            Assert.Equal(coins + 40, run.Status.TotalCoins);
        }
    }

    [Fact]
    public void SubscriptionFailsUnpaidAndPaysWhenPaid()
    {
        using (GameRun run = GarageRun())
        {
            // LeftArrowButton moves the catalogue to the AirForceOne entry. With AnswerPaid unset,
            // both SubscribeButton clicks leave no subscription and no plane.
            run.Run("click ChangePlaneButton", "wait 3", "click LeftArrowButton", "wait 1", "click SubscribeButton", "wait 1", "click SubscribeButton");
            Assert.False(run.Status.Subscription);
            Assert.False(run.Status.OwnedPlane(PlaneName.AirForceOne));
            // The store's details button is for another platform: the game hides it here.
            Assert.Contains("SubscribeIOSButton is not shown", run.Run("click SubscribeIOSButton"));
            Assert.DoesNotContain("popup:", run.Run("click CloseButton", "wait 1", "screen"));
            int coins = run.Status.TotalCoins;
            // Only subscription products answer as paid, so the subscription flow pays while other
            // products still fail.
            StoreStandIn.AnswerPaid = product => product.definition.type == ProductType.Subscription;
            try
            {
                run.Run("click SubscribeButton", "wait 1", "click SubscribeButton", "wait 1", "click SelectPlaneButton", "wait 2");
                Assert.True(run.Status.Subscription);
                // Subscribing grants 25,000 coins and makes AirForceOne selectable.
                Assert.Equal(coins + 25000, run.Status.TotalCoins);
                Assert.Equal(PlaneName.AirForceOne, run.Status.SelectedPlane);
            }
            finally
            {
                StoreStandIn.AnswerPaid = null;
            }
        }
    }

    [Fact]
    public void FollowButtonsGiveCreditsOnceAndOpenUrls()
    {
        using (GameRun run = GarageRun())
        {
            int coins = run.Status.TotalCoins;
            // SubscribeYoutubeButton comes twice in the list. A total of 30 for four clicks shows
            // each of the three buttons pays 10 only once.
            foreach (string button in new[] { "SubscribeYoutubeButton", "FollowUsInstagramButton", "LikeOnFacebookButton", "SubscribeYoutubeButton" })
            {
                run.Run("click SubscribeButton", "wait 1", "click " + button, "wait 1");
            }
            Assert.Equal(coins + 30, run.Status.TotalCoins);
            Assert.Contains("OpenURL: https://www.instagram.com/", run.Log.ToString());
            Assert.Contains("OpenURL: https://www.facebook.com/", run.Log.ToString());
        }
    }

    [Fact]
    public void StatisticsShowProgressAndReachLeaderboards()
    {
        using (GameRun run = GarageRun())
        {
            // 7,500 XP is level 2 with 2,500 of 5,000 toward the next level, which puts the start
            // of level 2 at 5,000 XP.
            run.Status.TotalXP = 7500;
            run.Status.JobsDone = 4;
            string screen = run.Run("click ProgressButton", "wait 1", "screen");
            Assert.Contains("levelLeftText: LEVEL 2", screen);
            Assert.Contains("xpToNextLevelText: 2,500 / 5,000", screen);
            Assert.Contains("jobsDoneValueText: 4", screen);
            run.Run("click SubmitScoreButton", "click ViewScoreButton", "click AchievementsButton");
            Assert.Contains("score 7500 reported to LEADERBOARD_ID_XP_TOTAL", run.Log.ToString());
            Assert.Contains("Play Games: leaderboards shown", run.Log.ToString());
            Assert.Contains("Play Games: achievements shown", run.Log.ToString());
        }
    }

    [Fact]
    public void AchievementReportedOnceAfterSignIn()
    {
        using (GameRun run = GarageRun())
        {
            Assert.Contains("Play Games: signed in as Local Player", run.Log.ToString());
            // Six hours of play meets the achievement. Leaving and reopening the garage twice
            // gives it two chances to be reported.
            run.Status.RealGameTime = TimeSpan.FromHours(6);
            run.Run("click BackButton", "wait 5", "click GarageButton", "wait 5", "click BackButton", "wait 5", "click GarageButton", "wait 5");
            string report = "achievement ACHIEVEMENT_ID_PUTTING_IN_THE_HOURS at 100%";
            // Equal first and last indexes mean the report appears at most once; with the Contains
            // below, it appears exactly once.
            Assert.Equal(run.Log.ToString().IndexOf(report), run.Log.ToString().LastIndexOf(report));
            Assert.Contains(report, run.Log.ToString());
        }
    }
}
