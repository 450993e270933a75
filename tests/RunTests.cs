// Issue 4: the arcade run (MITEVIK.RGame) played with TemplateMinigame rounds in the scene RunScene builds.
using System;
using System.Collections.Generic;
using MITEVIK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;
using Xunit;
using Manager = MITEVIK.MITEVIK;

public class RunTests : EngineTest {
    // A round in play, played out: W win, M two misses, L the lose button, T left to time out.
    static void Play(string moves) {
        foreach (char c in moves) {
            var t = (TemplateMinigame)RunScene.Round();
            Assert.NotNull(t);
            if (c == 'W') Pointer.Click(t.gameObject2);
            if (c == 'M') { Pointer.Click(t.gameObject1); Pointer.Click(t.gameObject3); }
            if (c == 'L') Pointer.Click(t.loseButton);
        }
    }

    static MITEVIK.RGame Load(Dictionary<Stats, int> mods = null, params GameObject[] minigames) {
        RunScene.Register(minigames.Length > 0 ? minigames : new[] { RunScene.Template() });
        if (mods != null) {
            // As RMain hands the equipped tally on before it loads the run.
            Manager.createInstance();
            Manager.instance.modDict = mods;
        }
        Host.LoadSceneNow("RGame");
        return RunScene.Game;
    }

