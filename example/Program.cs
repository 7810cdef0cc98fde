// The engine's part, for a console: builds the scene the engine would load (art left blank), runs
// frames at 60 a second of game time and passes on the typed taps, keys, calls and settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DoozyUI;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Program {
    /// <summary>
    /// Fixed game-time step per frame. Every command is followed by exactly one frame in Main, even
    /// a failed or blank-free one, so game time only moves in steps of 1/60 s.
    /// </summary>
    const float FrameTime = 1 / 60f;
    /// <summary>
    /// Instance members of any visibility, so call, set and Set can reach private serialized
    /// fields; static members are not searched.
    /// </summary>
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static void Main() {
        var scene = BuildScene();
        // The whole scene is built inactive and switched on in one step, so each component's
        // fields are already wired when it wakes.
        scene.SetActive(true);
        // A first frame runs before any input is read, so the first command meets a scene that has
        // already been through one frame.
        Application.RunFrame(FrameTime);
        string line;
        // Stops on a quit request or at the end of input; blank lines are skipped without running
        // a frame.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try {
                Run(scene.transform, words);
            } catch (Exception e) {
                // Methods invoked by reflection wrap their exceptions in
                // TargetInvocationException, so the inner message is printed when there is one. A
                // bad command only prints an error and the loop goes on.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            Application.RunFrame(FrameTime);
        }
        // On exit, quit handlers are broadcast before PlayerPrefs is flushed, so anything they
        // save still reaches storage.
        Application.Broadcast("OnApplicationQuit");
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Commands are "tap PATH", "key NAME", "wait SECONDS", "call PATH Type.Method ARGS", "set PATH
    /// Type.Member VALUE" and "show [PATH]". PATH is relative to the scene root, such as
    /// "UI/StartScreen/Map". Missing words throw IndexOutOfRangeException, which Main reports as an
    /// error.
    /// </summary>
    static void Run(Transform scene, string[] words) {
        switch (words[0]) {
            case "tap":
                // Any Selectable can be tapped, such as a Button or a Toggle. An object without
                // one fails with a null reference.
                Find(scene, words[1]).GetComponent<Selectable>().OnPointerClick();
                break;
            case "key":
                // The key name must match a KeyCode member exactly; an unknown name throws.
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "wait":
                // Seconds become frames. For "wait 0.5", Math.Round(0.5 / (1/60)) = 30. The loop
                // runs 29 frames and Main adds the 30th. Any wait under about 0.025 s gives 1, so
                // it runs no extra frame. The loop also stops early on a quit request.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); i > 1 && !Application.quitRequested; i--) {
                    Application.RunFrame(FrameTime);
                }
                break;
            case "call": {
                var (target, name) = Member(scene, words);
                var args = words.Skip(3).ToArray();
                // The first method with that name and argument count is taken, so overloads with
                // equal counts cannot be chosen between. No match throws InvalidOperationException
                // from First.
                var method = target.GetType().GetMethods(Members).First(m => m.Name == name && m.GetParameters().Length == args.Length);
                // Each argument word is converted to its parameter's type by Parse.
                var result = method.Invoke(target, method.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
                // Void methods return null, so only real results are printed.
                if (result != null) Console.WriteLine(result);
                break;
            }
            case "set": {
                var (target, name) = Member(scene, words);
                // A field is tried first, then a property. If neither exists, property is null and
                // SetValue throws. Only the fourth word is used, so a value cannot contain spaces.
                var field = target.GetType().GetField(name, Members);
                if (field != null) {
                    field.SetValue(target, Parse(words[3], field.FieldType));
                } else {
                    var property = target.GetType().GetProperty(name, Members);
                    property.SetValue(target, Parse(words[3], property.PropertyType));
                }
                break;
            }
            case "show":
                // With a path, that object and its subtree are listed; without one, each top-level
                // object under the scene is listed.
                if (words.Length > 1) {
                    Show(Find(scene, words[1]), words[1]);
                } else {
                    foreach (Transform child in scene) Show(child, child.name);
                }
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    /// <summary>
    /// Transform.Find takes slash-separated child names below the scene root.
    /// </summary>
    static Transform Find(Transform scene, string path) => scene.Find(path) ?? throw new ArgumentException("no object " + path);

    // "PATH Component.Member": the component of that type name on the object, and the member's name.
    static (Component, string) Member(Transform scene, string[] words) {
        // "Car PlayerCar.CurrentState" splits into the type name PlayerCar and the member
        // CurrentState. A word with no dot throws at parts[1].
        var parts = words[2].Split('.');
        // Matches the short type name exactly; the first component of that type on the object
        // wins.
        var target = Find(scene, words[1]).gameObject.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
        return (target ?? throw new ArgumentException("no " + parts[0] + " on " + words[1]), parts[1]);
    }

    static object Parse(string text, Type type) {
        // Enums are parsed by member name (Enum.Parse also accepts numbers).
        if (type.IsEnum) return Enum.Parse(type, text);
        // Other types go through Convert.ChangeType with the invariant culture, so "5.5" becomes a
        // float and "true" a bool.
        if (type != typeof(Vector3)) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        // A Vector3 is written "x,y,z" with no spaces, such as "0,500,0". Fewer than three parts
        // throws at v[2].
        var v = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(v[0], v[1], v[2]);
    }

    static void Show(Transform t, string path) {
        // An inactive object is skipped together with its whole subtree, because the return comes
        // before the recursion.
        if (!t.gameObject.activeSelf) return;
        var line = path + " " + t.position;
        foreach (var c in t.gameObject.GetComponents<Component>()) {
            line += c switch {
                Text text => " text=\"" + text.text + "\" " + text.fontStyle,
                Image image => string.Format(CultureInfo.InvariantCulture, " fill={0:0.###} {1}", image.fillAmount, image.color),
                Button button => " button=" + (button.interactable ? "on" : "off"),
                Toggle toggle => " toggle=" + (toggle.isOn ? "on" : "off"),
                ParticleSystem particles => particles.isPlaying ? " playing" : "",
                _ => ""
            };
        }
        Console.WriteLine(line);
        // Child paths are joined with '/', so any printed path can be passed back to tap, show,
        // call or set.
        foreach (Transform child in t) Show(child, path + "/" + child.name);
    }

    // The scene, built inactive with its serialized fields set as the inspector would.
    static GameObject BuildScene() {
        var scene = new GameObject("Scene");
        // Kept inactive while fields are set by reflection, so no component wakes half-wired.
        scene.SetActive(false);
        var root = scene.transform;

        var prefabs = Make("Prefabs", root);
        // The prefab templates stay inactive so they never wake; they serve only as sources for
        // the pools and the world maker.
        prefabs.SetActive(false);
        var tile = Make("Tile", prefabs.transform, typeof(WorldTileBlock));
        var tileEnd = Make("End", tile.transform).transform;
        // The tile's end point sits 300 along z from its start at the tile origin.
        tileEnd.localPosition = new Vector3(0, 0, 300);
        Set(tile.GetComponent<WorldTileBlock>(), "StartPoint", Make("Start", tile.transform).transform, "EndPoint", tileEnd);
        var clouds = new List<GameObject> { Make("Cloud1", prefabs.transform, typeof(MeshRenderer)), Make("Cloud2", prefabs.transform, typeof(MeshRenderer)) };

        var car = Make("Car", root, typeof(PlayerCar), typeof(GearBox), typeof(CarEffects));
        Set(car.GetComponent<PlayerCar>(), "gearBox", car.GetComponent<GearBox>());
        Set(car.GetComponent<CarEffects>(), "upgradeParticles", Add<ParticleSystem>("UpgradeEffect", car.transform));

        // One Manager object hosts every scene-wide component, each of which publishes its own
        // Instance when it wakes.
        var manager = Make("Manager", root, typeof(GameSettings), typeof(GameController), typeof(GameUI), typeof(BaiduAdManager),
            typeof(AudioSource), typeof(SoundManager), typeof(OfflineReward), typeof(AirplaneManager), typeof(WorldMaker));
        // Set returns its target, so the controller is kept here for the tutorial wired below.
        var controller = Set(manager.GetComponent<GameController>(), "player", car.GetComponent<PlayerCar>(), "carEffects", car.GetComponent<CarEffects>());
        Set(manager.GetComponent<SoundManager>(), "source", manager.GetComponent<AudioSource>(),
            "canBeUpgradedClip", new AudioClip { name = "CanBeUpgraded" }, "buttonClickClip", new AudioClip { name = "ButtonClick" });
        Set(manager.GetComponent<AirplaneManager>(), "airPlaneObject", Make("Jet", manager.transform));
        Set(manager.GetComponent<WorldMaker>(), "WorldBlocksPrefabs", new List<GameObject> { tile }, "WorldBlockPrefab", tile,
            "worldBlocksPool", Add<SpawnPool>("TilePool", manager.transform), "worldRoot", Make("World", root).transform,
            "CloudBlocksPrefabs", clouds, "cloudBlocksPool", Add<SpawnPool>("CloudPool", manager.transform));

        var ui = Make("UI", root).transform;
        var coins = Add<ParticleSystem>("Coins", ui);
        var coinCounter = Make("CoinCounter", ui).transform;
        coinCounter.localPosition = new Vector3(0, 500, 0);

        // The map screen is built hidden. The Map button hides the start screen, shows the map by
        // element name, and only then calls ShowScreen on the now-active map.
        var map = Element("MapScreen", ui, false).gameObject.AddComponent<MapScreenUI>();
        Button("Map", Element("StartScreen", ui, true), () => {
            UIManager.HideUiElement("StartScreen", "MainScreen");
            UIManager.ShowUiElement("MapScreen", "MainScreen");
            map.ShowScreen();
        });
        var locations = new List<MapScreenUI.MapLocation>();
        for (int id = 1; id <= 3; id++) {
            // A for loop shares one variable across all iterations, so each button needs its own
            // copy. Without it, every button would call ClickedToWorld(4).
            int worldId = id;
            var world = Make("World" + id, map.transform).transform;
            var line = Make("Line", world, typeof(RectTransform), typeof(Image));
            var dot = Make("Dot", world, typeof(RectTransform));
            // The world dots rise at y = 300, 600 and 900.
            dot.transform.localPosition = new Vector3(0, 300 * id, 0);
            var button = Button("Button", world, () => map.ClickedToWorld(worldId), typeof(MapLocationButtonUI));
            var highlight = Make("Highlight", button.transform);
            // The highlight starts hidden; MapLocationButtonUI.SetEnabledHighlight turns it on.
            highlight.SetActive(false);
            Set(button.GetComponent<MapLocationButtonUI>(), "highlight", highlight, "currentMark", Make("Current", button.transform),
                "lockIcon", Make("Lock", button.transform), "button", button.GetComponent<Button>());
            locations.Add(new MapScreenUI.MapLocation {
                progressLine = (RectTransform)line.transform, progressImage = line.GetComponent<Image>(), shadow = Add<Image>("Shadow", world),
                imageBlock = Make("Block", world), dotActive = Add<Image>("DotActive", world), dotPassive = Add<Image>("DotPassive", world),
                dotPoint = (RectTransform)dot.transform, locationButton = button.GetComponent<MapLocationButtonUI>(), locationId = id
            });
        }
        var flag = Make("Flag", map.transform, typeof(RectTransform));
        Set(map, "locations", locations, "flagObject", flag.transform, "flagLabel", Label("Label", flag.transform));
        // The Close button calls the map's CloseScreen directly.
        Button("Close", map.transform, map.CloseScreen);

        var daily = Element("DailyReward", ui, false);
        var offline = manager.GetComponent<OfflineReward>();
        // Collect and CollectDouble on OfflineReward are wired as plain button listeners.
        Button("Collect", daily, offline.Collect);
        Set(offline, "coinsParticles", coins, "Target", coinCounter, "particleSpeed", 5f, "rewardText", Label("Reward", daily),
            "rewardTextDouble", Label("RewardDouble", daily), "doubleRewardButton", Button("Double", daily, offline.CollectDouble, typeof(UIButton)).GetComponent<UIButton>());

        var popup = Element("GameOverPopup", ui, false).gameObject.AddComponent<RewardPopupUI>();
        // The popup's two buttons each get a child Label, which the popup receives as its button
        // texts.
        var collect = Button("Collect", popup.transform, popup.Collect);
        var collectDouble = Button("Double", popup.transform, popup.CollectDouble, typeof(UIButton));
        Set(popup, "rewardLabel", Label("Reward", popup.transform), "rewardButtonText", Label("Label", collect.transform),
            "doubleRewardButtonText", Label("Label", collectDouble.transform), "coinsParticles", coins, "Target", coinCounter, "particleSpeed", 5f,
            "title", Make("Title", popup.transform), "titleLate", Make("TitleLate", popup.transform),
            "confettisParticles", Add<ParticleSystem>("Confetti", popup.transform), "doubleButton", collectDouble.GetComponent<UIButton>(),
            "distance", Label("Distance", popup.transform));

        var tutorial = Element("Tutorial", ui, false).gameObject.AddComponent<TutorialUI>();
        // gameController is public, so it is assigned directly rather than through Set.
        tutorial.gameController = controller;
        Button("Ok", tutorial.transform, tutorial.OnOkButtonClicked);

        var tabs = Make("Tabs", ui, typeof(TabbedControlUI));
        var upgrades = Make("Upgrades", tabs.transform).transform;
        // One upgrade row per TypeOfUpgrade value, named after the value, such as
        // "UI/Tabs/Upgrades/<value>/Button".
        foreach (UpgradePageUI.TypeOfUpgrade type in Enum.GetValues(typeof(UpgradePageUI.TypeOfUpgrade))) {
            var row = Make(type.ToString(), upgrades, typeof(UpgradePageUI)).GetComponent<UpgradePageUI>();
            row.upgradeType = type;
            // Button is added before UIButton, so the UIButton wrapper finds a Button on its
            // object.
            Set(row, "upgradeButton", Make("Button", row.transform, typeof(Button), typeof(UIButton)).GetComponent<Button>(),
                "upgradePrice", Label("Price", row.transform), "currentStat", Label("Stat", row.transform), "attentionBadge", Make("Badge", row.transform));
        }
        var settings = Make("Settings", tabs.transform).transform;
        foreach (TogTypeSettings type in Enum.GetValues(typeof(TogTypeSettings))) {
            var toggle = Make(type.ToString(), settings, typeof(Toggle), typeof(TogSettingsUIController)).GetComponent<TogSettingsUIController>();
            toggle.togType = type;
            toggle.checkmark = Make("Checkmark", toggle.transform);
            // Both handlers run on every change whatever the new value; the toggle's state is read
            // by the handlers themselves.
            toggle.GetComponent<Toggle>().onValueChanged.AddListener(on => {
                toggle.OnClickToggleChanged();
                toggle.TogClickSound();
            });
        }
        var pages = new List<TabbedControlUI.TabData>();
        // Two tabs, upgrades then settings, each with its own tab color.
        foreach (var (page, color) in new[] { (upgrades, new Color(0.2f, 0.4f, 0.8f)), (settings, new Color(0.5f, 0.5f, 0.5f)) }) {
            // Read before Add and declared inside the loop body, so the first tab selects page 0
            // and the second page 1.
            int index = pages.Count;
            // A Canvas is added to each tab button because TabData.button holds a Canvas.
            var tab = Button(page.name + "Tab", tabs.transform, () => tabs.GetComponent<TabbedControlUI>().SelectPage(index), typeof(Canvas));
            pages.Add(new TabbedControlUI.TabData { tabColor = color, rootView = page.gameObject, button = tab.GetComponent<Canvas>(), shadow = Make("Shadow", tab.transform) });
        }
        Set(tabs.GetComponent<TabbedControlUI>(), "tabs", pages, "bgImage", Add<Image>("Background", tabs.transform));
        return scene;
    }

    // An object under parent; a RectTransform replaces its Transform, the other components follow.
    static GameObject Make(string name, Transform parent, params Type[] components) {
        // Only a RectTransform goes to the constructor, so it replaces the Transform before
        // parenting. Every other type is added afterwards in the order given.
        var go = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent);
        foreach (var t in components.Where(t => t != typeof(RectTransform))) go.AddComponent(t);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>
    /// Every label also carries a BoldSwitcher.
    /// </summary>
    static Text Label(string name, Transform parent) => Make(name, parent, typeof(Text), typeof(BoldSwitcher)).GetComponent<Text>();

    static GameObject Button(string name, Transform parent, UnityAction onClick, params Type[] more) {
        // Button is always added first, ahead of any extra types, so components that look it up
        // find it.
        var go = Make(name, parent, more.Prepend(typeof(Button)).ToArray());
        go.GetComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    static Transform Element(string name, Transform parent, bool shown) {
        var go = Make(name, parent, typeof(UIElement));
        // Every element is registered under the "MainScreen" category with its own name.
        // UIManager.ShowUiElement and HideUiElement find it by that pair.
        Set(go.GetComponent<UIElement>(), "elementName", name, "elementCategory", "MainScreen");
        go.SetActive(shown);
        return go.transform;
    }

    // Sets fields by name, public or private: name, value, name, value...
    static T Set<T>(T target, params object[] fields) {
        // Arguments come in name/value pairs. An odd count throws at i + 1, and an unknown name
        // makes GetField return null, so SetValue throws.
        for (int i = 0; i < fields.Length; i += 2) target.GetType().GetField((string)fields[i], Members).SetValue(target, fields[i + 1]);
        return target;
    }
}
