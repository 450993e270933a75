// Store, cards, galleries, game show and achievements (M21-M31, M33): each job through the scene's own scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using MITEVIK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;
using Manager = MITEVIK.MITEVIK;
using MGallery = MITEVIK.RGallery;
using MModifier = MITEVIK.RModifier;
using MData = MITEVIK.RPlayerData;
using MStore = MITEVIK.RStore;
using R = MITEVIK.Rarity;

/// <summary>
/// xUnit builds a new instance for each test, so this constructor registers every scene again
/// before each one.
/// </summary>
public class StoreTests : EngineTest {
    public StoreTests() {
        GameScenes.RegisterGamePrefab();
        Host.RegisterScene("RMain", () => { });   // the town: these jobs only leave for it
        StoreScenes.RegisterStore2();
        StoreScenes.RegisterStore();
        StoreScenes.RegisterGallery2();
        StoreScenes.RegisterGallery();
        StoreScenes.RegisterGameShow();
    }

    /// <summary>
    /// This reads whichever data the current manager holds, so it reflects the latest load.
    /// </summary>
    static MData data { get { return Manager.instance.data; } }

    // A save file with the tutorials done, changed by set, as the game would find it at start.
    static void Save(Action<MData> set = null, bool tutorials = false) {
        // The tutorial flags are set before set runs, so set can override them.
        var d = new MData();
        d.isFirstStoreInStoreTutorial = d.isFirstGalleryInGalleryTutorial = tutorials;
        set?.Invoke(d);
        d.saveData();
    }

    /// <summary>
    /// One frame runs after the load so the scene has started before the test reads it.
    /// </summary>
    static void Open(string scene) {
        Host.LoadSceneNow(scene);
        Host.Frame();
    }

    static void Tap(GameObject go, float wait = 0.5f) {
        Pointer.Click(go);
        Host.Run(wait);
    }

    static void Tap(Component c, float wait = 0.5f) { Tap(c.gameObject, wait); }

    static GameObject Named(Component root, string name) {
        // The search includes inactive children; First throws if no child has that name.
        return root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    }

    /// <summary>
    /// This counts copies, so two of one card count as 2.
    /// </summary>
    static int Cards() { return data.inventory.Values.Sum(); }

    static GameObject Product(RStore2 s, int view, string name) {
        return Named(s.views[view].transform, name);
    }

    // Goes from the store's Main view to another through the wipe.
    static void Goto(RMonoButton toView) { Tap(toView, 1f); }

    // ---- M21-M24: RStore2 ----