    [Fact]
    public void ArcadeRun_WinsScoreTimesMultiplier_SpeedsUp_GetsHarder_EndsWithCoins() {
        var template = RunScene.Template();
        template.GetComponent<MITEVIK.RMinigame>().tutorialAnimName = "How To";   // no such clip: the first round starts at once
        var g = Load(null, template);
        Play("WWWWWM");
        Assert.NotNull(RunScene.Round());
        // 500 ×3, then ×1.12 after the third win: 560 ×2; the fifth win moves EASY to MEDIUM; two misses take a life.
        Assert.Equal(2620, g.score);
        Assert.Equal(2, g.numLives);
        Assert.Equal(1.12f, Time.timeScale, 3);
        Assert.Equal(1.12f, g.bgmSource.pitch, 3);
        Assert.Equal("x 1.12", g.multiplierValue.text);
        Assert.Equal(Difficulty.MEDIUM, g.difficulty);
        Assert.Equal("2620", g.scoreText.text);
        Assert.Equal("x2", g.heartText.text);
        // The timer counts down into its image (5 s limit at 1.12 speed).
        Host.Run(2.5f);
        Assert.InRange(g.timer.timerImage.fillAmount, 0.3f, 0.6f);
        g.timer.stopTimer();   // stopped and started again while its countdown runs: only the new countdown counts
        g.timer.start();
        Host.Run(2.5f);
        Assert.InRange(g.timer.timerImage.fillAmount, 0.3f, 0.6f);
        Play("L");   // this round times out, then the lose button ends the last life
        Assert.True(RunScene.Over());
        Assert.Equal(0, g.numLives);
        Assert.Equal(8, g.numGamesPlayed);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("104", g.coinText.text);   // 2620 / 25
        Host.Run(3);
        Assert.Null(RunScene.Current);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Modifiers_FromManager_SetLivesSkipSpeedDifficultyAndCoins() {
        var mods = new Dictionary<Stats, int> {
            { Stats.ENERGY, -2 }, { Stats.SLEEP, 1 }, { Stats.MOOD, -5 }, { Stats.BLOOD_PRESSURE, -5 }, { Stats.IMMUNITY, 27 } };
        var g = Load(mods);
        Manager.instance.data.disabledTutorials.Add("Template(Clone)");   // seen, so begin would call main at once
        Host.Frame();
        Assert.Equal(1, g.numLives);
        Assert.Equal("x1", g.heartText.text);
        // SLEEP: the skip button shows during setup; a skip is a win worth 500 and spends the charge.
        Assert.True(Host.RunUntil(() => g.gameSkipButton.activeSelf));
        Pointer.Click(g.gameSkipButton);
        // The skipped round never begins, so the next one ends at its own 5 s limit, on its own handler.
        var next = RunScene.Round();
        float from = Time.time;
        Assert.True(Host.RunUntil(() => next.anim.lastPlayedState == "Lose 2", 10));
        Assert.InRange(Time.time - from, 4.8f, 5.2f);
        Assert.Equal(0, mods[Stats.SLEEP]);
        Assert.Equal(500, g.score);
        // MOOD -5 speeds up and BLOOD_PRESSURE -5 raises difficulty after every game.
        Assert.Equal("x 1.12", g.multiplierValue.text);
        Assert.Equal(Difficulty.MEDIUM, g.difficulty);
        Assert.True(RunScene.Over());
        Host.Run(2);
        // A golden heart (IMMUNITY 27) keeps its value through the win and pays 27, game over adds 500/25, MOOD -5 divides by 6.
        Assert.False(mods.ContainsKey(Stats.IMMUNITY));
        Assert.Equal("7", g.coinText.text);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AdAfterGameOver_FinishedCreditsTheRoll_SkippedOrFailedGivesNothing() {
        var g = Load();
        Play("WLLL");
        Assert.True(RunScene.Over());
        var wallet = Manager.instance.wallet;
        int coins = wallet.coinAmount, gems = wallet.gemAmount;
        foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed }) {
            Advertisement.hostNextResult = result;
            Pointer.Click(g.watchAdButton);
            Host.Run(4);
            Assert.Equal(coins, wallet.coinAmount);
            Assert.Equal(gems, wallet.gemAmount);
            Assert.False(g.bonusObject.activeSelf);
        }
        Advertisement.hostNextResult = ShowResult.Finished;
        Pointer.Click(g.watchAdButton);
        Host.Run(1);
        Assert.False(g.backButton.activeSelf);   // hidden until the roll is credited
        Host.Run(3);
        Assert.Equal(3, Advertisement.showCount);
        Assert.Equal(3, Kochava.standardEvents.FindAll(e => e.eventType == FireEventType.ADVIEW && e.level == "RGame").Count);
        var roll = g.bonusObject.GetComponent<RGameBonusRoll>();
        Assert.True(roll.rarityRolls[0].activeSelf);   // a score of 500 rolls on the COMMON table
        int amount = int.Parse(roll.awardText.text.TrimStart('+'));
        bool isGems = roll.gemAward.activeSelf;
        Assert.Contains(amount, isGems ? new[] { 1, 2, 5, 10 } : new[] { 5, 10, 25, 50 });
        Assert.Equal(coins + (isGems ? 0 : amount), wallet.coinAmount);
        Assert.Equal(gems + (isGems ? amount : 0), wallet.gemAmount);
        Assert.Equal(wallet.coinAmount, Manager.instance.data.coins);
        Assert.Equal("500", g.scoreText.text);
        Assert.True(g.backButton.activeSelf);
        int paid = wallet.coinAmount + wallet.gemAmount;
        Pointer.Click(g.watchAdButton);   // one reward per run
        Host.Run(4);
        Assert.Equal(3, Advertisement.showCount);
        Assert.Equal(paid, wallet.coinAmount + wallet.gemAmount);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TryAgain_ResetsTheRunAndModifiers_AndStartsANewRun() {
        var g = Load(new Dictionary<Stats, int> { { Stats.ENERGY, -2 }, { Stats.BLOOD_PRESSURE, -5 }, { Stats.MOOD, -5 } });
        Play("WL");
        Assert.True(RunScene.Over());
        Assert.Equal(Difficulty.MEDIUM, g.difficulty);
        Assert.Equal("x 1.12", g.multiplierValue.text);
        Host.Run(2);   // MOOD scales the coins last
        Pointer.Click(g.tryAgainButton);
        Assert.Equal(3, Manager.instance.wallet.coinAmount);   // the run's coins are kept: 500 / 25, MOOD -5 divides by 6
        Assert.Equal(3, g.numLives);
        Assert.Equal(0, g.score);
        Assert.Equal(Difficulty.EASY, g.difficulty);
        Assert.Equal("x3", g.heartText.text);
        Assert.Equal("x 1", g.multiplierValue.text);
        Assert.Equal("0", g.scoreText.text);
        Assert.Equal("0", g.coinText.text);
        Assert.False(g.backButton.activeSelf);
        Play("W");
        Assert.NotNull(RunScene.Round());
        // A new run without the modifiers: one win no longer raises the difficulty, and scores at x 1.
        Assert.Equal(500, g.score);
        Assert.Equal(1, g.numGamesPlayed);
        Assert.Equal(Difficulty.EASY, g.difficulty);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void HighScore_EnteredShowsFirst_SurvivesSaveAndLoad_ThenBackToTown() {
        Host.RegisterScene("RMain", () => new GameObject("Town"));   // the hub's own scene is issue M2's
        var g = Load();
        Manager.instance.isGPGSEnabled = true;
        Play("WLLL");
        Assert.True(RunScene.Over());
        Pointer.Click(g.backButton);
        var board = g.scoreboard;
        Assert.True(board.gameObject.activeSelf);
        Assert.True(board.addScoreUI.activeSelf);
        board.nameField.text = "ann";
        Pointer.Click(board.addScoreUI.GetComponentInChildren<UnityEngine.UI.Button>().gameObject);
        Assert.False(board.addScoreUI.activeSelf);
        var rows = board.scoreItemParent.GetComponentsInChildren<RScoreItem>();
        Assert.Equal("ANN", rows[0].nameDisplay.text);
        Assert.Equal("500", rows[0].scoreDisplay.text);
        Assert.Equal("---", rows[1].nameDisplay.text);
        // Score achievements: 500 reaches the beginner and novice tiers.
        var reported = ((Local)Social.Active).reportedProgress;
        Assert.True(reported.ContainsKey("YOUR_LEVEL2_ACHIEVEMENT_ID") && !reported.ContainsKey("YOUR_LEVEL3_ACHIEVEMENT_ID"));
        Pointer.Click(g.tryAgainButton);   // the next run's high score is offered too
        Play("WLLL");
        Assert.True(RunScene.Over());
        Pointer.Click(g.backButton);
        Assert.True(board.addScoreUI.activeSelf);
        Pointer.Click(board.addScoreUI.GetComponentInChildren<UnityEngine.UI.Button>().gameObject);
        Assert.Equal("ANN", rows[1].nameDisplay.text);   // the last name is offered
        Pointer.Click(g.backButton);
        Assert.True(Manager.instance.loadingScreen.activeSelf);
        Assert.True(Host.RunUntil(() => Host.sceneName == "RMain", 5));
        Assert.Equal(40, Manager.instance.wallet.coinAmount);   // 500 / 25 for each run: at try again, and on leaving
        Host.Pause(true);
        var saved = MITEVIK.RPlayerData.loadData();
        Assert.Equal(10, saved.highScores.Count);
        Assert.Equal("ANN", saved.highScores[0].name);
        Assert.Equal(500, saved.highScores[0].score);
        Assert.Equal(40, saved.coins);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void MinigameOpenedAlone_CreatesManagerAndRGame_AndIsPlayedAsTestGame() {
        var template = RunScene.Template();
        var other = RunScene.MinigamePrefab("Other", go => go.AddComponent<MITEVIK.RMinigame>());
        RunScene.Register(other);
        Host.RegisterScene("Template", () => UnityEngine.Object.Instantiate(template).name = "Template");
        Application.isEditor = true;
        try {
            Host.LoadSceneNow("Template");
            var g = RunScene.Game;
            Assert.NotNull(Manager.instance);
            Assert.Equal("RGame(Clone)", g.name);
            Assert.Equal("Template", g.testGame.name);
            Assert.False(g.testGame.activeSelf);
            Play("W");
            var t = RunScene.Round();
            Assert.IsType<TemplateMinigame>(t);
            Assert.Same(g, t.game);
            Assert.Equal(500, g.score);
        } finally {
            Application.isEditor = false;
        }
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Kochava_GetsNoLossEvent_WhenTrackingIsOff() {
        var g = Load(null, MinigamesTwoScenes.ToppingRemoval(40f));
        Manager.instance.isKochavaTracking = false;
        Assert.NotNull(RunScene.Round());
        Assert.True(Host.RunUntil(() => g.numLives == 2, 15));   // the round times out: a loss
        Assert.Empty(Kochava.firedEvents);
        Assert.Empty(Host.exceptions);
    }

    // ---- rules the run rests on ----

    [Fact]
    public void Pick_NeverRepeatsThePreviousTypeWhileItIsInTheDeck_TestGameWinsInEditor() {
        var g = Load(null, RunScene.Template(), RunScene.MinigamePrefab("Other", go => go.AddComponent<MITEVIK.RMinigame>()));
        g.enabled = false;   // no run: the picks below are the only ones
        for (int seed = 0; seed < 10; seed++) {
            UnityEngine.Random.InitState(seed);
            Type last = null;
            for (int i = 0; i < 6; i++) {
                var go = g.instantiateRandomMinigame(last);
                var type = go.GetComponent<MITEVIK.RMinigame>().GetType();
                if (i % 2 == 1) Assert.NotEqual(last, type);   // the deck empties after every second pick
                last = type;
                UnityEngine.Object.Destroy(go);
            }
        }
        g.minigames = new[] { g.minigames[0] };
        Assert.NotNull(g.instantiateRandomMinigame(typeof(TemplateMinigame)));   // one minigame: no endless reroll
        g.testGame = g.minigames[0];
        Application.isEditor = true;
        try {
            g.minigames = new[] { RunScene.MinigamePrefab("Other 2", go => go.AddComponent<MITEVIK.RMinigame>()) };
            Assert.IsType<TemplateMinigame>(g.instantiateRandomMinigame().GetComponent<MITEVIK.RMinigame>());
        } finally {
            Application.isEditor = false;
        }
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BonusRoll_ScoreTiersAndTheirTables() {
        var g = Load();
        g.enabled = false;
        var wallet = Manager.instance.wallet;
        var roll = g.bonusObject.GetComponent<RGameBonusRoll>();
        var gems = new[] { new[] { 1, 2, 5, 10 }, new[] { 5, 10, 15, 20 }, new[] { 10, 20, 30, 40 }, new[] { 20, 40, 60, 80 } };
        var coins = new[] { new[] { 5, 10, 25, 50 }, new[] { 25, 50, 75, 100 }, new[] { 50, 100, 175, 250 }, new[] { 200, 300, 400, 500 } };
        int[] scores = { 0, 1499, 1500, 3499, 3500, 5999, 6000, 90000 };
        int[] tiers = { 0, 0, 1, 1, 2, 2, 3, 3 };
        for (int i = 0; i < scores.Length; i++) {
            UnityEngine.Random.InitState(i);
            int c = wallet.coinAmount, gm = wallet.gemAmount;
            g.score = scores[i];
            g.gameBonusRoll();
            Host.Run(3);
            for (int r = 0; r < 4; r++) Assert.Equal(r == tiers[i], roll.rarityRolls[r].activeSelf);
            int amount = int.Parse(roll.awardText.text.TrimStart('+'));
            bool isGems = wallet.gemAmount != gm;
            Assert.Contains(amount, (isGems ? gems : coins)[tiers[i]]);
            Assert.Equal(isGems ? c : c + amount, wallet.coinAmount);
            Assert.Equal(isGems ? gm + amount : gm, wallet.gemAmount);
        }
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Scoreboard_SortsHighestThenNewest_QualifiesTies_CutsTheLowest() {
        var g = Load();
        g.enabled = false;
        RScoreDataSim sim = null;
        Host.BuildScene(() => {
            sim = new GameObject("Score Sim").AddComponent<RScoreDataSim>();
            sim.names = new[] { "amy", "bo", "cy", "di", "ed", "fy", "gus", "hal", "ivy", "jo" };
            sim.scores = new[] { 300, 900, 300, 100, 700, 50, 800, 200, 600, 400 };
            sim.dates = new[] { "2020-01-01", "2020-01-02", "2020-01-03", "2020-01-04", "2020-01-05",
                                "2020-01-06", "2020-01-07", "2020-01-08", "2020-01-09", "2020-01-10" };
        });
        Manager.instance.data.highScores = sim.scoreEntries;   // as loaded from a save
        var board = g.scoreboard;
        board.Start();
        var rows = board.scoreItemParent.GetComponentsInChildren<RScoreItem>();
        Assert.Equal(new[] { "bo", "gus", "ed", "ivy", "jo", "cy", "amy", "hal", "di", "fy" },
                     Array.ConvertAll(rows, r => r.nameDisplay.text));   // 300s: newer "cy" first
        Assert.False(board.checkScores(0));
        Assert.False(board.checkScores(49));
        Assert.True(board.checkScores(50));
        board.addScorePrompt();
        Assert.Equal("jo", board.nameField.text);   // the newest entry's name is offered
        board.nameField.text = "kim";
        board.setCurrentName();
        board.addScoreEntry();
        Assert.Equal(10, sim.scoreEntries.Count);
        Assert.DoesNotContain(sim.scoreEntries, e => e.name == "fy");
        Assert.Equal("KIM", rows[9].nameDisplay.text);   // the tie took the lowest entry's place
        Assert.Equal("50", rows[9].scoreDisplay.text);
        Assert.Empty(Host.exceptions);
    }
}
