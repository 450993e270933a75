// The host's part of the older (global-namespace) generation's assets: the "RPizzacade" manager prefab with the
// card and mod Resources, the splash scene and the hub scene "RMain", built as the scenes and prefabs hold them.
using UnityEngine;
using UnityEngine.UI;

public static class GlobalGenScenes {
    public static GameObject Go(string name, Transform parent = null, bool active = true) {
        return GameScenes.Child(parent, name, active);
    }

    public static T Ui<T>(string name, Transform parent) where T : Component {
        return GameScenes.Add<T>(parent, name);
    }

    // A button whose OnClick the scene wires to target.method.
    public static Button Btn(string name, Transform parent, Object target, string method) {
        var b = Ui<Button>(name, parent);
        if (method != null) b.onClick.AddPersistentListener(target, method);
        return b;
    }

    // Resources: the "RPizzacade" prefab, 20 cards (8/6/4/2 by rarity) and one mod per rarity folder.
    public static void RegisterResources(bool isDebug = false) {
        Host.RegisterResource("RPizzacade", Host.Prefab("RPizzacade", go => {
            var pz = go.AddComponent<RPizzacade>();
            pz.isDebug = isDebug;
            Ui<RCanvasManager>("Canvas", go.transform);
            Ui<RSoundManager>("Sound", go.transform);
            var cm = Ui<RCameraManager>("Camera", go.transform);
            cm.cam = cm.gameObject.AddComponent<Camera>();
            pz.curtain = Ui<Image>("Curtain", go.transform).gameObject;
        }));
        int[] counts = { 8, 6, 4, 2 };
        int n = 0;
        for (int r = 0; r < 4; r++) {
            for (int i = 0; i < counts[r]; i++, n++) {
                Rarity rarity = (Rarity)r;
                Host.RegisterResource("Card Resources/Card Library/" + GameScenes.RarityNames[r] + "/Card" + n, Host.Prefab("Card" + n, go => {
                    go.AddComponent<Card>().rarity = rarity;
                    Ui<Image>("Outline", Go("Layout", go.transform).transform);
                }));
            }
        }
        string[] mods = { "ExtraLife", "DoubleScore", "Gamble", "Legend" };
        ModifierType[] types = { ModifierType.EXTRA_LIFE, ModifierType.SCORE_UP, ModifierType.SCORE_UP_LESS_LIFE, ModifierType.SCORE_UP };
        for (int r = 0; r < 4; r++) {
            ModifierType t = types[r];
            Host.RegisterResource("Mod Resources/Mod Library/" + GameScenes.RarityNames[r] + "/" + mods[r], Host.Prefab(mods[r], go => {
                go.AddComponent<Image>();
                go.AddComponent<RModifier>().type = t;
            }));
        }
    }

    // The splash: the RPizzacade prefab instance and RInitManager with its mask.
    public static void RegisterSplash() {
        Host.RegisterScene("Splash", () => {
            Object.Instantiate(Resources.Load("RPizzacade"));
            var init = Ui<RInitManager>("Init", null);
            init.timeToWait = 3f;
            init.mask = Ui<Image>("Mask", init.transform);
        });
    }

    // The hub: four generic buildings, legendary buildings for the keys, the mod picker and the dialogue.
    public static void RegisterHub(string[] tutorial, params string[] legendaryKeys) {
        var spawner = Host.Prefab("BuildingSpawner", p => p.AddComponent<BuildingSpawner>());
        Host.RegisterScene("RMain", () => {
            var m = Ui<RMain>("RMain", null);
            Transform t = m.transform;
            m.tutorialScript = tutorial;
            m.buildingSpawnerPrefab = spawner;
            m.game = Btn("Game", t, m, "toggleModUI");
            m.store = Btn("Store", t, m, "loadStore");
            m.gallery = Btn("Gallery", t, m, "toGallery").gameObject;
            m.modUI = Go("ModUI", t, false);
            m.modContentHolder = Ui<Image>("ModContent", m.modUI.transform).rectTransform;
            Btn("Play", m.modUI.transform, m, "startGame");
            m.bgm = m.gameObject.AddComponent<AudioSource>();
            m.selected = m.gameObject.AddComponent<AudioSource>();
            m.deselected = m.gameObject.AddComponent<AudioSource>();
            m.genericBuildings = Go("Generic", t);
            for (int i = 0; i < 4; i++) Go("Building" + i, m.genericBuildings.transform, false);
            m.legendaryBuildings = Go("Legendary", t);
            foreach (string key in legendaryKeys) {
                var wrap = Go("Wrap" + key, m.legendaryBuildings.transform);
                wrap.AddComponent<Animator>();
                Ui<LegendaryBuilding>(key, wrap.transform).key = key;
            }
            m.dialogueObject = Go("Dialogue", t, false);
            m.dialogueBox = Ui<Text>("Text", m.dialogueObject.transform);
            m.loadingScreen = Go("Loading", t, false);
        });
    }

    // An app start of this generation: its Resources, splash and hub registered, the splash opened.
    public static void OpenSplash() {
        RegisterResources();
        RegisterSplash();
        RegisterHub(new[] { "Welcome to the town.", "Tap to go on." }, "Card18", "Card19");
        Host.LoadSceneNow("Splash");
    }
}
