// Builds the older (global-namespace) generation's scenes, prefabs and Resources as the project would hold them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static class GlobalScenes {
    public static readonly string[] rarities = { "Common", "Uncommon", "Rare", "Legendary" };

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
                Host.RegisterResource("Card Resources/Card Library/" + rarities[r] + "/Card" + n, Host.Prefab("Card" + n, go => {
                    go.AddComponent<Card>().rarity = rarity;
                    Ui<Image>("Outline", Go("Layout", go.transform).transform);
                }));
            }
        }
        string[] mods = { "ExtraLife", "DoubleScore", "Gamble", "Legend" };
        ModifierType[] types = { ModifierType.EXTRA_LIFE, ModifierType.SCORE_UP, ModifierType.SCORE_UP_LESS_LIFE, ModifierType.SCORE_UP };
        for (int r = 0; r < 4; r++) {
            ModifierType t = types[r];
            Host.RegisterResource("Mod Resources/Mod Library/" + rarities[r] + "/" + mods[r], Host.Prefab(mods[r], go => {
                go.AddComponent<Image>();
                go.AddComponent<RModifier>().type = t;
            }));
        }
    }

    public static RPlayerData Save(System.Action<RPlayerData> edit) {
        var d = new RPlayerData();
        edit(d);
        d.saveData();
        return d;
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

    public static RMinigameExample ExamplePrefab(int score) {
        return Host.Prefab("Example", p => p.AddComponent<RMinigameExample>().score = score).GetComponent<RMinigameExample>();
    }

    static AnimationClip Clip(string name, float time, string evt) {
        return evt == null ? new AnimationClip(name, 1f) : new AnimationClip(name, 1f, new AnimationEvent(time, evt));
    }

    // The run: RGame with its scoreboard Animator (clips sending the AE* events), Timer, panels and ad offer.
    public static void RegisterRun(params RMinigame[] games) {
        var life = Host.Prefab("Life", p => p.AddComponent<Image>());
        Host.RegisterScene("RGame", () => {
            Ui<Camera>("Main Camera", null);
            var g = Ui<RGame>("RGame", null);
            Transform t = g.transform;
            g.scoreboardAnimator = g.gameObject.AddComponent<Animator>();
            g.scoreboardAnimator.runtimeAnimatorController = new RuntimeAnimatorController(
                Clip("Fail", 0.3f, "AElifeDown"), Clip("Score", 0f, "AEscoreUpdate"), Clip("Bonus", 0f, "AEapplyBonus"),
                Clip("Total", 0f, "AEtotalUpdate"), Clip("Coin Reward", 0.1f, "AECoinReward"), Clip("RGame", 0f, null));
            g.tryAgainButton = Ui<Button>("TryAgain", t);
            g.loadingScreen = Go("Loading", t, false);
            g.timer = Ui<Timer>("Timer", t);
            g.timer.timerImage = Ui<Image>("Fill", g.timer.transform);
            g.mask = Go("Mask", t);
            g.scoreField = Go("Score", t);
            g.scoreText = Ui<Text>("Text", g.scoreField.transform);
            g.resultsField = Go("Results", t);
            Btn("Menu", g.resultsField.transform, g, "endGame");
            g.bonusField = Go("Bonus", t);
            g.bonusText = Ui<Text>("Text", g.bonusField.transform);
            g.totalField = Go("Total", t);
            g.totalText = Ui<Text>("Text", g.totalField.transform);
            g.coinRewardField = Go("Coins", t);
            g.coinRewardText = Ui<Text>("Text", g.coinRewardField.transform);
            g.speedupField = Go("SpeedUp", t);
            g.lifeField = Go("Lives", t);
            g.bgm = g.gameObject.AddComponent<AudioSource>();
            g.minigamePrefabs = new List<RMinigame>(games);
            g.lifePrefab = life;
            g.adObject = Go("Ad", t, false);
            Btn("Yes", g.adObject.transform, g, "AdYes");
            Btn("No", g.adObject.transform, g, "AdNo");
        });
    }

    public static void RegisterStore() {
        var gemPack = Host.Prefab("GemPack", p => {
            p.AddComponent<GemPack>();
            Ui<Text>("Text", Go("Layout", p.transform).transform);
        });
        Host.RegisterScene("RStore", () => {
            var s = Ui<RStore>("RStore", null);
            Transform t = s.transform;
            s.gemAwardPrefab = gemPack;
            s.coins = Ui<Text>("Coins", t);
            s.gems = Ui<Text>("Gems", t);
            s.sliderFeedback = Ui<Text>("SliderFeedback", t);
            s.repeatCardFeedback = Ui<Text>("RepeatFeedback", t);
            s.itemAwardedUI = Go("Awarded", t, false);
            Btn("Ok", s.itemAwardedUI.transform, s, "onTapAwardMessage");
            s.awardObjectPositionHolder = Go("Holder", s.itemAwardedUI.transform);
            s.purchaseCardUI = Go("Purchase", t, false);
            Btn("Confirm", s.purchaseCardUI.transform, s, "onConfirmPurchase");
            Btn("Cancel", s.purchaseCardUI.transform, s, "onCancelPurchase");
            s.slider = Ui<Slider>("Slider", t);
            s.slider.onValueChanged.AddPersistentListener(s, "onSlideHandle");
            s.storeContent = Go("Content", t);
            Btn("Lottery", t, s, "playLottery");
            Btn("Town", t, s, "onClickTownButton");
        });
    }

    public static void RegisterGallery() {
        Host.RegisterScene("RGallery", () => {
            var g = Ui<RGallery>("RGallery", null);
            g.galleryContent = Go("Content", g.transform);
            g.cardView = Go("CardView", g.transform);
            g.testText = Ui<Text>("Debug", g.transform);
            Btn("Town", g.transform, g, "toTown");
        });
    }

    public static Transform Find(string path) {
        string[] parts = path.Split('/');
        Transform t = GameObject.Find(parts[0]).transform;
        for (int i = 1; i < parts.Length; i++) t = Child(t, parts[i]);
        return t;
    }

    public static Transform Child(Transform t, string name) {
        for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).name == name) return t.GetChild(i);
        return null;
    }
}
