// Builds the rest of the older (global-namespace) generation's scenes and prefabs as the project would hold them:
// the run, the store and the gallery (the Resources, splash and hub are in example/GlobalGenScenes.cs).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GlobalGenScenes;

/// <summary>
/// Registers the run, store and gallery scenes with the test host, each as a builder that creates
/// the GameObjects and wires them into the scene's main component by field and by handler method
/// name. The prefabs are made once when a Register method runs, and the builders capture them, so
/// every later load of that scene reuses the same prefab. Save seeds persisted player data before a
/// scene reads it, and Find and Child locate objects by a slash-separated name path once a scene is
/// up.
/// </summary>
static class GlobalScenes {
    /// <summary>
    /// Hands a fresh RPlayerData to the caller's edit, then persists it with saveData, so a scene
    /// loaded afterwards reads the edited progress; the same object is returned.
    /// </summary>
    public static RPlayerData Save(System.Action<RPlayerData> edit) {
        var d = new RPlayerData();
        edit(d);
        d.saveData();
        return d;
    }

    /// <summary>
    /// Builds a prefab named Example holding an RMinigameExample with the given score and returns
    /// that component, ready to pass to RegisterRun.
    /// </summary>
    public static RMinigameExample ExamplePrefab(int score) {
        return Host.Prefab("Example", p => p.AddComponent<RMinigameExample>().score = score).GetComponent<RMinigameExample>();
    }

    // The run: RGame with its scoreboard Animator (clips sending the AE* events), Timer, panels and ad offer.
    public static void RegisterRun(params RMinigame[] games) {
        // Made once per RegisterRun call, outside the builder, so each load of RGame gets this
        // same prefab as lifePrefab.
        var life = Host.Prefab("Life", p => p.AddComponent<Image>());
        Host.RegisterScene("RGame", () => {
            // The Physics2DRaycaster lets pointer clicks reach 2D colliders in the run.
            Ui<Camera>("Main Camera", null).gameObject.AddComponent<Physics2DRaycaster>();
            var g = Ui<RGame>("RGame", null);
            Transform t = g.transform;
            // After its name and length each clip lists (time, event) pairs; for example the
            // one-second Fail clip fires AElifeDown at 0.3, while the plain RGame clip carries no
            // events.
            g.scoreboardAnimator = RunScene.Anim(g.gameObject, null, RunScene.Clip("Fail", 1f, (0.3f, "AElifeDown")),
                RunScene.Clip("Score", 1f, (0f, "AEscoreUpdate")), RunScene.Clip("Bonus", 1f, (0f, "AEapplyBonus")),
                RunScene.Clip("Total", 1f, (0f, "AEtotalUpdate")), RunScene.Clip("Coin Reward", 1f, (0.1f, "AECoinReward")),
                RunScene.Clip("RGame"));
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
            // Copies the params array, keeping the order in which the minigames were passed.
            g.minigamePrefabs = new List<RMinigame>(games);
            g.lifePrefab = life;
            g.adObject = Go("Ad", t, false);
            Btn("Yes", g.adObject.transform, g, "AdYes");
            Btn("No", g.adObject.transform, g, "AdNo");
        });
    }

    public static void RegisterStore() {
        // As with Life, the GemPack prefab is built once and shared by every RStore load; its Text
        // sits under a Layout child.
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
            // Slider moves reach RStore.onSlideHandle through a listener registered by target and
            // method name.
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

    /// <summary>
    /// Resolves a path such as "RGame/Results/Menu" by locating the first segment with
    /// GameObject.Find and then descending one direct child per further segment through Child.
    /// </summary>
    public static Transform Find(string path) {
        string[] parts = path.Split('/');
        Transform t = GameObject.Find(parts[0]).transform;
        for (int i = 1; i < parts.Length; i++) t = Child(t, parts[i]);
        return t;
    }

    /// <summary>
    /// Checks only direct children, in child order, and returns the first whose name matches
    /// exactly, or null when none does.
    /// </summary>
    public static Transform Child(Transform t, string name) {
        for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).name == name) return t.GetChild(i);
        return null;
    }
}
