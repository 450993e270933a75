// The older global-namespace generation (jobs G1–G13) and the components nothing references, run through their own scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GlobalScenes;
using static GlobalGenScenes;
using Object = UnityEngine.Object;

public class GlobalGenTests : EngineTest {
    /// <summary>
    /// Fails with the path as the message when the click does not land, then runs one frame so
    /// whatever the click starts gets a frame to take effect.
    /// </summary>
    static void Click(string path) {
        Assert.True(Pointer.Click(Find(path).gameObject), path);
        Host.Frame();
    }

    // Waits for the run's next minigame, then plays it with the example's mouse rules.
    static void Round(RGame g, bool win) {
        // Waits up to 30 for a minigame that is running. A win is a right tap, which toggles
        // success on (see G6), before the left tap that ends the round; a loss is the left tap
        // alone.
        Assert.True(Host.RunUntil(() => g.currentMinigame != null && g.currentMinigame.isRunning, 30));
        if (win) Tap(1);
        Tap(0);
    }

    /// <summary>
    /// Registers the assets and a run whose only minigame is game, then creates RPizzacade. A named
    /// mod is instantiated and marked DontDestroyOnLoad so it survives the load of RGame, then
    /// equipped. One frame after the load lets the run become currentLevel before the cast.
    /// </summary>
    static RGame StartRun(RMinigame game, string mod = null) {
        RegisterResources();
        RegisterRun(game);
        RPizzacade.createInstance();
        if (mod != null) {
            var m = Object.Instantiate(ModLibrary.getModObjectByName(mod));
            Object.DontDestroyOnLoad(m);
            RPizzacade.instance.equippedMod = m.GetComponent<RModifier>();
        }
        Host.LoadSceneNow("RGame");
        Host.Frame();
        return (RGame)RPizzacade.instance.currentLevel;
    }

    /// <summary>
    /// The argument is ignored, so every call returns the same file under the current persistent
    /// data path.
    /// </summary>
    static string Alpha(string path) => Application.persistentDataPath + "/alpha";

