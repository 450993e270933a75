// Scene builders for the store, gallery and game show jobs (M21-M31): RStore2, the older RStore, RGallery2, the
// older RGallery and RGameShow, each built as its scene holds it; art is blank placeholders.
using System.Collections.Generic;
using MITEVIK;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Manager = MITEVIK.MITEVIK;
using MGallery = MITEVIK.RGallery;
using MModifier = MITEVIK.RModifier;
using MData = MITEVIK.RPlayerData;
using MStore = MITEVIK.RStore;
using static GameScenes;
using static RunScene;

/// <summary>
/// Builds five test scenes: the store with its gem packs, an older store with the crane machine,
/// two galleries and the trivia game show. Each Register method hands Host a builder under the
/// scene's name. Each builder makes a camera and the scene's root component, wires that component's
/// references and buttons, and stores it in one of the static fields. Prefabs and data made in a
/// Register method are captured by the builder's closure, so every rebuild of that scene reuses the
/// same objects. Sprite buttons go through Tap and UI buttons through UIButton, both as persistent
/// listeners, so the scene code receives them as if set in the Inspector.
/// </summary>
public static class StoreScenes {
    // The components of the scene built last, for the tests to tap and read.
    public static RStore2 store2;
    public static MStore store;
    public static RGallery2 gallery2;
    public static MGallery gallery;
    public static RGameShow show;

    // An RMonoButton on a sprite with a collider (2D under a view's raycaster), calling each (target, method, arg).
    static RMonoButton Tap(GameObject go, bool is2D, params object[] calls) {
        // The SpriteRenderer is added first so that the GetComponent call below finds it for b.sr.
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(go.name);
        if (is2D) go.AddComponent<BoxCollider2D>(); else go.AddComponent<BoxCollider>();
        var b = go.AddComponent<RMonoButton>();
        b.sr = go.GetComponent<SpriteRenderer>();
        // The calls are read in triples of target, method name and argument, and a length that is
        // not a multiple of three throws at calls[i + 1] or calls[i + 2]. For example, the To Gem
        // Store button passes six items, which become two listeners: setNextView("GemStore") and
        // then startTransition(null).
        for (int i = 0; i < calls.Length; i += 3)
            b.releasedEvent.AddPersistentListener((Object)calls[i], (string)calls[i + 1], calls[i + 2]);
        return b;
    }

