// Issue 3: the town hub (MITEVIK): buildings, daily reward, tutorials, modifiers, pause and settings.
using System;
using System.Collections.Generic;
using System.Linq;
using MITEVIK;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Manager = MITEVIK.MITEVIK;
using Data = MITEVIK.RPlayerData;
using Main = MITEVIK.RMain;

/// <summary>
/// Drives the town hub end to end through the test host: a test seeds a save (or none, for a first
/// boot), loads RMain so the manager is made from the game prefab, then taps, clicks and drags as a
/// player would before checking the manager's data, the hub's buttons and the scenes that load.
/// Reload brings the hub back after a building has left for another scene, and changes made to
/// m.data between reloads carry into the next hub load. Scene loads, tutorial lines and reward
/// animations are awaited with RunUntil or Run against simulated time, and most tests end by
/// requiring that no exception was logged.
/// </summary>
public class HubTests : EngineTest {
    /// <summary>
    /// Assigned only by Reload, so it points at the RMain of the hub most recently loaded.
    /// </summary>
    Main main;
    /// <summary>
    /// Read through the singleton on each use rather than stored.
    /// </summary>
    Manager m { get { return Manager.instance; } }
    RTutorial tut { get { return m.tutorials; } }

    // A save as the game writes it for a player past every town tutorial.
    static Data Veteran(params string[] cards) {
        var d = new Data();
        d.isSecondBoot = true;
        d.isFirstGameTutorial = d.isFirstStoreTutorial = d.isFirstStoreInStoreTutorial = false;
        d.isFirstGalleryTutorial = d.isFirstGalleryInGalleryTutorial = false;
        d.isStoreUnlocked = d.isGalleryUnlocked = d.NOTisFirstDYKTutorial = true;
        // Each name given adds one copy, so Veteran("Almond", "Almond", "Banana") holds Almond 2
        // and Banana 1, and numCardsUnlocked becomes 2, the count of distinct names.
        foreach (var c in cards) d.inventory[c] = d.inventory.TryGetValue(c, out int n) ? n + 1 : 1;
        d.numCardsUnlocked = d.inventory.Count;
        return d;
    }

    // The hub opened alone (RMain.Awake makes the manager from "Game Prefab"), over the save given.
    void OpenHub(Data save = null) {
        // Written before any scene registers or loads, so the hub's first load reads it.
        if (save != null) save.saveData();
        GameScenes.RegisterGamePrefab();
        GameScenes.RegisterHub();
        // The scenes the buildings lead to are registered empty, so a test only checks that the
        // hub switches to them.
        foreach (var s in new[] { "RGame", "RStore2", "RGallery2", "RGameShow" }) Host.RegisterScene(s, () => { });
        Reload();
    }

    void Reload() {
        // Loads the hub synchronously, then runs one frame so its start-up code has run before a
        // test looks at it.
        Host.LoadSceneNow("RMain");
        main = GameObject.Find("RMain").GetComponent<Main>();
        Host.Frame();
    }

    // Taps through a town tutorial, one line at a time; returns the lines as shown.
    List<string> TapThrough(int lines) {
        var shown = new List<string>();
        for (int i = 0; i < lines; i++) {
            // Each line must reach the point where it waits for a tap within ten seconds or the
            // test fails; its text is read then, before the tap moves on.
            Assert.True(Host.RunUntil(() => tut.tapForNextLine, 10f));
            shown.Add(tut.tutorialText.text);
            Tap();
        }
        // Half a second more lets what follows the last line play out before the caller checks.
        Host.Run(0.5f);
        return shown;
    }

    /// <summary>
    /// Only direct children of the town are searched; First throws when no building has that name.
    /// </summary>
    GameObject Building(string name) { return main.town.transform.Cast<Transform>().First(t => t.name == name).gameObject; }
    /// <summary>
    /// A building counts as usable when its RMonoButton is enabled, whatever the active state of
    /// its GameObject.
    /// </summary>
    bool On(GameObject b) { return b.GetComponent<RMonoButton>().enabled; }