    [Fact]
    public void Store2_BrowsesViewsThroughTheWipeAndGoesBackToTown() {
        Save();
        Open("RStore2");
        var s = StoreScenes.store2;
        Assert.True(s.views[0].activeSelf);
        Pointer.Click(s.toVendorButton.gameObject);
        Host.Run(0.5f);
        Assert.True(s.views[0].activeSelf);            // the view switches only while the wipe covers the screen
        Host.Run(0.5f);
        Assert.True(s.views[2].activeSelf);
        Assert.False(s.views[0].activeSelf);
        // Back from a view returns to Main through the wipe; Back from Main then leaves for the
        // town.
        Tap(s.backButton, 1f);
        Assert.True(s.views[0].activeSelf);
        Assert.False(s.views[2].activeSelf);
        Tap(s.backButton, 4.2f);
        Assert.Equal("RMain", Host.sceneName);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Store2_600CoinsBuyABronzePrizeLeaving100AndOneMoreCard() {
        // Bronze costs 500 coins, so 600 leaves 100.
        Save(d => d.coins = 600);
        Open("RStore2");
        var s = StoreScenes.store2;
        var d = s.storeDialogue;
        Goto(s.toLotteryButton);
        Tap(Product(s, 3, "Bronze"));
        Assert.True(s.isDialogueOpen);
        Assert.Equal("Buy Bronze Lottery Prize for 500 Coins?", d.message.text);
        Tap(d.confirmButton, 2f);
        Assert.Equal(100, data.coins);
        Assert.Equal("100", Manager.instance.wallet.coinText.text);
        Assert.Equal(1, Cards());
        Tap(d.okButton);
        Assert.False(s.isDialogueOpen);
        Assert.True(s.backButton.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Store2_VendorCardForGemsMarksTheSlotOutOfStock() {
        Save(d => d.gems = 100);
        Open("RStore2");
        var s = StoreScenes.store2;
        var d = s.storeDialogue;
        Goto(s.toVendorButton);
        // Slot 7's card costs 35 gems, so 100 leaves 65.
        string name = s.vendorCardNames[7];
        Tap(s.vendorSlots[7]);
        Assert.Equal("Buy " + name + " for 35 Gems?", d.message.text);
        Tap(d.confirmButton, 2f);
        Assert.Equal(65, data.gems);
        Assert.Equal(1, data.inventory[name]);
        Assert.True(data.vendorPurchasedSlots[7]);
        // The slot's first child is the "Out Of Stock" marker.
        Assert.True(s.vendorSlots[7].transform.GetChild(0).gameObject.activeSelf);
        Tap(d.okButton);
        Tap(s.vendorSlots[7]);
        Assert.Equal("Out of stock!", d.message.text);
        Assert.True(d.okButton.activeSelf);
        Assert.False(d.confirmButton.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Store2_GemPackPaysOnlyOnACompletedPurchase() {
        Save();
        Open("RStore2");
        var s = StoreScenes.store2;
        Goto(s.toGemStoreButton);
        Tap(Product(s, 1, "Small"));
        Assert.Equal("Buy Small Gem Pack for $0.99?", s.storeDialogue.message.text);
        Tap(s.storeDialogue.confirmButton, 2f);
        // While hostCompletePurchases is false, the purchase is attempted but pays nothing.
        Assert.Equal(new[] { "gems_small" }, UnityPurchasing.purchasesAttempted);
        Assert.Equal(0, data.gems);                     // the stand-in answers unpaid

        UnityPurchasing.hostCompletePurchases = true;
        Tap(s.storeDialogue.confirmButton, 2f);
        // A completed Small pack pays 100 gems and puts a single award in the first slot.
        Assert.Equal(100, data.gems);
        Assert.Equal("100", Manager.instance.wallet.gemText.text);
        Assert.Equal(1, s.storeDialogue.singleAwardSlot1.childCount);
        Assert.Empty(Host.exceptions);
    }

    // ---- M25-M27: the older MStore ----

    [Fact]
    public void LegacyStore_CraneBronzeGivesTwoCardsAndSavesTheCoins() {
        // Bronze costs 100 here: 150 leaves 50. The two cards owned plus two from the crane make
        // 4.
        Save(d => { d.coins = 150; d.inventory["Almond"] = d.inventory["Banana"] = 1; });
        Open("RStore");
        var s = StoreScenes.store;
        Tap(s.commonButton, 2f);
        Assert.Equal(50, data.coins);
        Assert.Equal(50, MData.loadData().coins);   // saved at once
        Assert.Equal(4, Cards());
        Assert.True(s.rewardDisplay.activeSelf);
        Assert.Equal(1, s.rewardContainers[1].childCount);
        var owned = s.rewardContainers[0].GetComponentInChildren<RCollectible>();   // a common card: one the player had
        Assert.True(owned.mod.activeSelf && !owned.card.activeSelf);
        Tap(s.closeRewardsButton);
        Assert.Equal(0, s.rewardContainers[0].childCount);
        Assert.True(s.commonButton.GetComponent<BoxCollider>().enabled);

        // Four taps add 11110 coins in all.
        for (int i = 0; i < 4; i++) Tap(Named(s, "Coin Hack"), 0.1f);
        Assert.Equal(50 + 11110, data.coins);
        Tap(Named(s, "Gem Store Button"));
        Assert.True(Manager.instance.gemStore.activeSelf);
        Tap(s.backButton, 5.2f);
        Assert.Equal("RMain", Host.sceneName);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LegacyStore_OliveSellsAStallCardForGemsAndRestocksTheSlot() {
        Save(d => d.gems = 400);
        Open("RStore");
        var s = StoreScenes.store;
        Assert.Equal(4, data.rotatingInventory.Count);
        Tap(s.oliveButton, 1f);
        var card = s.olivePurchaseable2.GetComponentInChildren<RCollectible>();
        string name = card.characterName;
        int cost = s.olivePurchaseable2.GetComponent<ROliveItem>().cost;
        // The cost is indexed by rarity: 20, 80, 150 and 300 gems from common to legendary.
        Assert.Equal(new[] { 20, 80, 150, 300 }[(int)card.rarity], cost);
        Tap(s.olivePurchaseable2);
        Assert.Equal(400 - cost, data.gems);
        Assert.Equal(1, data.inventory[name]);
        Assert.False(data.rotatingInventory.ContainsKey(name));
        // The sold card leaves the stall and a new one takes its place, so the count stays at 4.
        Assert.Equal(4, data.rotatingInventory.Count);
        Assert.Equal(4, s.oliveInventory.GetComponentsInChildren<RCollectible>().Length);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LegacyStore_AStallCardExpiredADayAgoIsReplacedCleanlyAndSellsAsShown() {
        Save(d => {
            d.gems = 400;
            // Every slot must still show exactly one card, and reopening the store must keep four
            // entries.
            d.rotatingInventory = new Dictionary<string, DateTime> {   // "Kiwi": a card the library no longer holds
                { "Almond", DateTime.Now.AddHours(5) }, { "Kiwi", DateTime.Now.AddDays(-1) },
                { "Golden Kale", DateTime.Now.AddHours(5) }, { "Carrot Sticks", DateTime.Now.AddHours(5) } };
        });
        Open("RStore");
        var s = StoreScenes.store;
        Tap(s.oliveButton, 1f);
        var slots = new[] { s.olivePurchaseable1, s.olivePurchaseable2, s.olivePurchaseable3, s.olivePurchaseable4 };
        Assert.All(slots, slot => Assert.Single(slot.GetComponentsInChildren<RCollectible>()));
        var card = s.olivePurchaseable2.GetComponentInChildren<RCollectible>();
        int cost = s.olivePurchaseable2.GetComponent<ROliveItem>().cost;
        Assert.Equal(new[] { 20, 80, 150, 300 }[(int)card.rarity], cost);
        Tap(s.olivePurchaseable2);
        Assert.Equal(400 - cost, data.gems);
        Assert.Equal(1, data.inventory[card.characterName]);
        Assert.Equal(4, data.rotatingInventory.Count);
        Open("RStore");
        Assert.Equal(4, data.rotatingInventory.Count);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LegacyStore_AWatchedAdPaysTwoToFourGemsAndStartsTheCooldown() {
        Save();
        Open("RStore");
        var s = StoreScenes.store;
        Tap(s.oliveButton, 1f);
        Assert.Equal("Want gems?", s.watchAdText.text);
        Advertisement.hostNextResult = ShowResult.Skipped;
        // After each failed try, Machine and then Olive must still work, so no input stays locked.
        foreach (bool ready in new[] { false, true }) {   // no ad ready, then a skipped ad: the way back stays open
            Advertisement.hostReady = ready;
            Tap(s.watchAdButton, 1f);
            Tap(s.machineButton, 1f);
            Assert.False(s.oliveInventory.activeSelf);
            Tap(s.oliveButton, 1f);
        }
        Advertisement.hostNextResult = ShowResult.Finished;
        Tap(s.watchAdButton, 1f);
        Assert.InRange(data.gems, 2, 4);
        // The first finished ad pays 2 to 4 gems, advances adCycle to 1, starts a one-hour wait
        // and lights the first bulb.
        Assert.Equal(1, data.adCycle);
        Assert.InRange(data.nextAdAvailable, DateTime.Now.AddMinutes(59), DateTime.Now.AddMinutes(61));
        Assert.Equal("x " + data.gems, s.rewardDisplay.GetComponentInChildren<RGemCollectible>().gemText.text);
        Assert.Equal(s.bulbGroup.GetComponent<RBulbGroup>().litBulb, s.bulbGroup.GetComponent<RBulbGroup>().bulb1.GetComponent<SpriteRenderer>().sprite);
        Assert.False(s.watchAdButton.GetComponent<BoxCollider>().enabled);
        Assert.Empty(Host.exceptions);
    }

    // ---- M28-M29: galleries ----

    [Fact]
    public void Gallery2_ShowsOwnedCardsHighlightsNewOnesOnceAndEnlargesThem() {
        // Almond is new and gets highlighted; Golden Kale was already introduced and is not;
        // Banana is not owned, so its box is not interactable.
        Save(d => { d.inventory["Almond"] = 1; d.inventory["Golden Kale"] = 2; d.alreadyIntroducedCards.Add("Golden Kale"); }, tutorials: true);
        Open("RGallery2");
        var g = StoreScenes.gallery2;
        Assert.False(g.backButton.activeSelf);         // the in-gallery tutorial runs first
        TapThroughTutorial(() => !data.isFirstGalleryInGalleryTutorial);
        Host.Run(0.5f);
        Assert.True(g.backButton.activeSelf);

        Func<GameObject, string, GameObject> box = (section, name) =>
            section.GetComponentsInChildren<RGalleryContainer>().First(c => c.transform.GetChild(1).name == name).gameObject;
        var almond = box(g.commonSection, "Almond");
        var banana = box(g.commonSection, "Banana");
        Assert.Equal(2, g.commonSection.transform.childCount);
        Assert.True(almond.GetComponent<RGalleryContainer>().highlight.activeSelf);
        Assert.False(box(g.legendarySection, "Golden Kale").GetComponent<RGalleryContainer>().highlight.activeSelf);
        Assert.False(banana.GetComponent<Button>().interactable);
        Assert.Contains("Almond", data.alreadyIntroducedCards);

        Tap(banana);
        Assert.False(g.displayOverlay.activeSelf);
        Tap(almond);
        Assert.True(g.displayOverlay.activeSelf);
        Assert.Equal("Almond", g.displayOverlay.GetComponentInChildren<RCollectible>().characterName);
        Assert.False(almond.GetComponent<RGalleryContainer>().highlight.activeSelf);
        Tap(g.displayOverlay);
        Assert.False(g.displayOverlay.activeSelf);
        Assert.Equal(0, g.displayOverlay.transform.childCount);
        Tap(g.backButton, 5.2f);
        Assert.Equal("RMain", Host.sceneName);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LegacyGallery_OpensOnlyOwnedCardsInTheCardDisplay() {
        Save(d => d.inventory["Banana"] = 1);
        Open("RGallery");
        var g = StoreScenes.gallery;
        // There is one box per library card, owned or not; the card's parent is its box.
        Assert.Equal(8, g.content.transform.childCount);
        Func<string, GameObject> box = name => g.content.GetComponentsInChildren<RCollectible>().First(c => c.characterName == name).transform.parent.gameObject;
        Tap(box("Almond"));
        Assert.False(g.cardDisplay.activeSelf);
        Tap(box("Banana"));
        Assert.True(g.cardDisplay.activeSelf);
        Assert.Equal("Banana", g.cardDisplay.GetComponentInChildren<RCollectible>().characterName);
        Tap(g.cardDisplay);
        Assert.False(g.cardDisplay.activeSelf);
        Assert.Equal(0, g.cardDisplay.transform.childCount);
        // Scroll Mode turns the viewport's raycast target on, and View Mode turns it off.
        Tap(Named(g, "Scroll Mode"));
        Assert.True(g.viewport.raycastTarget);
        Tap(Named(g, "View Mode"));
        Assert.False(g.viewport.raycastTarget);
        Assert.Empty(Host.exceptions);
    }

    // ---- M30: the game show ----

    [Fact]
    public void GameShow_WrongThenRightAnswerKeepsBothAttemptsThroughASave() {
        Save();
        Open("RGameShow");
        var g = StoreScenes.show;
        // Four questions are loaded; the one on the board has already left the list.
        Assert.Equal(3, g.triviaList.Count);             // one of the four is on the board
        Answer(g, right: false);
        Assert.True(g.incorrectFeedback.activeSelf);
        Tap(g.watchAdButton, 1f);
        Assert.Equal(2, g.triviaList.Count);             // a finished ad asks a new question
        Answer(g, right: true);
        Assert.True(g.correctFeedback.activeSelf);
        // Only the right answer pays, 10 gems; the history keeps both attempts in order through a
        // save and load.
        Assert.Equal(10, data.gems);

        data.saveData();
        var history = MData.loadData().gameshowHistory;
        Assert.Equal(2, history.Count);
        Assert.False(history[0].isCorrect);
        Assert.True(history[1].isCorrect);
        Assert.Equal(history[1].answer, history[1].response);
        Assert.NotEmpty(history[1].fact);
        Tap(Named(g, "Exit"), 4.2f);
        Assert.Equal("RMain", Host.sceneName);
        Assert.Empty(Host.exceptions);
    }

    static void Answer(RGameShow g, bool right) {
        // This picks an active choice whose label matches the answer when right is true and
        // differs from it when false; First throws if there is none.
        var choice = g.choices.Where(c => c.activeSelf).Select(c => c.GetComponent<RGameShowChoice>())
            .First(c => (c.choiceText.text == g.activeTI.answer) == right);
        Tap(choice);
        Assert.True(choice.checkMark.activeSelf);
        Tap(g.submitButton, 3.2f);
    }

    // ---- M31: card awards, libraries, in-store tutorial ----

    [Fact]
    public void CardAward_DuplicatePaysCoinsForCommonAndGemsForRareThroughTheWallet() {
        Save();
        Host.BuildScene(Manager.createInstance);
        var lib = Manager.instance.collectibleLibrary;
        Func<R, RCollectible> copy = r => RCollectibleLibrary.instantiateCollectible(lib.getRandomCard(r).gameObject).GetComponent<RCollectible>();
        copy(R.COMMON).awardDuplicate(Vector3.zero);
        copy(R.UNCOMMON).awardNewCard(Vector3.zero);
        copy(R.RARE).awardDuplicate(Vector3.zero);
        Host.Run(2f);
        // A common duplicate pays 25 coins and a rare duplicate 5 gems; the new uncommon card pays
        // no currency.
        Assert.Equal(25, data.coins);
        Assert.Equal(5, data.gems);
        Assert.Equal(25, Manager.instance.wallet.coinAmount);
        Assert.Equal("5", Manager.instance.wallet.gemText.text);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Libraries_FindCardsAndModsByNameAndRarity() {
        Save(d => d.inventory["Almond"] = 1);
        Host.BuildScene(Manager.createInstance);
        var m = Manager.instance;
        Assert.Equal(R.RARE, m.collectibleLibrary.getCardByName("Almond Ninja").rarity);
        Assert.Equal(R.LEGENDARY, m.collectibleLibrary.getRandomCard(R.LEGENDARY).rarity);
        // The name carries the "(Clone)" suffix that Unity gives to instantiated copies.
        Assert.Equal(2, m.modLibrary.getModByName("Golden Kale(Clone)").GetComponent<MModifier>().stat1Level);
        data.addCard("Banana");
        // Almond and Banana are the two common cards, so owning both completes the set.
        Assert.True(m.collectibleLibrary.isCollectionComplete(R.COMMON));
        Assert.Equal(2, data.numCardsUnlocked);
        Assert.Equal(R.COMMON, m.collectibleLibrary.getRandomCard(R.COMMON, true).rarity);  // a full set ends the search

        // With rarityParents empty, the library falls back to its own children, taken in the order
        // Common, Uncommon, Rare, Legendary.
        RCollectibleLibrary bare = null;   // rarity parents left unassigned in the inspector: its four children serve
        Host.BuildScene(() => {
            bare = GameScenes.Add<RCollectibleLibrary>(null, "Bare Library");
            bare.rarityParents = new Transform[0];
            foreach (var r in new[] { "Common", "Uncommon", "Rare", "Legendary" })
                GameScenes.Add<RCollectible>(GameScenes.Child(bare.transform, r).transform, r + " Card");
        });
        Assert.Equal("Rare Card", bare.getRandomCard(R.RARE).name);
    }

    [Fact]
    public void StoreTutorial_InStoreGrantsCurrencyAndWalksThroughBothPurchases() {
        Save(tutorials: true);
        Open("RStore2");
        var s = StoreScenes.store2;
        var d = s.storeDialogue;
        Assert.Equal("Almond", s.vendorCardNames[7]);
        Assert.False(s.backButton.activeSelf);
        Assert.False(s.toVendorButton.enabled);
        TapThroughTutorial(() => !data.isFirstStoreInStoreTutorial, () => {
            // An open dialogue is handled first; after that the action follows whichever tutorial
            // arrow is showing.
            if (s.isDialogueOpen) return d.confirmButton.activeSelf ? d.confirmButton : d.okButton;
            if (s.tutorialToLottery.activeSelf && !s.views[3].activeSelf) return s.toLotteryButton.gameObject;
            if (s.tutorialLotterySelect.activeSelf && !s.isDialogueOpen) return s.commonLotteryButton.gameObject;
            if (s.tutorialToGems.activeSelf && !s.views[1].activeSelf) return s.toGemStoreButton.gameObject;
            if (s.tutorialToVendor.activeSelf && !s.views[2].activeSelf) return s.toVendorButton.gameObject;
            if (s.tutorialVendorSelect.activeSelf && !s.isDialogueOpen) return s.vendorPurchaseSlot.gameObject;
            if (s.backButton.activeSelf && !s.views[0].activeSelf) return s.backButton;
            return null;
        });
        Host.Run(0.5f);
        // The tutorial grants 500 coins and 35 gems, and the Bronze prize and the Almond use them
        // up exactly.
        Assert.Equal(0, data.coins);                     // 500 given, 500 spent on Bronze
        Assert.Equal(0, data.gems);                      // 35 given, 35 spent on the Almond
        Assert.True(data.receivedCoins && data.receivedGems && data.boughtLottery && data.boughtVendor);
        Assert.Equal(2, Cards());
        Assert.True(data.inventory.ContainsKey("Almond"));
        Assert.True(s.backButton.activeSelf);
        Assert.True(s.toVendorButton.enabled);
        Assert.Empty(Host.exceptions);
    }

    // Taps on each tutorial line; otherwise taps what action() names (the tutorial's arrows), until done().
    static void TapThroughTutorial(Func<bool> done, Func<GameObject> action = null) {
        var tut = Manager.instance.tutorials;
        Assert.True(Host.RunUntil(() => {
            if (done()) return true;
            if (tut.tapForNextLine) {
                // One frame passes between press and release so the tutorial sees the press. The
                // whole walk-through gives up after 120 s.
                Input.PressMouse(0);
                Host.Frame();
                Input.ReleaseMouse(0);
                return false;
            }
            var go = action != null ? action() : null;
            if (go != null) Tap(go, 1f);
            return false;
        }, 120f));
    }

    // ---- M33: achievements on the Google Play Games stand-in ----

    [Fact]
    public void Achievements_SignInThenAwardIncrementScoreAndCards() {
        Save();
        RGPGAuthenticate auth = null;
        Host.BuildScene(() => {
            Manager.createInstance();
            auth = new GameObject("Splash").AddComponent<RGPGAuthenticate>();
            auth.debugText = GameScenes.Add<Text>(auth.transform, "Debug Text");
        });
        var gpg = Manager.instance.gpgAchievements;
        Host.Frame();
        // After one frame the active social platform is PlayGamesPlatform.Instance.
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        // An award made before sign-in is not reported, but a card achievement is reported even
        // while signed out.
        gpg.awardAchievement("BEFORE_SIGN_IN");
        gpg.awardCardAchievement(R.RARE);           // card achievements report even when signed out
        auth.attemptAuthorize();
        Host.Run(0.1f);
        Assert.True(auth.isComplete);
        Assert.True(Manager.instance.isGPGSEnabled);
        gpg.awardAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
        // Increments add up: 2 + 3 gives 5 steps.
        gpg.awardIncrementalAchievement("STEPS", 2);
        gpg.awardIncrementalAchievement("STEPS", 3);
        // A score of 1200 reports all three level achievements.
        gpg.evaluateScoreForAchievement(1200);
        gpg.showAchievementUI();
        Host.Run(0.1f);
        var p = PlayGamesPlatform.Instance;
        Assert.False(p.reportedProgress.ContainsKey("BEFORE_SIGN_IN"));
        Assert.Equal(100, p.reportedProgress["YOUR_RARE_CARD_ACHIEVEMENT_ID"]);
        Assert.Equal(100, p.reportedProgress["ACHIEVEMENT_ID_PLACEHOLDER"]);
        Assert.Equal(5, p.incrementedSteps["STEPS"]);
        Assert.Equal(new[] { "ACHIEVEMENT_ID_PLACEHOLDER", "YOUR_LEVEL1_ACHIEVEMENT_ID", "YOUR_LEVEL2_ACHIEVEMENT_ID", "YOUR_LEVEL3_ACHIEVEMENT_ID", "YOUR_RARE_CARD_ACHIEVEMENT_ID" },
            p.reportedProgress.Keys.OrderBy(k => k));
        Assert.Equal(1, p.achievementsUIShown);
        Assert.Empty(Host.exceptions);
    }

    // ---- rules the jobs rest on ----

    [Fact]
    public void Restock_VendorKeepsItsStockForThreeDaysAndTheStallSwapsAfterOne() {
        // The next restock is a day away, so the saved vendor stock stays as it is; slot 2 was
        // bought, so it shows Out of Stock at cost 0.
        string[] names = { "Almond", "Broccoli Boys", "Almond Ninja", "Salmon Sensei", "Steamed Broccoli", "Carrot Sticks", "Golden Kale", "Banana" };
        Save(d => {
            d.nextInventoryAvailable = DateTime.Now.AddDays(1);
            d.vendorCardNames = (string[])names.Clone();
            d.vendorPurchasedSlots = new bool[8];
            d.vendorPurchasedSlots[2] = true;
            d.rotatingInventory = new Dictionary<string, DateTime> {
                { "Almond", DateTime.Now.AddHours(5) }, { "Banana", DateTime.Now.AddMinutes(-1) },
                { "Golden Kale", DateTime.Now.AddHours(5) }, { "Carrot Sticks", DateTime.Now.AddHours(5) } };
        });
        Open("RStore2");
        var s = StoreScenes.store2;
        Assert.Equal(names, s.vendorCardNames);
        var costs = s.vendorSlots.Select(v => v.GetComponent<RStoreProduct>()).ToArray();
        Assert.Equal("Out of Stock", costs[2].product);
        Assert.True(s.vendorSlots[2].transform.GetChild(0).gameObject.activeSelf);
        // The price follows the card's own rarity, not the slot's.
        Assert.Equal(new float[] { 35, 110, 0, 90, 65, 65, 110, 35 }, costs.Select(p => p.cost));

        // Once the restock time passes, new stock is drawn with two cards per rarity, ordered from
        // legendary to common; the next restock is three days away and every purchased flag is
        // cleared.
        data.nextInventoryAvailable = DateTime.Now.AddSeconds(-1);
        Open("RStore2");
        s = StoreScenes.store2;
        Assert.InRange(data.nextInventoryAvailable, DateTime.Now.AddDays(3).AddMinutes(-1), DateTime.Now.AddDays(3));
        Assert.DoesNotContain(true, data.vendorPurchasedSlots);
        Assert.Equal(new float[] { 110, 110, 90, 90, 65, 65, 35, 35 }, s.vendorSlots.Select(v => v.GetComponent<RStoreProduct>().cost));

        // Banana expired a minute ago and is replaced; the three cards due in five hours stay, so
        // only the newcomer expires later than six hours from now.
        Open("RStore");
        Assert.Equal(4, data.rotatingInventory.Count);
        Assert.False(data.rotatingInventory.ContainsKey("Banana"));
        Assert.Equal(3, data.rotatingInventory.Values.Count(t => t < DateTime.Now.AddHours(6)));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void RarityRolls_FollowTheirTables() {
        Save();
        Open("RStore2");
        var s = StoreScenes.store2;
        // A fixed seed makes the tally repeatable. Each of the 40000 rolls adds 1/40000, so every
        // bucket holds a share, checked to within ±0.006.
        UnityEngine.Random.InitState(11);
        Func<Func<R>, double[]> tally = roll => {
            var n = new double[4];
            for (int i = 0; i < 40000; i++) n[(int)roll()] += 1 / 40000.0;
            return n;
        };
        Action<double[], double[]> near = (expected, actual) => {
            for (int i = 0; i < 4; i++) Assert.InRange(actual[i], expected[i] - 0.006, expected[i] + 0.006);
        };
        near(new[] { .83, .10, .05, .02 }, tally(s.getRandomRarity));
        // Three weights are given; legendary gets the remaining 0.05.
        near(new[] { .6, .25, .1, .05 }, tally(() => Manager.instance.cardLibrary.rollRarity(new[] { .6f, .25f, .1f })));
    }

    [Fact]
    public void NotEnoughCurrency_IsRefusedAndChangesNothing() {
        // 100 gems is short of Platinum's 150, 99 coins is short of the legacy Bronze's 100, and
        // 19 gems is below the cheapest stall card at 20.
        Save(d => { d.gems = 100; d.coins = 99; });
        Open("RStore2");
        var s = StoreScenes.store2;
        Goto(s.toLotteryButton);
        Tap(Product(s, 3, "Platinum"));
        Assert.Equal("Not enough Gems!", s.storeDialogue.message.text);
        Assert.False(s.storeDialogue.confirmButton.activeSelf);
        Tap(s.storeDialogue.okButton);
        Assert.False(s.isDialogueOpen);

        data.gems = 19;                                   // below the cheapest stall card
        Open("RStore");
        var legacy = StoreScenes.store;
        Tap(legacy.commonButton, 2f);
        Tap(legacy.oliveButton, 1f);
        foreach (var item in new[] { legacy.olivePurchaseable1, legacy.olivePurchaseable4 }) Tap(item);
        Assert.Equal(99, data.coins);
        Assert.Equal(19, data.gems);
        Assert.Equal(0, Cards());
        Assert.False(legacy.rewardDisplay.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AdCycle_FifthViewPays20AndResetsThenTheAdWaitsAnHour() {
        // An adCycle of 4 makes this the fifth view: it pays 20 gems and resets the cycle to 0.
        Save(d => d.adCycle = 4);
        Open("RStore");
        var s = StoreScenes.store;
        Tap(s.oliveButton, 1f);
        Tap(s.watchAdButton, 1f);
        Assert.Equal(20, data.gems);
        Assert.Equal(0, data.adCycle);
        Tap(s.closeRewardsButton);
        Open("RStore");
        s = StoreScenes.store;
        Tap(s.oliveButton, 1f);
        Assert.Equal("Come back later!", s.watchAdText.text);
        // During the wait, the button shows no ad: showCount stays at 1 and the gems stay at 20.
        Tap(s.watchAdButton, 1f);
        Assert.Equal(1, Advertisement.showCount);
        Assert.Equal(20, data.gems);
    }
}
