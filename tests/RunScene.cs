// RunScene: the scene "RGame" (MITEVIK.RGame, the arcade run) and minigame prefabs with their Animator clips,
// built as the scene and prefabs hold them, for tests of the run and of the minigames played inside it.
//
//   RunScene.Register(params GameObject[] minigamePrefabs)
//       Registers the manager prefab ("Game Prefab", GameScenes.RegisterGamePrefab), the scene "RGame" and the
//       resource prefab "RGame" (the same objects under one root, as RMinigame.Awake loads it for M35), with
//       minigamePrefabs as RGame.minigames. Then Host.LoadSceneNow("RGame"): RGame.Start starts the run next frame.
//   RunScene.MinigamePrefab(string name, Action<GameObject> build, params AnimationClip[] clips)
//       A minigame prefab. build adds the RMinigame subclass and its parts to the root; the root then gets the
//       Animator (RMinigame.anim, unless build set it) holding the standard clips: "Setup" (event begin at
//       setupLength), "Tutorial" (tutorialLength, no event: RMinigame.tutorial calls main) and the result clips
//       Victory, Lose 1, Lose 2, Win, Lose, TimeOut, Succeed, Fail, Explode, End (event end at 1 s).
//       A clip given replaces the standard clip of its name. Inspector values build leaves 0/empty become:
//       mgName = name, setupLength 1, tutorialAnimName "Tutorial", tutorialLength 1, timeLimit 5.
//   RunScene.Clip(name, length, (time, function)...)   a clip (1 s unless given) with animation events, e.g.
//       Clip("Win", 1, (1f, "onEnd")).
//   RunScene.Anim(go, defaultState, clips...)   an Animator whose controller holds the clips and enters defaultState
//       (null: none) whenever it is enabled.
//   RunScene.Template()   the TemplateMinigame prefab "Template": gameObject1 and gameObject3 (RMonoButton → miss),
//       gameObject2 (RMonoButton → win), loseButton (Button → theButton); 2, 3 and loseButton start hidden.
//   RunScene.Game         the RGame playing (scene "RGame", or "RGame(Clone)" made by a minigame opened alone).
//   RunScene.Current      the minigame copy RGame is playing (null between rounds).
//   RunScene.Round(max)   runs frames until the next round is in play (RGame set isRunning and the minigame's main()
//                         started the timer); returns that minigame, or null if none came within max seconds.
//   RunScene.Over(max)    runs frames until the game-over results show the back button; false if they never did.
//   RunScene.Play<T>(prefab, difficulty)   registers the run with only that minigame, loads "RGame" at that difficulty
//                         and returns the first round once it is in play.
//   RunScene.Processed(n, max)   runs frames until RGame has processed round n's results; returns the RGame.
using System;
using System.Collections.Generic;
using MITEVIK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public static class RunScene {
    static readonly string[] Results = { "Victory", "Lose 1", "Lose 2", "Win", "Lose", "TimeOut", "Succeed", "Fail", "Explode", "End" };
    static MITEVIK.RMinigame last;

    public static void Register(params GameObject[] minigamePrefabs) {
        last = null;
        GameScenes.RegisterGamePrefab();
        Host.RegisterResource("RGame", Host.Prefab("RGame", root => Build(root, minigamePrefabs)));
        Host.RegisterScene("RGame", () => Build(new GameObject("RGame"), minigamePrefabs));
    }

    public static AnimationClip Clip(string name, float length = 1f, params (float time, string function)[] events) {
        var clip = new AnimationClip(name, length);
        foreach (var e in events) clip.AddEvent(new AnimationEvent(e.time, e.function));
        return clip;
    }

    public static Animator Anim(GameObject go, string defaultState, params AnimationClip[] clips) {
        var a = go.AddComponent<Animator>();
        a.runtimeAnimatorController = new RuntimeAnimatorController(clips) { defaultState = defaultState };
        return a;
    }

    public static GameObject MinigamePrefab(string name, Action<GameObject> build, params AnimationClip[] clips) {
        return Host.Prefab(name, go => {
            build(go);
            var m = go.GetComponent<MITEVIK.RMinigame>();
            if (m.anim == null) m.anim = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
            if (string.IsNullOrEmpty(m.mgName)) m.mgName = name;
            if (m.setupLength == 0) m.setupLength = 1;
            if (string.IsNullOrEmpty(m.tutorialAnimName)) m.tutorialAnimName = "Tutorial";
            if (m.tutorialLength == 0) m.tutorialLength = 1;
            if (m.timeLimit == 0) m.timeLimit = 5;
            if (m.setupAnimName == null) m.setupAnimName = "";
            var all = new List<AnimationClip>(clips);
            var standard = new List<AnimationClip> {
                Clip("Setup", m.setupLength, (m.setupLength, "begin")), Clip(m.tutorialAnimName, m.tutorialLength) };
            foreach (var r in Results) standard.Add(Clip(r, 1, (1f, "end")));
            foreach (var c in standard)
                if (!all.Exists(x => x.name == c.name)) all.Add(c);
            m.anim.runtimeAnimatorController = new RuntimeAnimatorController(all.ToArray());
        });
    }

    public static GameObject Template() {
        return MinigamePrefab("Template", go => {
            var t = go.AddComponent<TemplateMinigame>();
            t.gameObject1 = TapTarget(go, "Target", t, "miss", true);
            t.gameObject2 = TapTarget(go, "Win Target", t, "win", false);
            t.gameObject3 = TapTarget(go, "Miss Target", t, "miss", false);
            t.loseButton = UIButton(go.transform, "Lose Button", t, "theButton", false);
        });
    }

    public static MITEVIK.RGame Game {
        get {
            var go = GameObject.Find("RGame") ?? GameObject.Find("RGame(Clone)");
            return go != null ? go.GetComponent<MITEVIK.RGame>() : null;
        }
    }

    public static MITEVIK.RMinigame Current {
        get {
            MITEVIK.RGame g = Game;
            if (g == null) return null;
            var names = new List<string>();
            if (g.testGame != null) names.Add(g.testGame.name + "(Clone)");
            foreach (var p in g.minigames) names.Add(p.name + "(Clone)");
            foreach (var n in names) {
                var go = GameObject.Find(n);
                if (go != null) return go.GetComponent<MITEVIK.RMinigame>();
            }
            return null;
        }
    }

    public static MITEVIK.RMinigame Round(float maxSeconds = 60) {
        MITEVIK.RMinigame m = null;
        bool came = Host.RunUntil(() => {
            m = Current;
            return m != null && m != last && m.isRunning && m.game != null && m.game.timer.gameObject.activeSelf
                && m.game.timer.timerImage.fillAmount < 1f;
        }, maxSeconds);
        if (!came) return null;
        last = m;
        return m;
    }

    public static bool Over(float maxSeconds = 60) {
        return Host.RunUntil(() => Game.backButton.activeSelf, maxSeconds);
    }

    public static T Play<T>(GameObject prefab, Difficulty difficulty = Difficulty.EASY) where T : MITEVIK.RMinigame {
        Register(prefab);
        Host.LoadSceneNow("RGame");
        Game.difficulty = difficulty;
        var m = Round() as T;
        Assert.NotNull(m);
        return m;
    }

    public static MITEVIK.RGame Processed(int n = 1, float max = 30f) {
        Assert.True(Host.RunUntil(() => Game.numGamesPlayed >= n, max));
        return Game;
    }

    // ---- the scene's objects ----

    static void Build(GameObject root, GameObject[] minigames) {
        var t = root.transform;
        var anim = root.AddComponent<Animator>();
        var clips = new List<AnimationClip> {
            Clip("ScoreUpAnim", 1, (0.5f, "AEresultEventWin")), Clip("LifeDownAnim", 1, (0.5f, "AEresultEventLose")) };
        foreach (var s in new[] { "Default", "FasterAnim", "HarderAnim", "FinalResultsAnim",
                                  "GameBonusRoll", "GoldenHeartAnim", "BlackHeartAnim", "RemoveBlackAnim" })
            clips.Add(Clip(s, 1));
        // The revivable results show the watch-ad and try-again buttons as the clip ends.
        var revive = Clip("FinalResultsReviveAnim", 1);
        foreach (var button in new[] { "Watch Ad Button", "Try Again Button" })
            revive.SetCurve(button, typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
        clips.Add(revive);
        anim.runtimeAnimatorController = new RuntimeAnimatorController(clips.ToArray());
        var g = root.AddComponent<MITEVIK.RGame>();
        g.anim = anim;
        g.minigames = minigames;
        g.zoneId = "";
        g.mods = new MITEVIK.RModifier[0];
        g.clips = new AudioClip[0];
        var cam = GameScenes.Add<Camera>(t, "Main Camera");
        cam.transform.position = new Vector3(0, 0, -10);
        g.cam = cam;
        g.bgmSource = GameScenes.Add<AudioSource>(t, "BGM");
        g.bgmSource.clip = new AudioClip("Arcade Theme", 120f);
        g.bgmSource.loop = true;
        g.sfxSource = GameScenes.Add<AudioSource>(t, "SFX");

        // Timer: a radial image, hidden between rounds
        var timerGo = GameScenes.Child(t, "Timer", false);
        var image = timerGo.AddComponent<Image>();
        image.sprite = new Sprite("Timer");
        image.fillAmount = 1f;
        g.timer = timerGo.AddComponent<RTimer>();
        g.timer.timerImage = image;

        // HUD
        var hud = GameScenes.Child(t, "HUD").transform;
        g.scoreText = Label(hud, "Score Text", "0");
        g.coinText = Label(hud, "Coin Text", "0");
        g.heartText = Label(hud, "Heart Text", "x3");
        g.multiplierValue = Label(hud, "Multiplier", "x 1");
        g.multiplierValueBg = Label(hud, "Multiplier Bg", "x 1");
        g.gameSkipButton = UIButton(hud, "Skip Button", g, "skipGame", false);

        // Results panel and its buttons (the result clips show the panel's parts)
        g.resultsBG = GameScenes.Child(t, "Results BG", false);
        g.backButton = UIButton(t, "Back Button", g, "toTown", false);
        g.tryAgainButton = UIButton(t, "Try Again Button", g, "restart", false);
        g.watchAdButton = UIButton(t, "Watch Ad Button", g, "adRevive", false);

        // Bonus roll: one roulette slot per rarity (in Rarity order), coin and gem award icons, the award text
        var roll = GameScenes.Add<RGameBonusRoll>(t, "Bonus Roll", false);
        var rt = roll.transform;
        roll.rarityRolls = new GameObject[4];
        string[] rarities = { "Common", "Uncommon", "Rare", "Legendary" };
        for (int i = 0; i < 4; i++) roll.rarityRolls[i] = GameScenes.Child(rt, rarities[i] + " Roll", false);
        roll.coinAward = GameScenes.Child(rt, "Coin Award", false);
        roll.gemAward = GameScenes.Child(rt, "Gem Award", false);
        roll.awardText = Label(rt, "Award Text", "");
        roll.awardText.gameObject.SetActive(false);
        roll.awardDropText = Label(rt, "Award Drop Text", "");
        g.bonusObject = roll.gameObject;

        // Scoreboard: ten rows (active: its Start reads them with GetComponentsInChildren), the name prompt
        var board = GameScenes.Add<RScoreboard>(t, "Scoreboard");
        board.currentName = "";
        var rows = GameScenes.Child(board.transform, "Rows").transform;
        for (int i = 0; i < 10; i++) {
            var row = GameScenes.Add<RScoreItem>(rows, "Row " + i);
            row.nameDisplay = GameScenes.Add<TextMeshProUGUI>(row.transform, "Name");
            row.scoreDisplay = GameScenes.Add<TextMeshProUGUI>(row.transform, "Score");
        }
        board.scoreItemParent = rows;
        board.addScoreUI = GameScenes.Child(board.transform, "Add Score", false);
        board.nameField = GameScenes.Add<InputField>(board.addScoreUI.transform, "Name Field");
        var submit = GameScenes.Add<Button>(board.addScoreUI.transform, "Submit");
        submit.onClick.AddPersistentListener(board, "setCurrentName");
        submit.onClick.AddPersistentListener(board, "addScoreEntry");
        UIButton(board.transform, "Close", board, "closeBoard", true);
        g.scoreboard = board;
    }

    static Text Label(Transform parent, string name, string value) {
        var text = GameScenes.Add<Text>(parent, name);
        text.text = value;
        return text;
    }

    static GameObject UIButton(Transform parent, string name, UnityEngine.Object target, string method, bool active) {
        var go = GameScenes.Child(parent, name, active);
        go.AddComponent<Image>().sprite = new Sprite(name);
        go.AddComponent<Button>().onClick.AddPersistentListener(target, method);
        return go;
    }

    // A sprite the player taps (RMonoButton: its release calls method on target).
    static GameObject TapTarget(GameObject root, string name, UnityEngine.Object target, string method, bool active) {
        var go = GameScenes.Child(root.transform, name, active);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        GameScenes.MonoButton(go, target, method);
        return go;
    }
}