    // Drags the town by the mouse over frames; returns how far it moved.
    float DragTown(float dx) {
        float x0 = main.town.transform.position.x;
        Input.SetMousePosition(new Vector3(540, 900, 0));
        Input.PressMouse(0);
        Host.Frame();
        // The pointer moves in five equal steps, one per frame: for dx = -200 it passes x = 500,
        // 460, 420, 380 and 340 after the press at 540.
        for (int i = 1; i <= 5; i++) {
            Input.SetMousePosition(new Vector3(540 + dx * i / 5, 900, 0));
            Host.Frame();
        }
        Input.ReleaseMouse(0);
        Host.Frame();
        // The result is in world units, while dx is in screen pixels.
        return main.town.transform.position.x - x0;
    }

    bool LoadsScene(string building, string scene, float seconds) {
        Pointer.Click(Building(building));
        bool left = Host.RunUntil(() => Host.sceneName == scene, seconds);
        // Returns to the hub whether or not the scene changed, so the next check starts from the
        // town.
        Reload();
        return left;
    }

    /// <summary>
    /// A veteran save with three cards: the Broccoli Boys card makes its building appear, and that
    /// building is introduced only on the first hub load.
    /// </summary>
    [Fact]
    public void Town_ShowsWhatTheSaveUnlocks_PansOnDrag_AndEachBuildingLoadsItsScene() {
        OpenHub(Veteran("Almond", "Banana", "Broccoli Boys"));
        Assert.Equal("MITEVIK", m.name);
        Assert.False(m.loadingScreen.activeSelf);
        Assert.False(m.splashScreen.activeSelf);
        Assert.True(m.bgm.isPlaying);
        foreach (var b in new[] { "Arcade", "Blimp", "Store", "Gallery", "DYK", "House 0", "House 1", "Broccoli Boys" })
            Assert.True(Building(b).activeSelf, b);
        foreach (var b in new[] { "House 2", "Golden Kale" }) Assert.False(Building(b).activeSelf, b);
        Assert.Equal("Available", main.dykButton.GetComponent<Animator>().lastPlayedState);
        // Each new building is introduced once, in smoke.
        Assert.Equal(new[] { "Broccoli Boys" }, m.data.alreadyIntroduced);
        Assert.Equal(new[] { 0, 2 }, m.data.alreadyIntroducedDefaultBuildings);
        // An introduction shows as one child added to the building, which must appear within three
        // seconds on both Broccoli Boys and House 1.
        Assert.True(Host.RunUntil(() => Building("Broccoli Boys").transform.childCount == 1 && Building("House 1").transform.childCount == 1, 3f));

        Host.Run(0.5f);
        Assert.Equal(-10f, main.town.transform.position.x);   // the scene's startX
        // A 200-pixel drag to the left must move the town more than two units left.
        Assert.True(DragTown(-200) < -2f);
        // A popup with an RPanningController holds the town still while it is on.
        var popup = new GameObject("Popup");
        // The popup stays inactive until panning is assigned, so the controller is first enabled
        // with its reference already set.
        popup.SetActive(false);
        popup.AddComponent<RPanningController>().panning = main.panning;
        popup.SetActive(true);
        // While the popup is active the same drag moves the town not at all.
        Assert.Equal(0f, DragTown(-200));
        popup.SetActive(false);
        Assert.True(DragTown(-200) < -2f);
        DragTown(800);   // a flick that coasts past the left end rebounds inside it
        Host.Run(3f);
        // ViewportToWorldPoint(Vector3.up) lies on the screen's left edge, so after the rebound
        // the town's x must sit more than 0.2 units left of it.
        Assert.True(main.town.transform.position.x < Camera.main.ViewportToWorldPoint(Vector3.up).x - 0.2f);

        Assert.True(LoadsScene("Store", "RStore2", 1f));
        Assert.Equal("Transition", m.transitions.anim.lastPlayedState);
        Host.Run(1f);
        Assert.Equal(0, Building("Broccoli Boys").transform.childCount);  // introduced once only
        Assert.True(LoadsScene("Gallery", "RGallery2", 1f));
        Assert.True(LoadsScene("DYK", "RGameShow", 1f));
        // Entering the DYK scene pushes the next DYK 24 hours ahead; the 23.9 lower bound leaves
        // room for time passing between the two readings.
        Assert.InRange((m.data.nextDYKAvailable - DateTime.Now).TotalHours, 23.9, 24.0);
        Assert.Equal("Unavailable", main.dykButton.GetComponent<Animator>().lastPlayedState);
        Assert.False(On(main.dykButton));

        Pointer.Click(Building("Arcade"));
        Assert.True(m.loadingScreen.activeSelf);
        Assert.Equal("Game Start", main.townSFX.lastOneShot.name);
        // Together these bound the arcade's load: RGame must not arrive within 6.9 seconds of the
        // click but must within the next 0.2, so about seven seconds.
        Assert.False(Host.RunUntil(() => Host.sceneName == "RGame", 6.9f));
        Assert.True(Host.RunUntil(() => Host.sceneName == "RGame", 0.2f));
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Yesterday's claim at slot 4 with 5 gems: the panel opens over a locked town, and submitting
    /// pays slot 4's reward.
    /// </summary>
    [Fact]
    public void Daily_YesterdaysClaimOnASecondBoot_SubmitPaysTheSlotAndAdvances() {
        var save = Veteran();
        save.isDailyEligible = true;
        save.lastDailyCollectedDate = DateTime.Now.AddDays(-1);
        save.dailyCollectedIndex = 4;
        save.gems = 5;
        OpenHub(save);
        var d = main.dailies;
        Assert.True(d.dailyRewardsUI.activeSelf);
        Assert.False(main.panning.enabled);
        foreach (var b in new[] { main.gameButton, main.blimpButton, main.storeButton, main.galleryButton }) Assert.False(On(b));
        // Slot 4 is the one on offer: its progress marker shows, slot 3's reward is already
        // revealed and slot 4's is still hidden.
        Assert.True(d.dailyRewardProgressMarkers[4].activeSelf);
        Assert.True(d.dailyRewardRewards[3].activeSelf);
        Assert.False(d.dailyRewardRewards[4].activeSelf);

        Assert.True(Pointer.Click(d.submitButton.gameObject));
        Assert.False(d.dailyRewardDoors[4].activeSelf);
        Assert.True(d.dailyRewardRewards[4].activeSelf);
        Assert.Equal(5, m.data.dailyCollectedIndex);
        Assert.Equal(DateTime.Today, m.data.lastDailyCollectedDate.Date);
        Host.Frame();
        // The wallet updates a frame after the claim; 15 from 5 means slot 4 pays 10 gems.
        Assert.Equal(15, m.wallet.gemAmount);
        Assert.Equal(15, m.data.gems);
        // Three seconds later the panel has closed and the town is usable again.
        Host.Run(3f);
        Assert.False(d.dailyRewardsUI.activeSelf);
        Assert.True(main.panning.enabled);
        foreach (var b in new[] { main.gameButton, main.blimpButton, main.storeButton, main.galleryButton }) Assert.True(On(b));
        Assert.Equal("15", m.wallet.gemText.text);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Index 6 is the last slot: claiming it wraps the index to 0 and adds exactly one card other
    /// than Almond, rare or legendary, which the panel's card container then shows.
    /// </summary>
    [Fact]
    public void Daily_TheSeventhSlotGivesARareOrLegendaryCardAndWrapsToTheFirst() {
        var save = Veteran("Almond");
        save.isDailyEligible = true;
        save.lastDailyCollectedDate = DateTime.Now.AddDays(-1);
        save.dailyCollectedIndex = 6;
        OpenHub(save);
        Pointer.Click(main.dailies.submitButton.gameObject);
        Host.Frame();
        Assert.Equal(0, m.data.dailyCollectedIndex);
        // Single also fails the test if the claim added more than one new name.
        var won = m.data.inventory.Keys.Single(k => k != "Almond");
        Assert.Contains(GameScenes.Cards.Single(c => c.name == won).rarity, new[] { MITEVIK.Rarity.RARE, MITEVIK.Rarity.LEGENDARY });
        Assert.Equal(2, m.data.numCardsUnlocked);
        Assert.Equal(won, main.dailies.cardContainer.GetComponentInChildren<RCollectible>().characterName);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Calls getIsEligible directly; the after helper stamps a last-claim date and asks again.
    /// </summary>
    [Fact]
    public void Daily_EligibleOnlyOnTheCalendarDayAfterTheLastClaim() {
        OpenHub(Veteran());
        var d = main.dailies;
        Func<DateTime, bool> after = last => { m.data.lastDailyCollectedDate = last; return d.getIsEligible(); };
        m.data.isDailyEligible = true;
        DateTime now = DateTime.Now;
        Assert.True(after(DateTime.MinValue));  // the first claim stamps today at once
        Assert.Equal(DateTime.Today, m.data.lastDailyCollectedDate.Date);
        // Because the first claim stamped today, asking again the same day is refused.
        Assert.False(d.getIsEligible());
        Assert.True(after(now.AddDays(-1)));
        Assert.False(after(now));
        // A two-day gap is refused too.
        Assert.False(after(now.AddDays(-2)));
        // Month and year ends roll over to the 1st (only a clock on the 1st can see the true case).
        DateTime lastOfPreviousMonth = now.Date.AddDays(-now.Day);
        Assert.Equal(now.Day == 1, after(lastOfPreviousMonth));
        Assert.Equal(now.Day == 1 && now.Month == 1, after(new DateTime(now.Year - 1, 12, 31)));
        // On the 15th this gives the 14th of the month before: the day number is yesterday's but
        // the month is not, so the check must compare more than the day of the month.
        Assert.False(after(now.AddMonths(-1).AddDays(-1)));  // the right day of another month
        // Eligibility also needs NOTisFirstDYKTutorial set, isDailyEligible set and
        // RDailyReward.isCollected clear; each is switched off in turn below.
        m.data.lastDailyCollectedDate = now.AddDays(-1);
        m.data.NOTisFirstDYKTutorial = false;
        Assert.False(d.getIsEligible());
        m.data.NOTisFirstDYKTutorial = true;
        m.data.isDailyEligible = false;
        Assert.False(d.getIsEligible());
        m.data.isDailyEligible = true;
        // isCollected is static, so once set it holds for every RDailyReward in the process until
        // something resets it.
        RDailyReward.isCollected = true;
        Assert.False(d.getIsEligible());
    }

    /// <summary>
    /// Without a save the hub opens as a first boot on the first tutorial, with arcade and blimp
    /// hidden and music off.
    /// </summary>
    [Fact]
    public void FirstTutorial_EachTapShowsTheNextLine_ThenTheArcadeOpensAndTheFlagClears() {
        OpenHub();
        Assert.False(main.gameButton.activeSelf);
        Assert.False(main.blimpButton.activeSelf);
        Assert.False(m.bgm.isPlaying);
        Assert.True(tut.gameObject.activeSelf);
        Assert.Equal("Show", tut.anim.lastPlayedState);
        Assert.True(Host.RunUntil(() => tut.tapForNextLine, 5f));
        Assert.Equal("First line 1.", tut.tutorialText.text);
        Host.Run(1f);
        Assert.Equal("First line 1.", tut.tutorialText.text);  // waits for the tap
        Input.PressMouse(0);   // a tap held on: the next line types out at once, then waits for the lift
        Host.Run(0.5f);
        Assert.Equal("First line 2.", tut.tutorialText.text);
        Assert.False(tut.tapForNextLine);
        Input.ReleaseMouse(0);
        // Only after the release does the line accept the next tap, within a tenth of a second.
        Assert.True(Host.RunUntil(() => tut.tapForNextLine, 0.1f));
        Assert.False(main.gameButton.activeSelf);
        var rest = TapThrough(6);
        Assert.Equal("First line 7.", rest.Last());
        Assert.True(main.gameButton.activeSelf);
        Assert.True(main.blimpButton.activeSelf);
        Assert.False(m.data.isFirstGameTutorial);
        Assert.Equal("Hide", tut.anim.lastPlayedState);
        Assert.True(On(main.gameButton) && main.panning.enabled && m.bgm.isPlaying);
        // Finishing it records exactly one standard analytics event, named for the first tutorial.
        Assert.Single(Kochava.standardEvents);
        Assert.Equal("First Tutorial", Kochava.standardEvents[0].level);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// From a save past only the first tutorial, each hub load runs at most one town tutorial, and
    /// each waits for the flag its predecessor leaves behind.
    /// </summary>
    [Fact]
    public void TownTutorials_RunOnePerHubLoadInTheOrderLoadDataGives() {
        var save = new Data();
        save.isFirstGameTutorial = false;
        OpenHub(save);
        Assert.False(main.storeButton.activeSelf);
        // The store tutorial is four lines; finishing it shows the store and marks it unlocked.
        TapThrough(4);
        Assert.True(main.storeButton.activeSelf);
        Assert.True(On(main.gameButton));
        Assert.True(m.data.isStoreUnlocked && !m.data.isFirstStoreTutorial);

        // The gallery waits for the store's own tutorial; nothing runs meanwhile.
        Reload();
        // Counting Show plays before and after two seconds keeps the check independent of
        // tutorials shown on earlier loads.
        int shows = tut.anim.playedStates.Count(s => s == "Show");
        Host.Run(2f);
        Assert.Equal(shows, tut.anim.playedStates.Count(s => s == "Show"));
        Assert.False(main.galleryButton.activeSelf);

        m.data.isFirstStoreInStoreTutorial = false;  // as the store's tutorial leaves it
        for (int visit = 0; visit < 2; visit++) {   // repeats until the gallery's own tutorial is done
            Reload();
            // On the first visit the gallery appears only through its tutorial; on the second it
            // is already shown, yet the tutorial runs again since its in-gallery flag is still
            // set.
            Assert.Equal(visit == 1, main.galleryButton.activeSelf);
            TapThrough(4);
            Assert.True(main.galleryButton.activeSelf);
            Assert.True(m.data.isGalleryUnlocked);
            Assert.True(main.galleryButton.GetComponent<BoxCollider>().enabled);
        }

        m.data.isFirstGalleryInGalleryTutorial = false;  // as the gallery's tutorial leaves it
        Reload();
        // Music stays off while the three-line DYK tutorial runs and comes on once it ends.
        Assert.False(m.bgm.isPlaying);
        TapThrough(3);
        Assert.True(main.dykButton.activeSelf);
        Assert.True(m.data.NOTisFirstDYKTutorial);
        Assert.True(m.bgm.isPlaying);

        // With every tutorial done, a further load shows none.
        Reload();
        shows = tut.anim.playedStates.Count(s => s == "Show");
        Host.Run(2f);
        Assert.Equal(shows, tut.anim.playedStates.Count(s => s == "Show"));
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Each slot under modContent holds its mod as first child, named for the card; tests click the
    /// slot, which is the mod's parent.
    /// </summary>
    GameObject Mod(string name) {
        return main.modContent.transform.Cast<Transform>().Select(c => c.GetChild(0)).First(t => t.name == name).gameObject;
    }

    /// <summary>
    /// A mod counts as equipped while an RModHighlighter sits under it.
    /// </summary>
    bool Lit(string mod) { return Mod(mod).GetComponentInChildren<RModHighlighter>() != null; }

    /// <summary>
    /// Two copies of Almond and one Banana give a single mod, Almond's, whose effect must reach the
    /// run's manager.
    /// </summary>
    [Fact]
    public void Mods_TwoCopiesOfACardGiveAModThatReachesTheRun() {
        OpenHub(Veteran("Almond", "Almond", "Banana"));
        Assert.Equal(1, main.modContent.transform.childCount);
        Pointer.Click(main.blimpButton);
        // Opening the mod panel disables the arcade button and town panning until the panel
        // closes.
        Assert.Equal("ToggleModOn", main.anim.lastPlayedState);
        Assert.False(On(main.gameButton) || main.panning.enabled);
        Assert.True(Pointer.Click(Mod("Almond").transform.parent.gameObject));
        Assert.True(Lit("Almond"));
        Assert.Equal("x 4", main.heartText.text);
        Pointer.Click(GameObject.Find("Close Mods"));
        Assert.Equal("ToggleModOff", main.anim.lastPlayedState);
        Assert.True(On(main.blimpButton));
        Pointer.Click(main.gameButton);
        Assert.True(Host.RunUntil(() => Host.sceneName == "RGame", 8f));
        // The equipped mod reaches the run as an ENERGY entry of 1 in the manager's modDict.
        Assert.Equal(1, m.modDict[Stats.ENERGY]);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Equipping three of four mods shows their summed effects in the panel's readouts; a fourth is
    /// refused until one is unequipped.
    /// </summary>
    [Fact]
    public void Mods_AtMostThreeAreEquipped_AndUnequippingRestoresTheTally() {
        OpenHub(Veteran("Almond Ninja", "Almond Ninja", "Salmon Sensei", "Salmon Sensei", "Golden Kale", "Golden Kale", "Broccoli Boys", "Broccoli Boys"));
        Assert.Equal(4, main.modContent.transform.childCount);
        Action<string> click = name => Pointer.Click(Mod(name).transform.parent.gameObject);
        click("Almond Ninja");
        click("Salmon Sensei");
        click("Golden Kale");
        Assert.Equal("Pain 4", main.modDifficultySpriteRenderer.sprite.name);   // blood pressure -1 + 2
        Assert.True(main.gameSkip.activeSelf && !main.failRedo.activeSelf);
        Assert.Equal("lv. 2", main.gameSkipText.text);                         // sleep 1 + 1
        Assert.Equal(" x 3", main.coinMultiplierText.text);                     // mood 2
        Assert.Equal("x 3", main.heartText.text);
        Assert.Equal("Pain 2", main.modSpeedSpriteRenderer.sprite.name);       // concentration -2

        click("Broccoli Boys");  // the fourth is refused
        Assert.False(Lit("Broccoli Boys"));
        Assert.Equal(3, main.equippedMods.Count);
        Assert.False(main.goldHeart.activeSelf);

        click("Salmon Sensei");  // unequip
        Host.Frame();
        Assert.False(Lit("Salmon Sensei"));
        // With Salmon Sensei off, the difficulty sprite drops from Pain 4 to Pain 2.
        Assert.Equal("Pain 2", main.modDifficultySpriteRenderer.sprite.name);
        click("Broccoli Boys");
        // The freed slot lets Broccoli Boys equip, showing its gold heart at level 2.
        Assert.True(main.goldHeart.activeSelf);
        Assert.Equal("lv. 2", main.goldText.text);
        Assert.Equal("x 4", main.heartText.text);
        click("Salmon Sensei");  // its button equips again
        Assert.Equal(3, main.equippedMods.Count);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Pausing stores the running time scale, 1.12 here, sets it to 0 and brings the same value
    /// back on resume.
    /// </summary>
    [Fact]
    public void Pause_MenuStopsTimeAndRestoresIt_WithDialogueSoundSocialAndVersion() {
        OpenHub(Veteran());
        m.pauseButton.SetActive(true);  // as RInit turns it on at boot
        Time.timeScale = 1.12f;
        Pointer.Click(m.pauseButton);
        Assert.True(m.pauseMenu.activeSelf);
        Assert.False(m.achievementMenuButton.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Host.Frame();
        // The version text is filled in by the next frame, not when the menu opens.
        Assert.Equal("version 1.0", m.pauseMenu.GetComponentInChildren<RVersionTextSetter>().buildVersionText.text);
        Pointer.Click(GameObject.Find("Facebook"));
        Assert.Equal(new[] { GameScenes.SiteUrl }, Host.openedURLs);
        var sound = m.soundManager;
        GameObject.Find("SFX Volume").GetComponent<Slider>().value = -12f;   // the player moves the volume sliders
        GameObject.Find("Music Volume").GetComponent<Slider>().value = -6f;
        Assert.True(sound.mixer.GetFloat("sfxVolume", out float sfx) && sfx == -12f);
        Assert.True(sound.mixer.GetFloat("noFxVolume", out float music) && music == -6f);
        // pauseFxVolume follows the music slider, so it too reads -6.
        Assert.True(sound.mixer.GetFloat("pauseFxVolume", out float pauseFx) && pauseFx == -6f);
        Assert.Same(sound.paused, AudioMixerSnapshot.lastTransitioned);
        Pointer.Click(GameObject.Find("Resume"));
        Assert.Same(sound.unpaused, AudioMixerSnapshot.lastTransitioned);
        // Resume returns to the unpaused snapshot over 0.2 seconds.
        Assert.Equal(0.2f, AudioMixerSnapshot.lastTransitionTime);
        Assert.False(m.pauseMenu.activeSelf);
        Assert.Equal(1.12f, Time.timeScale);

        // With isGPGSEnabled set, the pause menu also offers the achievements button, which opens
        // the achievements UI once.
        m.isGPGSEnabled = true;
        Pointer.Click(m.pauseButton);
        Assert.True(m.achievementMenuButton.activeSelf);
        Pointer.Click(m.achievementMenuButton);
        Assert.Equal(1, ((UnityEngine.SocialPlatforms.Local)Social.Active).achievementsUIShown);
        // A further press leaves the menu, so time runs at 1.12 again before the dialogue opens.
        Pointer.Click(m.pauseButton);

        m.dialogueBox.openDialogue("Not enough coins!");
        Assert.True(m.dialogueBox.gameObject.activeSelf);
        Assert.Equal("Not enough coins!", m.dialogueBox.text.text);
        // An open dialogue stops time too, and closing it restores the 1.12 it found.
        Assert.Equal(0f, Time.timeScale);
        m.dialogueBox.closeDialogue();
        Assert.False(m.dialogueBox.gameObject.activeSelf);
        Assert.Equal(1.12f, Time.timeScale);
        Time.timeScale = 0f;   // opened over a pause, it closes to normal speed
        m.dialogueBox.openDialogue("Paused");
        m.dialogueBox.closeDialogue();
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Covers several small hub parts: the loading snippet, richard's expressions, the animation
    /// event relay and the particle sorter.
    /// </summary>
    [Fact]
    public void LoadingPanel_ShowsADidYouKnowSnippet_AndTheHubsSmallParts() {
        OpenHub(Veteran());
        Pointer.Click(main.gameButton);
        var snippet = m.loadingScreen.GetComponentInChildren<RSnippetGenerator>();
        Assert.Equal("Did you know...", snippet.text.text);
        Assert.False(snippet.text.resizeTextForBestFit);
        // After about a second the opening line gives way to one of the facts, now resized to fit.
        Host.Run(1.05f);
        Assert.Contains(snippet.text.text, new[] { "Almonds are seeds.", "Broccoli is a flower." });
        Assert.True(snippet.text.resizeTextForBestFit);

        var richard = tut.richard;
        richard.expressionIs("Evil");
        Assert.Same(richard.expressions[(int)ExpressionType.EVIL], richard.img.sprite);
        // An unknown expression name leaves the current sprite in place.
        richard.expressionIs("unknown");
        Assert.Same(richard.expressions[(int)ExpressionType.EVIL], richard.img.sprite);

        // A clip's events relay through RAnimationEvent.
        var calls = new List<string>();
        var host = new GameObject("Animated");
        var relay = host.AddComponent<RAnimationEvent>();
        relay.onAnimationBegin.AddListener(() => calls.Add("begin"));
        relay.onAnimationComplete.AddListener(() => calls.Add("complete"));
        relay.onAnimationTimeOutComplete.AddListener(() => calls.Add("timeout"));
        var anim = host.AddComponent<Animator>();
        // A one-second clip with begin at 0, and complete and its timeout both at 0.5.
        anim.runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip("Pop", 1f,
            new AnimationEvent(0f, "animationBegin"), new AnimationEvent(0.5f, "animationComplete"), new AnimationEvent(0.5f, "animationCompleteTimeout")));
        anim.Play("Pop");
        Host.Run(0.3f);
        Assert.Equal(new[] { "begin" }, calls);
        Host.Run(0.3f);
        // By 0.6 seconds begin and complete have fired but the timeout listener has not; it fires
        // by 1.2 seconds, so it runs some time after its 0.5 event.
        Assert.Equal(new[] { "begin", "complete" }, calls);
        Host.Run(0.6f);
        Assert.Equal(new[] { "begin", "complete", "timeout" }, calls);

        // The sorter is built as part of a scene so its setup runs during the load; the renderer
        // then carries its layer and order.
        Host.BuildScene(() => {
            var sparks = new GameObject("Sparks").AddComponent<ParticleSystem>();
            var sorter = sparks.gameObject.AddComponent<RParticleSorter>();
            sorter.ps = sparks;
            sorter.sortingLayerName = "Foreground";
            sorter.sortingOrder = 7;
        });
        var r = GameObject.Find("Sparks").GetComponent<Renderer>();
        Assert.Equal("Foreground", r.sortingLayerName);
        Assert.Equal(7, r.sortingOrder);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// RCynoro adds one copy per award, counting each new name in numCardsUnlocked, and its game
    /// start reaches RGame within 0.1 seconds rather than the arcade's seven.
    /// </summary>
    [Fact]
    public void Cynoro_AwardsTheNamedCardAndStartsARun() {
        OpenHub(Veteran("Almond"));
        var cy = new GameObject("Cynoro").AddComponent<RCynoro>();
        cy.awardCard("Almond");
        cy.awardCard("Golden Kale");
        Assert.Equal(2, m.data.inventory["Almond"]);
        Assert.Equal(1, m.data.inventory["Golden Kale"]);
        Assert.Equal(2, m.data.numCardsUnlocked);
        cy.startLoadGame();
        Assert.True(m.loadingScreen.activeSelf);
        Assert.True(Host.RunUntil(() => Host.sceneName == "RGame", 0.1f));
        Assert.Empty(Host.exceptions);
    }
}
