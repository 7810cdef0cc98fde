/*
 * Drives the game through typed command scripts and checks both the printed object dumps and the
 * saved prefs. Each Game is given a script of tap, show, call, set and wait lines and optionally
 * prefs text of key=value lines, then exposes Output, Prefs and Count. The tests cover upgrade
 * buying and caps, the first-purchase badge, the world map and its locks, settings toggles, tabs,
 * the tutorial and font styles per language.
 */
using Xunit;

public class UiTests {
    [Fact]
    public void UpgradesSpendSaveAndPlayTheEffect() {
        // Starting with 1000 coins, the engine costs the 100 its price shows at level 1 and the
        // offline upgrade takes the other 200, leaving 700.
        var game = new Game("tap UI/Tabs/Upgrades/Engine/Button\ntap UI/Tabs/Upgrades/Offline/Button\nshow UI/Tabs/Upgrades\nshow Car\n", "Coins=1000\n");
        Assert.Contains("Engine/Stat (0, 0, 0) text=\"x2/5\"", game.Output);
        Assert.Contains("Engine/Price (0, 0, 0) text=\"200\"", game.Output);
        Assert.Contains("Offline/Stat (0, 0, 0) text=\"x2\"", game.Output);
        Assert.Contains("Car/UpgradeEffect (0, 0, 0) playing", game.Output);
        // The coins and both new levels are read back from the saved prefs, not only from the
        // screen.
        Assert.Equal("700", game.Prefs["Coins"]);
        Assert.Equal("2", game.Prefs["World1.Engine"]);
        Assert.Equal("2", game.Prefs["OfflineLevel"]);
    }

    [Fact]
    public void TooFewCoinsLeaveTheButtonDead() {
        // The call line invokes ButtonUpgrade directly, so the refusal is checked in the method
        // itself and not only through the disabled button.
        var game = new Game("tap UI/Tabs/Upgrades/Engine/Button\ncall UI/Tabs/Upgrades/Engine UpgradePageUI.ButtonUpgrade\nshow UI/Tabs/Upgrades/Engine\n", "Coins=99\n");
        // 99 coins is one short of the level-1 engine price of 100.
        Assert.Contains("Engine/Button (0, 0, 0) button=off", game.Output);
        Assert.Equal("99", game.Prefs["Coins"]);
        Assert.Equal("1", game.Prefs["World1.Engine"]);
    }

    [Fact]
    public void CapsHideTheButtons() {
        // Engine at 5, Gears at 4 and Nitro at 3 are each at their cap here, so their buttons are
        // not shown at all. Aerodynamics starts from its default level.
        var game = new Game("show UI/Tabs/Upgrades\n", "Coins=5000\nWorld1.Engine=5\nWorld1.Gears=4\nWorld1.Nitro=3\n");
        Assert.Contains("Engine/Stat (0, 0, 0) text=\"x5/5\"", game.Output);
        Assert.DoesNotContain("Engine/Button", game.Output);
        Assert.DoesNotContain("Gearbox/Button", game.Output);
        Assert.DoesNotContain("NitroPower/Button", game.Output);
        Assert.Contains("Aerodynamics/Button (0, 0, 0) button=on", game.Output);
    }

    [Fact]
    public void BadgeAndSoundOnlyUntilTheFirstPurchase() {
        var game = new Game("show UI/Tabs/Upgrades/Aerodynamics\ntap UI/Tabs/Upgrades/Aerodynamics/Button\nshow UI/Tabs/Upgrades/Aerodynamics\n", "Coins=1000\n");
        // Both shows happen, yet the sound and the badge appear once: only in the dump taken
        // before the purchase.
        Assert.Equal(1, game.Count("Sound CanBeUpgraded"));
        Assert.Equal(1, game.Count("Aerodynamics/Badge"));
        Assert.Equal("1", game.Prefs["FirstTimePurchased"]);
    }

    [Fact]
    public void MapShowsTheWorldsAndSavesTheChoice() {
        // With World1 at 1500 the second world is open and the third stays locked.
        var game = new Game("tap UI/StartScreen/Map\nshow UI/MapScreen\ntap UI/MapScreen/World2/Button\nshow UI\n", "World1.MaxDistance=1500\nWorld2.MaxDistance=500\n");
        // A finished world draws a full green line, while the partly driven World2 draws a yellow
        // line a quarter full.
        Assert.Contains("World1/Line (0, 300, 0) fill=1 RGBA(0, 1, 0, 1)", game.Output);
        Assert.Contains("World1/Button/Current", game.Output);
        Assert.Contains("World2/Line (0, 600, 0) fill=0.25 RGBA(1, 0.92, 0.016, 1)", game.Output);
        Assert.Contains("World3/Button (0, 0, 0) button=off", game.Output);
        Assert.Contains("World3/Button/Lock", game.Output);
        // Choosing a world closes the map and returns to the start screen, logs both analytics
        // events and saves 2.
        Assert.Contains("UI/StartScreen (", game.Output);
        Assert.Contains("GameAnalytics design Select:World2", game.Output);
        Assert.Contains("FB event SelectWorld_2", game.Output);
        Assert.Equal("2", game.Prefs["CurrentWorld"]);
    }