    /// <summary>
    /// Adds one persistent onClick listener; arg stays null for methods that take no argument.
    /// </summary>
    static Button UIButton(GameObject go, Object target, string method, object arg = null) {
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    /// <summary>
    /// Makes n children of p named with the prefix and the index, for example "Award Slot 0" to
    /// "Award Slot 9", and returns them in index order.
    /// </summary>
    static GameObject[] NewSlots(Transform p, string prefix, int n) {
        var list = new GameObject[n];
        for (int i = 0; i < n; i++) list[i] = Child(p, prefix + " " + i);
        return list;
    }

    // ---- RStore2: views Main, GemStore, Vendor, Lottery; the wipe; the dialogue; the IAP handler ----
    public static void RegisterStore2() {
        // The four prefabs are made once, outside the scene builder, so every build of RStore2 is
        // handed the same array.
        var packs = new GameObject[4];
        string[] grades = { "Small", "Medium", "Large", "X-Large" };
        for (int i = 0; i < 4; i++)
            packs[i] = Host.Prefab(grades[i] + " Gem Pack", go => {
                go.AddComponent<SpriteRenderer>().sprite = new Sprite(go.name);
                // Each pack carries an Animator that starts disabled.
                go.AddComponent<Animator>().enabled = false;
            });
        Host.RegisterScene("RStore2", () => BuildStore2(packs));
    }

    static void BuildStore2(GameObject[] packs) {
        new GameObject("Main Camera").AddComponent<Camera>();
        var s = new GameObject("Store").AddComponent<RStore2>();
        var t = s.transform;
        store2 = s;
        s.gemPacks = packs;
        s.lotterySpawnLocation = Child(t, "Lottery Spawn").transform;
        string[] names = { "Main", "Gem Store", "Vendor", "Lottery" };
        s.views = new GameObject[4];
        // Child gets true only for index 0, Main, and false for Gem Store, Vendor and Lottery.
        // Each view carries a Physics2DRaycaster, and the buttons under the views are built with
        // BoxCollider2D (is2D true).
        for (int i = 0; i < 4; i++) {
            s.views[i] = Child(t, names[i], i == 0);
            s.views[i].AddComponent<Physics2DRaycaster>();
        }

        // The wipe: halfway through, onCovered calls setView (set in the Inspector).
        s.transition = Add<MITEVIK.RTransition>(t, "Transition");
        s.transition.anim = s.transition.gameObject.AddComponent<Animator>();
        s.transition.loadingIcon = Child(s.transition.transform, "Loading Icon", false);
        // This listener takes no argument. setView is meant to use whatever view the last
        // setNextView call stored, which is why each navigation button calls setNextView before
        // startTransition.
        s.transition.onCovered.AddPersistentListener(s, "setView");

        // The dialogue: its open/close clips raise the AE callbacks.
        var d = Add<RStoreDialogue>(t, "Store Dialogue");
        s.storeDialogue = d;
        // Each clip runs 0.25 seconds, with one event at its first frame and one at its last, so a
        // dialogue opens or closes between its Start and Complete callbacks.
        d.anim = Anim(d.gameObject, null,
            Clip("OpenDialogue", 0.25f, (0f, "AEopenStart"), (0.25f, "AEopenComplete")),
            Clip("CloseDialogue", 0.25f, (0f, "AEcloseStart"), (0.25f, "AEcloseComplete")));
        d.message = Add<TextMeshPro>(d.transform, "Message");
        d.description = Add<TextMeshPro>(d.transform, "Description");
        d.confirmButton = Child(d.transform, "Confirm", false);
        d.cancelButton = Child(d.transform, "Cancel", false);
        d.okButton = Child(d.transform, "OK", false);
        Tap(d.confirmButton, false, d, "confirm", null);
        Tap(d.cancelButton, false, d, "cancel", null);
        Tap(d.okButton, false, d, "ok", null);
        // The ten slots are split 1 + 2 + 3 + 4: slot 0 takes a single award, slots 1–2 a double,
        // slots 3–5 a triple and slots 6–9 a quad.
        var slots = NewSlots(d.transform, "Award Slot", 10);
        d.singleAwardSlot1 = slots[0].transform;
        d.doubleAwardSlot1 = slots[1].transform; d.doubleAwardSlot2 = slots[2].transform;
        d.tripleAwardSlot1 = slots[3].transform; d.tripleAwardSlot2 = slots[4].transform; d.tripleAwardSlot3 = slots[5].transform;
        d.quadAwardSlot1 = slots[6].transform; d.quadAwardSlot2 = slots[7].transform;
        d.quadAwardSlot3 = slots[8].transform; d.quadAwardSlot4 = slots[9].transform;

        // Collects every product and navigation button except Back, in this order: three
        // navigation buttons (0–2), four lottery prizes (3–6), four gem packs (7–10) and eight
        // vendor slots (11–18), which makes 19 in allButtons.
        var buttons = new List<RMonoButton>();
        s.backButton = Child(t, "Back");
        Tap(s.backButton, true, s, "back", null);
        var main = s.views[0].transform;
        s.toGemStoreButton = Tap(Child(main, "To Gem Store"), true, s, "setNextView", "GemStore", s.transition, "startTransition", null);
        s.toVendorButton = Tap(Child(main, "To Vendor"), true, s, "setNextView", "Vendor", s.transition, "startTransition", null);
        s.toLotteryButton = Tap(Child(main, "To Lottery"), true, s, "setNextView", "Lottery", s.transition, "startTransition", null);
        buttons.AddRange(new[] { s.toGemStoreButton, s.toVendorButton, s.toLotteryButton });

        string[] lottery = { "Bronze", "Silver", "Gold", "Platinum" };
        // Bronze, Silver and Gold cost coins, because i < 3 picks "Coins". Platinum, at 150, is
        // the only prize priced in gems.
        float[] lotteryCost = { 500, 1000, 2500, 150 };
        for (int i = 0; i < 4; i++)
            buttons.Add(Product(s, s.views[3].transform, lottery[i], "Lottery Prize", lotteryCost[i], i < 3 ? "Coins" : "Gems"));
        // Index 3 is Bronze, the first lottery prize, because the three navigation buttons fill
        // indices 0–2.
        s.commonLotteryButton = buttons[3];
        string[] packGrades = { "Small", "Medium", "Large", "X-Large" };
        float[] dollars = { 0.99f, 2.99f, 4.99f, 9.99f };
        for (int i = 0; i < 4; i++)
            buttons.Add(Product(s, s.views[1].transform, packGrades[i], "Gem Pack", dollars[i], "$"));
        s.vendorSlots = new GameObject[8];
        for (int i = 0; i < 8; i++) {
            // Vendor slots start with an empty product, a cost of 0 and a gem price. Each has an
            // Out Of Stock child that Child creates with its flag set to false.
            var b = Product(s, s.views[2].transform, "Slot " + i, "", 0, "Gems");
            Child(b.transform, "Out Of Stock", false);
            s.vendorSlots[i] = b.gameObject;
            buttons.Add(b);
        }
        // The last button added is Slot 7, the final vendor slot.
        s.vendorPurchaseSlot = buttons[buttons.Count - 1];
        s.allButtons = buttons.ToArray();

        s.tutorialObject = Child(t, "Tutorial Arrows", false);
        s.tutorialToLottery = Child(s.tutorialObject.transform, "To Lottery Arrow", false);
        s.tutorialLotterySelect = Child(s.tutorialObject.transform, "Lottery Arrow", false);
        s.tutorialToVendor = Child(s.tutorialObject.transform, "To Vendor Arrow", false);
        s.tutorialVendorSelect = Child(s.tutorialObject.transform, "Vendor Arrow", false);
        s.tutorialToGems = Child(s.tutorialObject.transform, "To Gems Arrow", false);

        s.handler = Add<RIAPHandler>(t, "IAP Handler");
        // The handler is given a reference back to the store.
        s.handler.store = s;
    }

    /// <summary>
    /// Puts an RStoreProduct on a new child of the view; the grade is the button's own name. The
    /// description joins name and product, for example "Gold Lottery Prize", or "Slot 0 " with a
    /// trailing space for vendor slots. Tapping the button calls setPurchase with this product
    /// component.
    /// </summary>
    static RMonoButton Product(RStore2 s, Transform view, string name, string product, float cost, string costType) {
        var go = Child(view, name);
        var p = go.AddComponent<RStoreProduct>();
        p.product = product;
        p.productGrade = name;
        p.cost = cost;
        p.costType = costType;
        p.description = name + " " + product;
        return Tap(go, true, s, "setPurchase", p);
    }

    // ---- the older MStore: the crane machine, Olive's stall and the ad for gems ----
    public static void RegisterStore() {
        // Made once at registration and shared by every build of RStore.
        var confetti = GameScenes.SpritePrefab("Confetti");
        Host.RegisterScene("RStore", () => BuildStore(confetti));
    }

    static void BuildStore(GameObject confetti) {
        new GameObject("Main Camera").AddComponent<Camera>();
        var s = new GameObject("Store").AddComponent<MStore>();
        var t = s.transform;
        store = s;
        // The crane drops its ball, then lets the prize display be closed.
        s.anim = Anim(s.gameObject, null, Clip("CraneAnimation", 1f, (1f, "playBallDrop")),
            Clip("BallDrop", 0.5f, (0.5f, "enableRewardsDisplayInput")));
        s.confetti = confetti;
        s.confettiToSpawn = 3;
        s.confettiDelay = 0.5f;
        s.coinText = Add<TextMeshPro>(t, "Coin Text");
        s.gemText = Add<TextMeshPro>(t, "Gem Text");
        s.oliveSpeechBubble = Child(t, "Olive Speech Bubble");
        s.oliveInventory = Child(t, "Olive Inventory", false);
        s.watchAdText = Add<TextMeshPro>(s.oliveInventory.transform, "Watch Ad Text", false);
        s.rewardDisplay = Child(t, "Reward Display", false);
        s.rewardContainers = new Transform[5];
        // Indices 0–3 become "Crane Slot 0" to "Crane Slot 3", and index 4 becomes "Single Slot".
        for (int i = 0; i < 5; i++) s.rewardContainers[i] = Child(s.rewardDisplay.transform, i < 4 ? "Crane Slot " + i : "Single Slot").transform;

        // Four bulb objects, three plain and one gem, each with a SpriteRenderer, plus lit and
        // unlit sprites for each kind.
        var bulbs = Add<RBulbGroup>(t, "Bulb Group", false);
        s.bulbGroup = bulbs.gameObject;
        bulbs.bulb1 = Add<SpriteRenderer>(bulbs.transform, "Bulb 1").gameObject;
        bulbs.bulb2 = Add<SpriteRenderer>(bulbs.transform, "Bulb 2").gameObject;
        bulbs.bulb3 = Add<SpriteRenderer>(bulbs.transform, "Bulb 3").gameObject;
        bulbs.gemBulb = Add<SpriteRenderer>(bulbs.transform, "Gem Bulb").gameObject;
        bulbs.unlitBulb = new Sprite("Unlit Bulb"); bulbs.litBulb = new Sprite("Lit Bulb");
        bulbs.unlitGem = new Sprite("Unlit Gem"); bulbs.litGem = new Sprite("Lit Gem");

        // The buttons in this scene pass is2D false, so each one gets a 3D BoxCollider.
        s.watchAdButton = Child(s.oliveInventory.transform, "Watch Ad"); Tap(s.watchAdButton, false, s, "watchAd", null);
        s.commonButton = Child(t, "Bronze"); Tap(s.commonButton, false, s, "purchaseBronze", null);
        s.uncommonButton = Child(t, "Silver"); Tap(s.uncommonButton, false, s, "purchaseSilver", null);
        s.rareButton = Child(t, "Gold"); Tap(s.rareButton, false, s, "purchaseGold", null);
        s.legendaryButton = Child(t, "Platinum"); Tap(s.legendaryButton, false, s, "purchasePlatinum", null);
        s.oliveButton = Child(t, "Olive"); Tap(s.oliveButton, false, s, "selectOlive", null);
        s.machineButton = Child(t, "Machine"); Tap(s.machineButton, false, s, "selectMachine", null);
        s.backButton = Child(t, "Back"); Tap(s.backButton, false, s, "toTown", null);
        s.closeRewardsButton = Child(s.rewardDisplay.transform, "Close Rewards"); Tap(s.closeRewardsButton, false, s, "closeRewards", null);
        var stall = new GameObject[4];
        for (int i = 0; i < 4; i++) {
            stall[i] = Child(s.oliveInventory.transform, "Olive Item " + (i + 1));
            stall[i].AddComponent<ROliveItem>().costText = Add<TextMeshPro>(stall[i].transform, "Cost");
            // Each stall item passes its own GameObject to purchaseFromOlive, so one method serves
            // all four items.
            Tap(stall[i], false, s, "purchaseFromOlive", stall[i]);
        }
        // Items are named from 1 to 4, matching olivePurchaseable1 to olivePurchaseable4, while
        // the array index runs from 0 to 3.
        s.olivePurchaseable1 = stall[0]; s.olivePurchaseable2 = stall[1];
        s.olivePurchaseable3 = stall[2]; s.olivePurchaseable4 = stall[3];
        // These two buttons are not stored in any field, so tests find them by their names, "Coin
        // Hack" and "Gem Store Button".
        var hack = Child(t, "Coin Hack"); Tap(hack, false, s, "ECGCcoinHack", null);
        var gems = Child(t, "Gem Store Button"); Tap(gems, false, s, "openGemStore", null);
    }

    // ---- RGallery2: four rarity sections of containers; tapping one enlarges its card ----
    public static void RegisterGallery2() {
        // Unlike the store scenes, nothing is captured here; every build makes all its objects
        // anew.
        Host.RegisterScene("RGallery2", () => {
            new GameObject("Main Camera").AddComponent<Camera>();
            var g = new GameObject("Gallery").AddComponent<RGallery2>();
            var t = g.transform;
            gallery2 = g;
            g.backButton = Child(t, "Back");
            UIButton(g.backButton, g, "toTown");
            g.commonSection = Child(t, "Common");
            g.uncommonSection = Child(t, "Uncommon");
            g.rareSection = Child(t, "Rare");
            g.legendarySection = Child(t, "Legendary");
            // The single container is passed to Child with its flag set to false. Its onClick
            // listener hands the container object itself to displayCard.
            g.container = Child(t, "Container", false);
            g.container.AddComponent<RGalleryContainer>().highlight = Child(g.container.transform, "Highlight", false);
            UIButton(g.container, g, "displayCard", g.container);
            g.displayOverlay = Child(t, "Display Overlay", false);
            // Tapping the overlay calls hideCard.
            UIButton(g.displayOverlay, g, "hideCard");
        });
    }

    // ---- the older MGallery: one scroll list; tapping an owned card opens the card display ----
    public static void RegisterGallery() {
        Host.RegisterScene("RGallery", () => {
            new GameObject("Main Camera").AddComponent<Camera>();
            var g = new GameObject("Gallery").AddComponent<MGallery>();
            var t = g.transform;
            gallery = g;
            var scroll = Child(t, "Scroll View");
            // Viewport is an Image under the Scroll View, and Content sits under the viewport.
            g.viewport = Add<Image>(scroll.transform, "Viewport");
            g.content = Child(g.viewport.transform, "Content");
            g.contentContainer = Child(t, "Content Container", false);
            // The Content Container is passed to Child with its flag set to false, and its
            // listener hands the container object itself to openCardDisplay.
            UIButton(g.contentContainer, g, "openCardDisplay", g.contentContainer);
            g.cardDisplay = Child(t, "Card Display", false);
            UIButton(g.cardDisplay, g, "closeCardDisplay");
            g.viewText = Add<TextMeshPro>(t, "View Text");
            g.scrollText = Add<TextMeshPro>(t, "Scroll Text");
            UIButton(Child(t, "View Mode"), g, "selectViewMode");
            UIButton(Child(t, "Scroll Mode"), g, "selectScrollMode");
            g.backButton = Child(t, "Back");
            // The only sprite button in this scene; the other controls are UI Buttons.
            Tap(g.backButton, false, g, "toTown", null);
        });
    }

    // ---- RGameShow: the question board with four choices, feedback panels and the retry ad ----
    public static void RegisterGameShow() {
        var confetti = GameScenes.SpritePrefab("Confetti");
        // The trivia data is loaded once at registration and becomes xmlFile in every build.
        var trivia = Data("Trivia");
        Host.RegisterScene("RGameShow", () => {
            new GameObject("Main Camera").AddComponent<Camera>();
            var g = new GameObject("Game Show").AddComponent<RGameShow>();
            var t = g.transform;
            show = g;
            g.xmlFile = trivia;
            g.confetti = confetti;
            g.confettiToSpawn = 5;
            g.anim = g.gameObject.AddComponent<Animator>();
            g.bulbAnim = Add<Animator>(t, "Bulbs");
            g.curtainAnim = Add<Animator>(t, "Curtain");
            g.questionText = Add<TextMeshPro>(t, "Question");
            var board = Child(t, "Choices");
            g.choices = new GameObject[4];
            // g.choices keeps the order of the names, Choice 0 to Choice 3. Each tap passes that
            // choice's RGameShowChoice component to selectChoice.
            for (int i = 0; i < 4; i++) {
                var c = Child(board.transform, "Choice " + i).AddComponent<RGameShowChoice>();
                c.choiceText = Add<TextMeshPro>(c.transform, "Label");
                c.checkMark = Child(c.transform, "Check Mark", false);
                c.anim = c.gameObject.AddComponent<Animator>();
                Tap(c.gameObject, false, g, "selectChoice", c);
                g.choices[i] = c.gameObject;
            }
            g.submitButton = Child(t, "Submit", false);
            Tap(g.submitButton, false, g, "submitAnswer", null);
            g.canvasObject = Child(t, "Canvas");
            g.feedbackObject = Child(g.canvasObject.transform, "Feedback", false);
            g.correctFeedback = Child(g.feedbackObject.transform, "Correct", false);
            g.incorrectFeedback = Child(g.feedbackObject.transform, "Incorrect", false);
            // The facts are UI Text under the canvas, while the question is a TextMeshPro.
            g.factTextCorrect = Add<Text>(g.correctFeedback.transform, "Fact");
            g.factTextIncorrect = Add<Text>(g.incorrectFeedback.transform, "Fact");
            // The retry ad sits only under the Incorrect panel. Exit sits under the shared
            // Feedback parent, so both outcomes reach it.
            g.watchAdButton = Child(g.incorrectFeedback.transform, "Watch Ad");
            UIButton(g.watchAdButton, g, "watchAd");
            UIButton(Child(g.feedbackObject.transform, "Exit"), g, "exitShow");
        });
    }
}
