/*
 * Drives whole runs of the example through Game and checks rewards, ads, analytics and saved prefs
 * from its printed lines. Commands are newline-separated lines such as wait, show, tap, call, set
 * and key, and the prefs argument seeds values like Coins or LastDailyActivity. The "(0, 0, 0)" in
 * expected lines is the stub Vector3's ToString format.
 */
using System;
using Xunit;

public class RewardTests {
    [Fact]
    public void OfflineRewardAfterTimeAwayIsCollected() {
        // With 200 minutes away, the panel shows 100, or 200 doubled; Coins goes from 10 to 110,
        // so only one of the two Collect taps pays. Only one line may name the panel, so the final
        // show UI must not print it again.
        var game = new Game("wait 0.2\nshow UI/DailyReward\ntap UI/DailyReward/Collect\ntap UI/DailyReward/Collect\nshow UI\n", Game.Ago(200) + "Coins=10\n");
        Assert.Contains("DailyReward/Reward (0, 0, 0) text=\"100\"", game.Output);
        Assert.Contains("DailyReward/RewardDouble (0, 0, 0) text=\"200\"", game.Output);
        Assert.Contains("UI/Coins (0, 0, 0) playing", game.Output);
        Assert.Equal(1, game.Count("UI/DailyReward ("));
        Assert.Equal("110", game.Prefs["Coins"]);
    }

    [Fact]
    public void NoOfflineRewardBeforeTheWaitAndTheTimeIsSavedAtQuit() {
        // With only 50 minutes away no panel may appear, and the saved LastDailyActivity must fall
        // within the last minute, so the run rewrites it.
        var game = new Game("wait 0.2\nshow UI\n", Game.Ago(50));
        Assert.DoesNotContain("UI/DailyReward", game.Output);
        Assert.True(DateTime.Parse(game.Prefs["LastDailyActivity"]) > DateTime.Now.AddMinutes(-1));
    }

    [Fact]
    public void DoublePlaysOneVideoPaysTwiceAndUsesTheVideoUp() {
        // One Double tap must start exactly one video and pay 200 from no coins, twice the 100
        // that 200 minutes give; the later popup's Double button must then be off.
        var game = new Game("wait 0.2\ntap UI/DailyReward/Double\ncall UI/GameOverPopup RewardPopupUI.ShowReward 10 100\nshow UI/GameOverPopup/Double\n", Game.Ago(200));
        Assert.Equal(1, game.Count("VideoAdStart"));
        Assert.DoesNotContain("errorCode", game.Output);
        Assert.Contains("FB event ClaimDoubleReward", game.Output);
        Assert.Contains("GameOverPopup/Double (0, 0, 0) button=off", game.Output);
        Assert.Equal("200", game.Prefs["Coins"]);
    }

    [Fact]
    public void EndOfRunPopupShowsTheRunAndPaysOnce() {
        // ShowReward 120 1500 must show a reward of 120, 240 on the Double label and a distance of
        // 1500; after Collect, Coins is 120 from none, and the popup is listed once.
        var game = new Game("call UI/GameOverPopup RewardPopupUI.ShowReward 120 1500\nwait 1.6\nshow UI/GameOverPopup\ntap UI/GameOverPopup/Collect\nwait 2\nshow UI\n");
        Assert.Contains("GameOverPopup/Reward (0, 0, 0) text=\"120\"", game.Output);
        Assert.Contains("GameOverPopup/Double/Label (0, 0, 0) text=\"240\"", game.Output);
        Assert.Contains("GameOverPopup/Distance (0, 0, 0) text=\"1500\"", game.Output);
        Assert.Contains("GameOverPopup/Title (", game.Output);
        Assert.DoesNotContain("TitleLate", game.Output);
        Assert.Contains("GameOverPopup/Confetti (0, 0, 0) playing", game.Output);
        Assert.Equal(1, game.Count("UI/GameOverPopup ("));
        Assert.Equal("120", game.Prefs["Coins"]);
    }

    [Fact]
    public void LateTitleWhenTheGearboxIsDestroyed() {
        // With the gearbox state set to Destroy, TitleLate replaces Title, and nothing may be
        // reported as playing, so no confetti runs.
        var game = new Game("set Car GearBox.CurrentState Destroy\ncall UI/GameOverPopup RewardPopupUI.ShowReward 120 1500\nwait 1.6\nshow UI/GameOverPopup\n");
        Assert.Contains("GameOverPopup/TitleLate (", game.Output);
        Assert.DoesNotContain("GameOverPopup/Title (", game.Output);
        Assert.DoesNotContain("playing", game.Output);
    }

    [Fact]
    public void ThreeInterstitialsAreSkippedAcrossARestartAndEscapeEndsTheGame() {
        // The first run's two calls present no interstitial; the second run starts from the saved
        // ADShowedCounter, and its two calls present one, so three of four are skipped. After
        // Escape, an exit ad appears and show UI must not print the UI line.
        var show = "call Manager BaiduAdManager.ShowInterstital\n";
        var first = new Game(show + show);
        Assert.Contains("VideoAd playable : True", first.Output);
        Assert.DoesNotContain("InterstitialAdPresent", first.Output);
        var second = new Game(show + show + "key Escape\nshow UI\n", "ADShowedCounter=" + first.Prefs["ADShowedCounter"]);
        Assert.Equal(1, second.Count("InterstitialAdPresent"));
        Assert.Equal(1, second.Count("ExitAdPresent"));
        Assert.DoesNotContain("UI (", second.Output);
    }

    [Fact]
    public void AnalyticsEventsReachBothServices() {
        // Upgrading the engine with 100 coins logs level 2 to both services, and the tutorial Ok
        // starts world 1. No "not initialized" text means both services were initialized before
        // any event, since their stubs print that text when they drop one.
        var game = new Game("tap UI/Tabs/Upgrades/Engine/Button\ntap UI/Tutorial/Ok\n", "Coins=100\n");
        Assert.Contains("GameAnalytics design Upgrade:World1:Engine 2", game.Output);
        Assert.Contains("FB event Upgrade_Wrld1_Engine_2", game.Output);
        Assert.Contains("GameAnalytics progression Start gameworld1", game.Output);
        Assert.Contains("FB event StartRace", game.Output);
        Assert.DoesNotContain("not initialized", game.Output);
    }
}