    [Fact]
    public void LockedWorldIsRefused() {
        // Calls ClickedToWorld 3 directly. World3 is locked, so nothing is logged and the saved
        // choice stays 1.
        var game = new Game("tap UI/StartScreen/Map\ncall UI/MapScreen MapScreenUI.ClickedToWorld 3\n", "World1.MaxDistance=1500\n");
        Assert.DoesNotContain("SelectWorld", game.Output);
        Assert.Equal("1", game.Prefs["CurrentWorld"]);
    }

    [Fact]
    public void FlagMarksTheCurrentPathAndTheLastWorldIsClamped() {
        var current = new Game("tap UI/StartScreen/Map\nshow UI/MapScreen\n", "CurrentWorld=2\nWorld1.MaxDistance=1000\nWorld2.MaxDistance=500\n");
        Assert.Contains("World1/Line (0, 300, 0) fill=1 RGBA(0, 1, 0, 1)", current.Output);
        // With world 2 current, the flag label shows that world's saved distance of 500.
        Assert.Contains("UI/MapScreen/Flag/Label (0, 675, 0) text=\"500\"", current.Output);
        var last = new Game("tap UI/StartScreen/Map\nshow UI/MapScreen\n", "CurrentWorld=3\nWorld1.MaxDistance=1000\nWorld2.MaxDistance=2000\nWorld3.MaxDistance=9000\n");
        // The last world's line is held at a fill of 1 even with 9000 driven, and no flag is drawn
        // past it.
        Assert.Contains("World3/Line (0, 0, 0) fill=1 RGBA(1, 0.92, 0.016, 1)", last.Output);
        Assert.DoesNotContain("Flag", last.Output);
    }

    [Fact]
    public void TogglesShowAndSaveTheSettingsThatSoundAndVibrationFollow() {
        var game = new Game("tap UI/Tabs/SettingsTab\ntap UI/Tabs/Settings/Sound\ntap UI/Tabs/Settings/Vibro\nshow UI/Tabs/Settings\n");
        Assert.Contains("Settings/Sound (0, 0, 0) toggle=off", game.Output);
        Assert.Contains("Settings/Sound/Checkmark", game.Output);
        Assert.Equal("0", game.Prefs["Sound"]);
        Assert.Equal("0", game.Prefs["Vibro"]);
        // Two clicks as the toggles take the saved settings, none once the sound is off.
        Assert.Equal(2, game.Count("Sound ButtonClick"));
        // Starting from saved off settings, both toggles show off, and tapping Sound turns it back
        // on, so its click is heard while no vibration fires.
        var restart = new Game("tap UI/Tabs/SettingsTab\nshow UI/Tabs/Settings\ntap UI/Tabs/Settings/Sound\n", "Sound=0\nVibro=0\n");
        Assert.Contains("Settings/Vibro (0, 0, 0) toggle=off", restart.Output);
        Assert.Contains("Sound ButtonClick", restart.Output);
        Assert.DoesNotContain("Vibrate", restart.Output);
    }

    [Fact]
    public void TabShowsItsPageAloneAndTintsTheBackground() {
        var game = new Game("tap UI/Tabs/SettingsTab\nshow UI/Tabs\n");
        Assert.Contains("UI/Tabs/Settings (", game.Output);
        Assert.DoesNotContain("UI/Tabs/Upgrades (", game.Output);
        // On the settings page the background is tinted grey and the shadow moves to the upgrades
        // tab.
        Assert.Contains("UI/Tabs/Background (0, 0, 0) fill=1 RGBA(0.5, 0.5, 0.5, 1)", game.Output);
        Assert.Contains("UI/Tabs/UpgradesTab/Shadow", game.Output);
        Assert.DoesNotContain("SettingsTab/Shadow", game.Output);
    }

    [Fact]
    public void TutorialOkHidesItForGoodAndStartsPlay() {
        var game = new Game("show UI/Tutorial\ntap UI/Tutorial/Ok\nshow UI\ncall Manager GameController.get_CurrentState\n");
        // The tutorial appears only in the first dump. After Ok it is gone and the state reads
        // Playing.
        Assert.Equal(1, game.Count("UI/Tutorial ("));
        Assert.Contains("\nPlaying\n", game.Output);
        // A new game given only the saved Tutorial value never shows the tutorial again.
        Assert.DoesNotContain("UI/Tutorial", new Game("show UI\n", "Tutorial=" + game.Prefs["Tutorial"]).Output);
    }

    [Fact]
    public void TextsAreBoldButPlainInRussian() {
        Assert.Contains("Engine/Price (0, 0, 0) text=\"100\" Bold", new Game("show UI/Tabs/Upgrades/Engine\n").Output);
        // Under a Russian locale the same price text is drawn in the normal style instead of bold.
        Assert.Contains("Engine/Price (0, 0, 0) text=\"100\" Normal", new Game("show UI/Tabs/Upgrades/Engine\n", lang: "ru_RU.UTF-8").Output);
    }
}