    [Fact]
    public void G1_SplashFadesMaskThenReachesHubWithRPizzacadeKept() {
        RegisterResources();
        RegisterSplash();
        RegisterHub(new string[0]);
        // The tutorial is turned off in the saved data so the hub opens without the dialogue that
        // G3 exercises.
        Save(d => d.isTutorialMode = false);
        Host.LoadSceneNow("Splash");
        Host.Frame();
        var pz = RPizzacade.instance;
        var mask = Find("Init/Mask").GetComponent<Image>();
        Assert.IsType<RInitManager>(pz.currentLevel);
        Host.Run(1.05f);
        // At 1.05 s the splash mask is fully opaque.
        Assert.Equal(1f, mask.color.a);
        Assert.True(Host.RunUntil(() => Host.sceneName == "RMain", 3f));
        // Together with the 3f limit, this pins the hub's arrival to between 2.9 s and about 3 s
        // of game time.
        Assert.True(Time.time > 2.9f);
        Host.Run(1.1f);
        Assert.Same(pz, RPizzacade.instance);
        Assert.IsType<RMain>(pz.currentLevel);
        // After 1.1 s more, the curtain has faded back to clear, and the same RPizzacade still
        // runs the hub.
        Assert.Equal(0f, pz.curtain.GetComponent<Image>().color.a);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void G2_HubOpenedAloneShowsOneBuildingPerFiveCardsAndOwnedLegendary() {
        RegisterResources();
        RegisterHub(new string[0], "Card18", "Card19");
        Save(d => {
            d.isTutorialMode = false;
            // Twelve commons at one building per five cards gives 12 / 5 = 2 generic buildings.
            // Card18, owned as a legendary, shows its own wrap, while Card19 stays hidden.
            for (int i = 0; i < 12; i++) d.addCard("Common", "Card" + i);
            d.addCard("Legendary", "Card18");
        });
        Host.LoadSceneNow("RMain");
        Host.Frame();
        var data = RPizzacade.instance.gameData;
        Assert.IsType<RMain>(RPizzacade.instance.currentLevel);
        Assert.False(Find("RMain/Store").gameObject.activeSelf);
        Assert.True(Find("RMain/Gallery").gameObject.activeSelf);
        var generic = Find("RMain/Generic");
        var spawners = generic.GetComponentsInChildren<BuildingSpawner>();
        Assert.Equal(new[] { "Building1", "Building0" }, spawners.Select(s => s.transform.GetChild(0).name));
        Assert.False(Child(generic, "Building2").gameObject.activeSelf);
        Assert.Equal(2, data.genericBuildings);
        Assert.True(Find("RMain/Legendary/WrapCard18/Card18").gameObject.activeSelf);
        Assert.False(Find("RMain/Legendary/WrapCard19/Card19").gameObject.activeSelf);
        // The legendary building is recorded as unlocked, which is what lets the next visit skip
        // its animation.
        Assert.Equal(new[] { "Card18" }, data.unlockedBuildings);
        // The next visit neither animates the same buildings nor the legendary one again.
        Host.LoadSceneNow("RMain");
        Host.Frame();
        Assert.Empty(Find("RMain/Generic").GetComponentsInChildren<BuildingSpawner>());
        Assert.True(Find("RMain/Legendary/WrapCard18").GetComponent<Animator>().stopped);
        // 25 cards would unlock five buildings; the hub has four.
        for (int i = 12; i < 24; i++) data.addCard("Common", "Card" + i);
        Host.LoadSceneNow("RMain");
        Host.Frame();
        Assert.Equal(4, data.genericBuildings);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void G3_TutorialTypesEachLineAndWaitsForAClick() {
        RegisterResources();
        RegisterHub(new[] { "Hi there", "Bye" });
        Host.LoadSceneNow("RMain");
        Host.Frame();
        var dialogue = Find("RMain/Dialogue").gameObject;
        var text = Find("RMain/Dialogue/Text").GetComponent<Text>();
        Assert.True(dialogue.activeSelf);
        Host.Run(0.05f);
        // At 0.05 s the line is still being typed; by 1.05 s it is complete, and only a tap moves
        // on to the next line.
        Assert.NotEqual("Hi there", text.text);
        Host.Run(1f);
        Assert.Equal("Hi there", text.text);
        Tap(0);
        Host.Run(0.5f);
        Assert.Equal("Bye", text.text);
        Tap(0);
        Host.Run(0.1f);
        // The tap after the last line closes the dialogue instead of typing further.
        Assert.False(dialogue.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void G4_ModPickerEquipsOneModAndStartGameCarriesItIntoTheRun() {
        RegisterResources();
        RegisterHub(new string[0]);
        RegisterRun(ExamplePrefab(100));
        // Two owned mods give two entries in the picker, one per mod name.
        Save(d => { d.isTutorialMode = false; d.addMod("DoubleScore"); d.addMod("ExtraLife"); });
        Host.LoadSceneNow("RMain");
        Host.Frame();
        var hub = (RMain)RPizzacade.instance.currentLevel;
        Assert.Equal(2, hub.modContentHolder.childCount);
        Click("RMain/Game");
        Assert.True(hub.modUI.activeSelf);
        // While the picker is open, the Game button is not interactable, so it cannot be pressed a
        // second time.
        Assert.False(hub.game.interactable);
        Click("RMain/ModUI/ModContent/ExtraLife(Clone)");
        Click("RMain/ModUI/ModContent/DoubleScore(Clone)");
        // Picking DoubleScore after ExtraLife replaces it: only the last pick is equipped, and the
        // unequipped entry is dimmed to 0.75 alpha.
        Assert.Equal(ModifierType.SCORE_UP, hub.equippedMod.type);
        Assert.Equal(0.75f, Find("RMain/ModUI/ModContent/ExtraLife(Clone)").GetComponent<Image>().color.a);
        Click("RMain/ModUI/Play");
        Assert.True(hub.loadingScreen.activeSelf);
        Assert.True(Host.RunUntil(() => Host.sceneName == "RGame", 6f));
        Host.Frame();
        var run = (RGame)RPizzacade.instance.currentLevel;
        // The equipped DoubleScore reaches the run as a single base multiplier of 2. Lives stay at
        // the default 3, and hasPlayedGame is set on the way in.
        Assert.Equal(new List<int> { 2 }, run.baseMultipliers);
        Assert.Equal(3, run.lives);
        Assert.True(RPizzacade.instance.gameData.hasPlayedGame);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void G5_RunWithScoreUpDoublesRoundScoresSpeedsUpAndPaysCoins() {
        var g = StartRun(ExamplePrefab(100), "DoubleScore");
        Round(g, true);
        // Each round adds the prefab's 100 times the multiplier of 2, so one round gives 200.
        Assert.True(Host.RunUntil(() => g.score == 200, 10));
        Assert.Equal(3, g.lives);
        // Lost rounds still add their points. Four rounds give 4 × 200 = 800, and three losses
        // take lives from 3 to 0, which brings up the revive offer.
        for (int i = 0; i < 3; i++) Round(g, false);
        Assert.True(Host.RunUntil(() => g.adObject.activeSelf, 20));
        Assert.Equal(0, g.lives);
        Assert.Equal(800, g.score);
        // The coin payout here is one coin per 100 points, 800 → 8, matching G8's 300 → 3. After
        // these four rounds the speed-up leaves timeScale at 1.1.
        Assert.Equal(8, RPizzacade.instance.gameData.coins);
        Assert.Equal(1.1f, Time.timeScale, 3);
        Assert.Empty(Host.exceptions);
    }

    [Theory]
    [InlineData("ExtraLife", 4, 0)]
    [InlineData("Gamble", 2, 1)]
    public void ApplyModChangesLivesAndMultipliers(string mod, int lives, int multipliers) {
        var g = StartRun(ExamplePrefab(100), mod);
        // ExtraLife makes 4 lives and adds no multiplier; Gamble makes 2 lives and adds one
        // multiplier. The life icons under lifeField match the lives.
        Assert.Equal(lives, g.lives);
        Assert.Equal(lives, g.lifeField.transform.childCount);
        Assert.Equal(multipliers, g.baseMultipliers.Count);
        // The comparison uses == null and not Assert.Null, because Unity's overloaded == reports a
        // destroyed object as null while the reference itself is not.
        Assert.True(RPizzacade.instance.equippedMod == null);   // applied and destroyed
    }

    [Fact]
    public void G6_ExampleRoundRightClickTogglesSuccessLeftClickEnds() {
        var g = StartRun(ExamplePrefab(50));
        Assert.True(Host.RunUntil(() => g.currentMinigame != null && g.currentMinigame.isRunning));
        var m = g.currentMinigame;
        Tap(1);
        Tap(1);
        Tap(1);
        // Three right taps toggle success false → true → false → true; the middle toggle is the
        // one that logs "isSuccess = False".
        Assert.True(m.isSuccess);
        Assert.Contains("isSuccess = False", Host.log);
        Tap(0);
        Assert.False(m.isRunning);
        // A won round adds its 50 points and keeps all 3 lives, and it counts as one game played.
        Assert.True(Host.RunUntil(() => g.score == 50, 10));
        Assert.Equal(3, g.lives);
        Assert.Equal(1, g.totalGamesPlayed);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// InitFoodGrab fires at 0.1 s and IntroEnd at 0.5 s of the intro, and endMiniGame fires at the
    /// end of the second clip. The tests wait 0.6 or 0.7 s for these events before foods can be
    /// used.
    /// </summary>
    static AnimationClip[] FoodGrabClips() {
        return new[] {
            new AnimationClip("FoodGrabIntro", 1f, new AnimationEvent(0.1f, "InitFoodGrab"), new AnimationEvent(0.5f, "IntroEnd")),
            new AnimationClip("FoodGrabEnd", 1f, new AnimationEvent(1f, "endMiniGame")),
        };
    }

    static FoodGrab FoodGrabPrefab() {
        var foods = new List<FoodGrabPawn>();
        // One food prefab per FoodEffect value from 0 to 6. Each is healthy, has a kinematic 0.8
        // box, and has a draggable that shares the pawn's animator; the food's own controller
        // starts disabled.
        for (int e = 0; e < 7; e++) {
            foods.Add(Host.Prefab("Food" + e, p => {
                var pawn = p.AddComponent<FoodGrabPawn>();
                pawn.foodEffect = new[] { (FoodEffect)e };
                pawn.isHealthy = true;
                pawn.animator = p.AddComponent<Animator>();
                pawn.foodSprite = p.AddComponent<SpriteRenderer>();
                MinigamesTwoScenes.Kinematic(p);
                MinigamesTwoScenes.Box(p, 0.8f, 0.8f);
                pawn.controller = p.AddComponent<FoodGrabController>();
                pawn.controller.animator = pawn.animator;
                pawn.controller.enabled = false;
                var drag = p.AddComponent<FoodGrabDraggable>();
                drag.animator = pawn.animator;
                drag.pawn = pawn;
            }).GetComponent<FoodGrabPawn>());
        }
        var splat = Host.Prefab("Splat", p => p.AddComponent<SpriteRenderer>());
        return Host.Prefab("FoodGrab", p => {
            var fg = p.AddComponent<FoodGrab>();
            fg.timeLimit = 2f;
            fg.totalFoodsToSpawn = 3;
            fg.scorePerFood = 100;
            fg.masterFoodList = foods;
            var goals = new FoodGrabGoal[2];
            for (int i = 0; i < 2; i++) {
                // The two goals sit at x = 6·0 − 3 = −3 and x = 6·1 − 3 = 3, both at y = −3, each
                // with a 1.6 box, so the drags below can aim at their positions.
                goals[i] = Ui<FoodGrabGoal>("Goal" + (i + 1), p.transform);
                goals[i].transform.position = new Vector3(6 * i - 3, -3, 0);
                goals[i].title = Ui<TextMeshPro>("Title", goals[i].transform);
                goals[i].foodGrabManager = fg;
                goals[i].splatFx = splat;
                MinigamesTwoScenes.Box(goals[i].gameObject, 1.6f, 1.6f, true);
            }
            fg.goal1 = goals[0];
            fg.goal2 = goals[1];
            Transform[] slots = new Transform[3];
            // Cat1, Cat2 and Spawn each get three slots at x −1, 0 and 1, on rows y = 0, 1 and 2.
            for (int i = 0; i < 3; i++) {
                slots[i] = Go(new[] { "Cat1", "Cat2", "Spawn" }[i], p.transform).transform;
                for (int k = 0; k < 3; k++) Go("Slot" + k, slots[i]).transform.position = new Vector3(k - 1, i, 0);
            }
            fg.category1Master = slots[0];
            fg.category2Master = slots[1];
            fg.spawnParent = slots[2];
            fg.foodCountUI = Ui<Text>("Count", p.transform);
            fg.endMessage = Ui<Text>("End", p.transform);
            fg.category1Text = Ui<TextMesh>("Cat1Text", p.transform);
            fg.category2Text = Ui<TextMesh>("Cat2Text", p.transform);
            fg.animator = p.AddComponent<Animator>();
            // FoodGrabIntro is the default state, so the intro clip, and with it the setup events,
            // runs as soon as the minigame starts.
            fg.animator.runtimeAnimatorController = new RuntimeAnimatorController(FoodGrabClips()) { defaultState = "FoodGrabIntro" };
        }).GetComponent<FoodGrab>();
    }

    [Fact]
    public void G7_FoodGrabRoundSetsUpItsCategoriesThenTimesOutAsALoss() {
        UnityEngine.Random.InitState(4);   // draws the last effect, StressRelief, and spawns food for goal 2
        var g = StartRun(FoodGrabPrefab());
        Host.Frame();
        var fg = (FoodGrab)g.currentMinigame;
        Assert.Contains(FoodEffect.StressRelief, new[] { fg.goal1.targetEffect, fg.goal2.targetEffect });
        Assert.NotEqual(fg.goal1.targetEffect, fg.goal2.targetEffect);
        Assert.Equal(fg.goal1.targetEffect.ToString(), fg.category1Text.text);
        // The two target effects differ, and each goal's effect name is shown both in its category
        // text and on its goal's title.
        Assert.Equal(fg.goal2.targetEffect.ToString(), fg.goal2.title.text);
        Assert.Equal(4, fg.category1Master.childCount);
        Assert.Equal(2, fg.masterSpawnList.Count);
        Host.Run(0.6f);
        // Past IntroEnd, the spawn parent holds its 3 slots plus the 3 foods of totalFoodsToSpawn,
        // and at least one of them belongs to goal 2.
        Assert.Equal(6, fg.spawnParent.childCount);
        Assert.Contains(fg.spawnParent.GetComponentsInChildren<FoodGrabPawn>(), f => f.foodEffect.Contains(fg.goal2.targetEffect));
        Assert.True(fg.goal1.isEnabled && fg.goal2.isEnabled);
        // After setup the category holder has been destroyed, which Unity's == reports as null.
        Assert.True(fg.category1Master == null);
        // With timeLimit 2 and no food sorted, the round ends as a loss within 3 s. It force-stops
        // the run's timer, and a life is lost.
        Assert.True(Host.RunUntil(() => fg.endMessage.text == "Maybe Next Time!", 3));
        Assert.True(g.timer.forceStop);
        Assert.True(Host.RunUntil(() => g.lives == 2, 3));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void G7_FoodGrabFoodsSortedOntoTheirCategoriesWin_OneOnTheWrongGoalLoses() {
        var g = StartRun(FoodGrabPrefab());
        Host.Run(0.7f);
        var fg = (FoodGrab)g.currentMinigame;
        foreach (var f in fg.spawnParent.GetComponentsInChildren<FoodGrabPawn>())
            DragTo(f, (f.foodEffect.Contains(fg.goal1.targetEffect) ? fg.goal1 : fg.goal2).transform.position);
        Assert.Equal("Good Sorting!", fg.endMessage.text);
        Assert.True(fg.isSuccess);
        // Three right sorts at scorePerFood 100 give 300 points, and the counter falls to "0".
        Assert.Equal(300, fg.score);
        Assert.Equal("0", fg.foodCountUI.text);
        // Waits for a new FoodGrab instance, not just for the old one to end.
        Assert.True(Host.RunUntil(() => g.currentMinigame != fg && g.currentMinigame != null, 20));
        Assert.Equal(3, g.lives);
        var next = (FoodGrab)g.currentMinigame;
        Host.Run(0.7f);
        var food = next.spawnParent.GetComponentInChildren<FoodGrabPawn>();
        // One food dropped on the wrong goal is still marked sorted, but it ends the round as a
        // loss and costs a life.
        DragTo(food, (food.foodEffect.Contains(next.goal1.targetEffect) ? next.goal2 : next.goal1).transform.position);
        Assert.Equal("Maybe Next Time!", next.endMessage.text);
        Assert.True(food.isSorted);
        Assert.True(Host.RunUntil(() => g.lives == 2, 5));
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Three lost rounds of the example minigame end the lives, and the run stops at the revive
    /// offer.
    /// </summary>
    static RGame RunToResult(int score) {
        var g = StartRun(ExamplePrefab(score));
        for (int i = 0; i < 3; i++) Round(g, false);
        Assert.True(Host.RunUntil(() => g.adObject.activeSelf, 20));
        return g;
    }

    [Fact]
    public void G8_FinishedAdRevivesOnceWithOneLifeAndTheScoreKept() {
        var g = RunToResult(100);
        // Three rounds of 100 points give 300 points and 3 coins before the offer is answered.
        Assert.Equal(3, RPizzacade.instance.gameData.coins);
        Click("RGame/Ad/Yes");
        // A finished ad restores one life, hides the offer, keeps the 300 points and counts one
        // shown ad.
        Assert.True(Host.RunUntil(() => g.lives == 1, 1));
        Assert.False(g.adObject.activeSelf);
        Assert.Equal(300, g.score);
        Assert.Equal(1, Advertisement.showCount);
        Round(g, false);
        // The next loss goes straight to the results screen with no second offer. Coins total 4
        // for 400 points, not 3 + 4.
        Assert.True(Host.RunUntil(() => g.tryAgainButton.enabled, 20));
        Assert.Equal(400, g.score);
        Assert.Equal(4, RPizzacade.instance.gameData.coins);   // the kept 300 points were paid once
        Assert.False(g.adObject.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SkippedAdDoesNotReviveAndNoHidesTheOffer() {
        var g = RunToResult(100);
        Advertisement.hostNextResult = ShowResult.Skipped;
        Click("RGame/Ad/Yes");
        Host.Run(0.5f);
        // A skipped ad leaves lives at 0 and keeps the offer open; only No hides it.
        Assert.Equal(0, g.lives);
        Assert.True(g.adObject.activeSelf);
        Click("RGame/Ad/No");
        Assert.False(g.adObject.activeSelf);
    }

    [Fact]
    public void G9_MenuButtonAfterTheRunReturnsToTheHub() {
        var g = RunToResult(100);
        // The hub is registered only now so the menu button has a scene to load, and the tutorial
        // is turned off on the live data because nothing reloads it from disk.
        RegisterHub(new string[0]);
        RPizzacade.instance.gameData.isTutorialMode = false;
        var pz = RPizzacade.instance;
        Click("RGame/Results/Menu");
        Assert.True(g.loadingScreen.activeSelf);
        Assert.True(Host.RunUntil(() => Host.sceneName == "RMain", 4));
        Host.Frame();
        // The same RPizzacade carries over from the run to the hub.
        Assert.Same(pz, RPizzacade.instance);
        Assert.IsType<RMain>(pz.currentLevel);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void G10_StoreFeaturesTenCardsAndSellsOneForGems() {
        RegisterResources();
        RegisterStore();
        Save(d => d.gems = 25);
        Host.LoadSceneNow("RStore");
        Host.Frame();
        var data = RPizzacade.instance.gameData;
        Assert.Equal(10, data.featuredCardList.Distinct().Count());
        // The next rotation is set about ten minutes ahead; the range allows for the time the test
        // itself takes.
        Assert.InRange((data.nextSwitchDate - DateTime.Now).TotalMinutes, 9.9, 10.01);
        var content = Find("RStore/Content");
        Assert.Equal(10, content.childCount);
        // Instantiated cards carry a "(Clone)" suffix, which is stripped to get the card name that
        // hasCard expects.
        string card = content.GetChild(0).name.Replace("(Clone)", "");
        Assert.True(Pointer.Click(content.GetChild(0).gameObject));
        Assert.True(Find("RStore/Purchase").gameObject.activeSelf);
        Click("RStore/Purchase/Confirm");
        // The card costs 10 of the 25 gems. It is then owned, shown once in the award holder, and
        // dropped from the shop, leaving 9 of 10.
        Assert.Equal(15, data.gems);
        Assert.True(data.hasCard(card));
        Assert.Equal(1, Find("RStore/Awarded/Holder").childCount);
        Click("RStore/Awarded/Ok");
        Assert.False(Find("RStore/Awarded").gameObject.activeSelf);
        Assert.Equal(9, content.childCount);
        Assert.Equal("15", Find("RStore/Gems").GetComponent<Text>().text);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void G10_AfterADrawTheShopLeavesOutCardsThePlayerOwns() {
        RegisterResources();
        RegisterStore();
        // Eight commons and four uncommons are owned before the draw.
        Save(d => { for (int i = 0; i < 12; i++) d.addCard(i < 8 ? "Common" : "Uncommon", "Card" + i); });
        Host.LoadSceneNow("RStore");
        Host.Frame();
        var data = RPizzacade.instance.gameData;
        var shown = Find("RStore/Content").Cast<Transform>().Select(c => c.name.Replace("(Clone)", ""));
        // The shop shows the featured list minus the owned cards, in the featured order.
        Assert.Equal(data.featuredCardList.Where(c => !data.hasCard(c)), shown);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void FeaturedCardsStayUntilTheTenMinutesPassThenRotateToOthers() {
        RegisterResources();
        RegisterStore();
        var first = Enumerable.Range(0, 10).Select(i => "Card" + i).ToList();
        // A saved list whose switch time is 5 minutes away must be kept as it is and shown in that
        // order.
        Save(d => { d.featuredCardList = new List<string>(first); d.nextSwitchDate = DateTime.Now.AddMinutes(5); });
        Host.LoadSceneNow("RStore");
        Host.Frame();
        var data = RPizzacade.instance.gameData;
        Assert.Equal(first, data.featuredCardList);
        Assert.Equal(first, Enumerable.Range(0, 10).Select(i => Find("RStore/Content").GetChild(i).name.Replace("(Clone)", "")));
        // Moving the switch time one second into the past makes the next visit draw ten new
        // distinct cards, none of them from the first ten, and set a new date about ten minutes
        // ahead.
        data.nextSwitchDate = DateTime.Now.AddSeconds(-1);
        Host.LoadSceneNow("RStore");
        Host.Frame();
        Assert.Empty(data.featuredCardList.Intersect(first));
        Assert.Equal(10, data.featuredCardList.Distinct().Count());
        Assert.InRange((data.nextSwitchDate - DateTime.Now).TotalMinutes, 9.9, 10.01);
    }

    /// <summary>
    /// Counts awards for a save that starts with no cards, no mods and no gems. A gem pack counts
    /// as one item, however many gems it gives.
    /// </summary>
    static int Items(RPlayerData d) => d.getOwnedCards().Count + d.mods.Values.Sum() + (d.gems > 0 ? 1 : 0);

    [Fact]
    public void G11_LotterySpendTakesTheCoinsAndAwardsOneItem() {
        RegisterResources();
        RegisterStore();
        Save(d => d.coins = 100);
        Host.LoadSceneNow("RStore");
        Host.Frame();
        var store = (RStore)RPizzacade.instance.currentLevel;
        var data = RPizzacade.instance.gameData;
        store.slider.value = 50;   // the player moves the spend slider
        Assert.Equal("50", store.sliderFeedback.text);
        Click("RStore/Lottery");
        // The lottery spends the slider's 50 coins, 100 → 50, and awards exactly one item into the
        // holder.
        Assert.Equal(50, data.coins);
        Assert.Equal(1, Items(data));
        Assert.Equal(1, Find("RStore/Awarded/Holder").childCount);
        Click("RStore/Awarded/Ok");
        // Ok clears the award holder.
        Assert.Equal(0, Find("RStore/Awarded/Holder").childCount);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LotterySplitsCardsModsAndGemPacksSixtyThirtyTenAndRefusesAShortPurse() {
        RegisterResources();
        RegisterStore();
        Save(d => d.coins = 4);
        Host.LoadSceneNow("RStore");
        Host.Frame();
        var store = (RStore)RPizzacade.instance.currentLevel;
        var data = RPizzacade.instance.gameData;
        // With only 4 coins the play is refused: coins stay at 4, and nothing is awarded.
        store.playLottery();
        Assert.Equal(4, data.coins);
        Assert.Equal(0, Items(data));
        data.coins = 100000;
        // A fixed seed makes the 400 draws repeatable.
        UnityEngine.Random.InitState(7);
        var holder = Find("RStore/Awarded/Holder");
        int cards = 0, mods = 0, packs = 0;
        for (int i = 0; i < 400; i++) {
            store.playLottery();
            // Awards pile up in the holder because Ok is never pressed, so the last child is
            // always the newest award.
            var award = holder.GetChild(holder.childCount - 1);
            if (award.GetComponent<Card>() != null) cards++;
            else if (award.GetComponent<RModifier>() != null) mods++;
            else if (award.GetComponent<GemPack>() != null) packs++;
        }
        // Each play costs 5 coins: 400 × 5 = 2000 taken. The ranges sit around 60/30/10 percent of
        // 400, which is 240, 120 and 40.
        Assert.Equal(100000 - 400 * 5, data.coins);
        Assert.InRange(cards, 200, 280);
        Assert.InRange(mods, 90, 150);
        Assert.InRange(packs, 20, 60);
        // Every mod won goes into the player's mod counts.
        Assert.Equal(mods, data.mods.Values.Sum());
    }

    [Fact]
    public void G12_GalleryShowsOwnedCardsAsButtonsOthersAsSilhouettes() {
        RegisterResources();
        RegisterHub(new string[0]);
        RegisterGallery();
        Save(d => { d.isTutorialMode = false; d.addCard("Common", "Card0"); d.addCard("Common", "Card1"); });
        Host.LoadSceneNow("RMain");
        Host.Frame();
        Click("RMain/Gallery");
        Assert.Equal("RGallery", Host.sceneName);
        // All 20 cards are listed. Owned cards get a button and a white outline; unowned ones get
        // no button and a black outline.
        Assert.Equal(20, Find("RGallery/Content").childCount);
        Assert.NotNull(Find("RGallery/Content/Card0(Clone)").GetComponent<Button>());
        Assert.Equal(Color.white, Find("RGallery/Content/Card0(Clone)/Layout/Outline").GetComponent<Image>().color);
        Assert.Null(Find("RGallery/Content/Card5(Clone)").GetComponent<Button>());
        Assert.Equal(Color.black, Find("RGallery/Content/Card5(Clone)/Layout/Outline").GetComponent<Image>().color);
        Click("RGallery/Content/Card0(Clone)");
        Click("RGallery/Content/Card1(Clone)");
        var view = Find("RGallery/CardView");
        // Opening Card1 after Card0 leaves a single card in the view, so a new pick replaces the
        // old one. The shown card is a clone of the listed clone, hence the double suffix.
        Assert.Equal(1, view.childCount);
        Click("RGallery/CardView/Card1(Clone)(Clone)");
        Assert.Equal(0, view.childCount);
        Click("RGallery/Town");
        Assert.Equal("RMain", Host.sceneName);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void G13_SavesOnPauseAndQuitAndFourFingerResetSavesFreshData() {
        // The save is written before RPizzacade starts, so createInstance loads 500 coins.
        Save(d => d.coins = 500);
        RegisterResources();
        RPizzacade.createInstance();
        var pz = RPizzacade.instance;
        Assert.Equal(500, pz.gameData.coins);
        pz.gameData.coins = 40;
        Host.Pause(true);
        Assert.Equal(40, RPlayerData.loadData().coins);
        pz.gameData.coins = 41;
        Host.Pause(false);
        // Pausing saves 40, resuming saves nothing (the file still holds 40 after the change to
        // 41), and quitting saves 41.
        Assert.Equal(40, RPlayerData.loadData().coins);
        Host.Quit();
        Assert.Equal(41, RPlayerData.loadData().coins);
        // Four touches beginning in the same frame reset the live data to 0 coins, and the next
        // pause writes that reset data.
        Input.SetTouches(Enumerable.Repeat(new Touch { phase = TouchPhase.Began }, 4).ToArray());
        Host.Frame();
        Assert.Equal(0, pz.gameData.coins);
        Host.Pause(true);
        Assert.Equal(0, RPlayerData.loadData().coins);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void DebugModeWipesTheSaveAndSkipsTheTutorial() {
        Save(d => d.coins = 500);
        RegisterResources(isDebug: true);
        RPizzacade.createInstance();
        // In debug mode the saved 500 coins are discarded, the tutorial is off, and no file is
        // left at the Alpha path.
        Assert.Equal(0, RPizzacade.instance.gameData.coins);
        Assert.False(RPizzacade.instance.gameData.isTutorialMode);
        Assert.False(File.Exists(Alpha(null)));
    }

    [Fact]
    public void GameDataSavesOnEveryCoinChangeAndItsBinderRefusesAForeignType() {
        var d = new RGameData();
        // The coins are saved by giveCoins itself, with no explicit save, so loadData returns 7.
        // Taking 8 of 7 fails and leaves the 7.
        d.giveCoins(7);
        Assert.False(d.takeCoins(8));
        d.removeMod("DoubleScore");
        // Removing a mod that was never added, then adding it once, ends at a count of 1.
        d.addMod("DoubleScore");
        var back = RGameData.loadData();
        Assert.Equal(7, back.coins);
        Assert.Equal(1, back.modInventory["DoubleScore"]);
#pragma warning disable SYSLIB0011
        // A List of Version written straight to the Alpha file must be refused by the loader with
        // a SerializationException.
        using (var f = File.Create(Alpha(null))) new BinaryFormatter().Serialize(f, new List<Version> { new Version(1, 0) });
#pragma warning restore SYSLIB0011
        Assert.Throws<SerializationException>(() => RGameData.loadData());
    }

    // ---- parts the MITEVIK minigames and Checkout use ----

    [Fact]
    public void CheckoutFoodTappedRidesOn_DroppedFoodRidesToItsConveyorsEnd() {
        var food = MinigamesTwoScenes.Checkout(out _, out _);
        // Tapping the food keeps it riding right. Dropped at (0, 4) and given 1.5 s, it ends at x
        // = 3, the end of its conveyor.
        Host.Run(0.5f);
        float x = food.transform.position.x;
        Pointer.Click(food.gameObject, MinigamesTwoScenes.ScreenAt(food.transform.position));
        Host.Run(0.5f);
        Assert.True(food.transform.position.x > x);
        DragTo(food, new Vector3(0f, 4f, 0f));
        Host.Run(1.5f);
        Assert.Equal(3f, food.transform.position.x, 3);
    }

    [Fact]
    public void PizzaRaceTapAfterASwipeMovesTowardItsScreenSide() {
        var r = RunScene.Play<MITEVIK.PizzaRace>(MinigamesOneScenes.PizzaRace());
        // All touches share y 900. A swipe from 540 to 740 is followed by a separate tap at x 100,
        // and the player is expected back at Center.
        foreach (var (x, phase) in new[] { (540f, TouchPhase.Began), (740f, TouchPhase.Moved), (740f, TouchPhase.Ended),
                (100f, TouchPhase.Began), (100f, TouchPhase.Ended) }) {
            Input.SetTouches(new Touch { position = new Vector2(x, 900f), phase = phase });
            Host.Frame();
        }
        Assert.Equal(PizzaRacePlayer.Position.Center, r.player.GetComponent<PizzaRacePlayer>().playerPos);
    }

    [Fact]
    public void SkyDiversLossShakesTheCameraAroundWhereItStands() {
        var sd = RunScene.Play<MITEVIK.SkyDivers>(MinigamesTwoScenes.SkyDivers(FoodType.Vegetable));
        var cam = sd.camShake.transform;
        // The camera is moved to (4, 2) before the loss, so the shake must stay within 0.1 of that
        // point while moving it off y = 2.
        cam.position = new Vector3(4f, 2f, -10f);
        Assert.True(Host.RunUntil(() => !sd._isRunning, 10f));
        Assert.False(sd.isWin);
        Assert.InRange(cam.position.x, 3.9f, 4.1f);
        Assert.InRange(cam.position.y, 1.9f, 2.1f);
        Assert.NotEqual(2f, cam.position.y);
    }

    [Fact]
    public void SlendrCardDraggedAgainAfterItsSwipeCountsOnce() {
        var sl = RunScene.Play<MITEVIK.Slendr>(MinigamesTwoScenes.Slendr());
        var card = sl.currentProfile;
        // Healthy cards go right to 840 and the others go left to 240, both from the centre at
        // 540.
        var to = new Vector2(card.isHealthy ? 840f : 240f, 960f);
        Pointer.Drag(card.gameObject, new Vector2(540f, 960f), to);
        Pointer.Drag(card.gameObject, new Vector2(540f, 960f), to);
        Host.Run(0.5f);
        // The second identical drag adds no score and plays no Fail state.
        Assert.Equal(1, sl._score);
        Assert.NotEqual("Fail", sl.anim.lastPlayedState);
    }

    // ---- components nothing references, attached as a scene would hold them ----

    [Fact]
    public void RCameraManagerTurnsItsCameraOffWhileAnotherRendersAndBackOnWhenNoneDoes() {
        var cm = Ui<RCameraManager>("Manager", null);
        cm.cam = cm.gameObject.AddComponent<Camera>();
        Host.Frame();
        Assert.True(cm.cam.enabled);
        var other = Ui<Camera>("Other", null);
        Host.Frame();
        Assert.False(cm.cam.enabled);
        Object.Destroy(other.gameObject);
        // Object.Destroy takes effect at the end of the frame, so the second frame is the first in
        // which the manager finds no other camera.
        Host.Frame();
        Host.Frame();
        Assert.True(cm.cam.enabled);
    }

    [Fact]
    public void RBulbEffectLightsOneBulbAtATimeAndWraps() {
        var lit = new Sprite("lit");
        var fx = Ui<RBulbEffect>("Marquee", null);
        fx.bulbMaster = Go("Bulbs", fx.transform);
        for (int i = 0; i < 3; i++) Ui<Image>("Bulb" + i, fx.bulbMaster.transform);
        fx.bulbLit = lit;
        fx.bulbUnlit = new Sprite("unlit");
        fx.marqueeSpeed = 0.1f;
        // 21 frames of 1/60 s give 0.35 s, or three marquee steps of 0.1 s. With three bulbs the
        // light has wrapped back to Bulb0.
        Host.Run(21 / 60f);
        var bulbs = fx.bulbMaster.GetComponentsInChildren<Image>();
        Assert.Equal(new[] { true, false, false }, bulbs.Select(b => b.sprite == lit));
    }

    [Fact]
    public void DYKCopterFliesWithAFactoidAndIdleCopterRearmsItForAnotherOne() {
        var go = Go("Copter");
        var copter = go.AddComponent<DYKCopter>();
        copter.copterAnimator = go.AddComponent<Animator>();
        // The fly clip lasts 2 s and fires IdleCopter at its end.
        copter.copterAnimator.runtimeAnimatorController = new RuntimeAnimatorController(
            new AnimationClip("DYKCopterFly", 2f, new AnimationEvent(2f, "IdleCopter")));
        copter.dYKMessage = Ui<Text>("Message", go.transform);
        copter.factoid = new[] { "Bees dance.", "Owls turn.", "Cats purr." };
        copter.spawnRateMin = copter.spawnRateMax = 3f;
        Host.Frame();
        string first = copter.dYKMessage.text;
        Assert.Contains(first, copter.factoid);
        // The first frame shows one of the factoids and disables the copter until the clip ends.
        Assert.False(copter.enabled);
        Host.Run(2.1f);
        Assert.True(copter.enabled);
        Host.Run(3.1f);
        Assert.Equal(2, copter.copterAnimator.playedStates.Count);
        // IdleCopter re-enables it at about 2 s. After the 3 s spawn interval a second flight
        // plays with a different factoid.
        Assert.NotEqual(first, copter.dYKMessage.text);
    }

    [Fact]
    public void RWandaWalksToADestinationWithinReach() {
        var go = Go("Wanda");
        var agent = go.AddComponent<NavMeshAgent>();
        go.AddComponent<RWanda>();
        Host.Frame();
        // The agent's destination is set away from the origin, within 5 units.
        Assert.InRange(agent.destination.magnitude, 0.0001f, 5f);
    }

    /// <summary>
    /// Creates a waypoint of type T at the given point, with an empty list of neighbours.
    /// </summary>
    static RWaypoint Waypoint<T>(string name, Vector3 at) where T : RWaypoint {
        var w = Ui<T>(name, null);
        w.transform.position = at;
        w.paths = new List<RWaypoint>();
        return w;
    }

    [Fact]
    public void RWaypointHandsTheCharacterToAFreeNeighbourThatWalksItOver() {
        var character = Go("Character");
        var a = Waypoint<RWaypoint>("A", Vector3.zero);
        var b = Waypoint<RWaypoint>("B", new Vector3(3, 0, 0));
        a.paths.Add(b);
        a.claimed = character;
        // After 1.5 s the claim has passed from A to B, and the character is partway along the 3
        // units between them.
        Host.Run(1.5f);
        Assert.Null(a.claimed);
        Assert.Same(character, b.claimed);
        Assert.InRange(character.transform.position.x, 0.5f, 2.5f);
        Host.Run(2f);
        // Two seconds later it stands on B, and B still holds it because B has no neighbours.
        Assert.Equal(3f, character.transform.position.x, 3);
        Assert.Same(character, b.claimed);
    }

    [Fact]
    public void RWandaWaypointsPassTheCharacterBackAndForth() {
        var character = Go("Character");
        var a = Waypoint<RWandaWaypoint>("A", Vector3.zero);
        var b = Waypoint<RWandaWaypoint>("B", new Vector3(2, 0, 0));
        a.paths.Add(b);
        b.paths.Add(a);
        a.claimed = character;
        // Linked both ways, the two waypoints walk the character to x 2 and back to 0, each leg
        // within 3 s; one of them holds the claim at the end.
        Assert.True(Host.RunUntil(() => character.transform.position.x > 1.999f, 3));
        Assert.True(Host.RunUntil(() => character.transform.position.x < 0.001f, 3));
        Assert.Same(character, a.claimed ?? b.claimed);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void RTransitionTesterMovesTheCameraToTheNextPositionAndWraps() {
        var tester = Ui<RTransitionTester>("Tester", null);
        tester.cam = Ui<Camera>("Cam", null);
        tester.cameraPositions = Enumerable.Range(0, 3).Select(i => Go("P" + i).transform).ToArray();
        for (int i = 0; i < 3; i++) tester.cameraPositions[i].position = new Vector3(i * 10, 0, 0);
        // The button is wired to nextView. Each click moves the camera to the next of the
        // positions at x 0, 10 and 20, starting from the second: 10, 20, then back to 0.
        var next = Btn("Next", null, tester, "nextView");
        var seen = new List<float>();
        for (int i = 0; i < 3; i++) {
            Pointer.Click(next.gameObject);
            seen.Add(tester.cam.transform.position.x);
        }
        Assert.Equal(new[] { 10f, 20f, 0f }, seen);
    }

    [Fact]
    public void TestScriptCentresItsAnchors() {
        var go = Go("Panel");
        go.AddComponent<Image>();
        TestScript ts = null;
        // The component is added while the scene is built, so the anchors are centred by the time
        // BuildScene returns.
        Host.BuildScene(() => { ts = go.AddComponent<TestScript>(); ts.trans = (RectTransform)go.transform; });
        Assert.Equal(new Vector2(0.5f, 0.5f), ts.trans.anchorMin);
        Assert.Equal(new Vector2(0.5f, 0.5f), ts.trans.anchorMax);
    }

    [Fact]
    public void RTestInputLogsThePressAndStoresTheRelease() {
        var input = Ui<RTestInput>("Input", null);
        Host.Frame();
        Input.SetMousePosition(new Vector3(100, 200, 0));
        Input.PressMouse(0);
        Host.Frame();
        Input.SetMousePosition(new Vector3(300, 400, 0));
        Input.ReleaseMouse(0);
        Host.Frame();
        // The press position from the first frame and the release position from the last are both
        // kept, and the press is logged only once across the frames.
        Assert.Equal(new Vector2(100, 200), input.initMousePos);
        Assert.Equal(new Vector2(300, 400), input.endMousePos);
        Assert.Single(Host.log, l => l.StartsWith("mouse is down at"));
    }

    [Fact]
    public void UnityAdsButtonShowsAnAdWhenReadyAndLogsTheResult() {
        var button = Ui<UnityAdsButton>("Ads", null);
        button.zoneId = "";
        Advertisement.hostReady = false;
        // While no ad is ready, the click shows nothing. Once ready, an ad is shown within 3
        // frames, and its Finished result is logged.
        GUI.hostClick = "Show Ad";
        Host.Frame();
        Assert.Equal(0, Advertisement.showCount);
        Advertisement.hostReady = true;
        Host.Run(3 / 60f);
        Assert.Equal(1, Advertisement.showCount);
        Assert.Contains("Finished", Host.log);
    }

    [Fact]
    public void ResourcesDotLoadIsTerribleLogsMoviesResourcesCannotLoad() {
        string old = Application.dataPath;
        try {
            // Application.dataPath is redirected to a folder under this test's data path and
            // restored in the finally block, since the value is static and would leak into later
            // tests.
            Application.dataPath = Path.Combine(dataPath, "Assets");
            string clips = Path.Combine(Application.dataPath, "Art", "Resources", "Clips");
            Directory.CreateDirectory(clips);
            File.WriteAllText(Path.Combine(clips, "intro.mov"), "");
            File.WriteAllText(Path.Combine(clips, "outro.mov"), "");
            // Only intro is registered as a resource, so only the outro movie is reported as
            // loading null.
            Host.RegisterResource("Clips/intro", new TextAsset("intro"));
            Ui<ResourcesDotLoadIsTerrible>("Checker", null);
            Assert.Contains("Clips/outro is coming up null using Resources.Load( path ).", Host.log);
            Assert.DoesNotContain(Host.log, l => l.StartsWith("Clips/intro is coming up null"));
        } finally {
            Application.dataPath = old;
        }
    }

    [Fact]
    public void PriroVanLogMirrorsTheLogInColoursUntilDestroyed() {
        var log = Ui<PriroVan.Log>("Log", null);
        log.textUI = Ui<Text>("Text", log.transform);
        Debug.Log("hello");
        Debug.LogError("broken");
        // Each log line is mirrored in bold, white for a log and red for an error.
        Assert.Contains("<color=#FFFFFFFF><b>hello</b></color>", log.textUI.text);
        Assert.Contains("<color=#FF0000FF><b>broken</b></color>", log.textUI.text);
        Object.Destroy(log.gameObject);
        Host.Frame();
        Debug.Log("after");
        // Once the component is destroyed and a frame has run, new log lines no longer reach the
        // text.
        Assert.DoesNotContain("after", log.textUI.text);
    }

    [Fact]
    public void PriroVanStatsLogsFrameRateAndMemoryPerSession() {
        Ui<PriroVan.Stats>("Stats", null);
        Host.Run(19.9f);
        // Nothing is logged before 20 s. Just after 20 s, exactly one FPS line appears, with all
        // three rates at or just under 60, and one memory line.
        Assert.DoesNotContain(Host.log, l => l.StartsWith("Average FPS:"));
        Host.Run(0.2f);
        string fps = Host.log.Single(l => l.StartsWith("Average FPS:"));
        Assert.Matches(@"^Average FPS:(59\.9\d*|60) Low FPS:(59\.9\d*|60) High FPS:(59\.9\d*|60)$", fps);
        Assert.Single(Host.log, l => l.StartsWith("Average Memory:"));
    }
}
