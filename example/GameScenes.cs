// The host's part of the game's assets: the "Game Prefab" resource, the splash scene and the hub scene "RMain",
// built as the scenes and prefabs hold them (objects, components and inspector values; art is blank placeholders).
using System.Collections.Generic;
using System.IO;
using MITEVIK;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Manager = MITEVIK.MITEVIK;

/// <summary>
/// Static builders for the host's scenes and prefabs: the small helpers make named children and
/// components, and the Register methods hand the finished prefab or a scene-building delegate to
/// Host, which OpenSplash calls in the order a start needs.
/// </summary>
public static class GameScenes {
    // The cards of the libraries: name, rarity, first stat and level, second stat and level.
    public class CardInfo {
        /// <summary>
        /// level1 and level2 are read only by NewMod; cards built by NewCard take the two stats but
        /// no levels.
        /// </summary>
        public string name; public MITEVIK.Rarity rarity; public Stats stat1; public int level1; public Stats stat2; public int level2;
        /// <summary>
        /// The second stat is optional and defaults to Stats.NULL with level 0, so a one-stat entry
        /// such as "Almond" leaves the card's and mod's second stat empty.
        /// </summary>
        public CardInfo(string n, MITEVIK.Rarity r, Stats s1, int l1, Stats s2 = Stats.NULL, int l2 = 0) {
            name = n; rarity = r; stat1 = s1; level1 = l1; stat2 = s2; level2 = l2;
        }
    }

    /// <summary>
    /// Each entry's rarity, cast to int, picks the folder and collectible parent it lands in, so
    /// the eight entries give two cards, two mods and two collectibles per rarity; the LEGENDARY
    /// entries also become hub buildings keyed by their name.
    /// </summary>
    public static readonly CardInfo[] Cards = {
        new CardInfo("Almond", MITEVIK.Rarity.COMMON, Stats.ENERGY, 1),
        new CardInfo("Banana", MITEVIK.Rarity.COMMON, Stats.MOOD, 1),
        new CardInfo("Steamed Broccoli", MITEVIK.Rarity.UNCOMMON, Stats.IMMUNITY, 1),
        new CardInfo("Carrot Sticks", MITEVIK.Rarity.UNCOMMON, Stats.CONCENTRATION, 1),
        new CardInfo("Almond Ninja", MITEVIK.Rarity.RARE, Stats.SLEEP, 1, Stats.BLOOD_PRESSURE, -1),
        new CardInfo("Salmon Sensei", MITEVIK.Rarity.RARE, Stats.BLOOD_PRESSURE, 2, Stats.CONCENTRATION, -2),
        new CardInfo("Broccoli Boys", MITEVIK.Rarity.LEGENDARY, Stats.IMMUNITY, 2, Stats.ENERGY, 1),
        new CardInfo("Golden Kale", MITEVIK.Rarity.LEGENDARY, Stats.MOOD, 2, Stats.SLEEP, 1),
    };

    /// <summary>
    /// Indexed by (int)Rarity in BuildLibraries, NewCard and NewMod, and by the loop index
    /// elsewhere, so its four entries must follow the Rarity order and match the four-slot library
    /// arrays.
    /// </summary>
    public static readonly string[] RarityNames = { "Common", "Uncommon", "Rare", "Legendary" };

    // The site the pause menu's social button opens.
    public const string SiteUrl = "https://example.org/pizzacade";

    // Tutorial lines: as many as the tutorials index into (the in-store one reads up to line 19).
    static string[] Lines(string topic, int count) {
        var lines = new string[count];
        for (int i = 0; i < count; i++) lines[i] = topic + " line " + (i + 1) + ".";
        return lines;
    }

    // ---- small builders ----

    // A data file shipped with the game's code (src/MITEVIK/Resources/<name>.xml), copied beside the program.
    public static TextAsset Data(string name) {
        // Resolved against the program's own folder, so Data("Snippets") reads
        // BaseDirectory/Resources/Snippets.xml at build time; if the file is absent,
        // File.ReadAllText throws and the prefab is never built.
        string path = Path.Combine(System.AppContext.BaseDirectory, "Resources", name + ".xml");
        // The asset is named with the bare name, without folder or extension.
        return new TextAsset(File.ReadAllText(path)) { name = name };
    }

    public static GameObject Child(Transform parent, string name, bool active = true) {
        var go = new GameObject(name);
        // With no parent the object stays at the scene root; worldPositionStays false keeps its
        // local transform values instead of preserving a world position.
        if (parent != null) go.transform.SetParent(parent, false);
        // Objects built with active false (menus, templates, the tutorial) start hidden and stay
        // so until game code turns them on.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Shorthand for a new child holding one component; the active flag applies to that child.
    /// </summary>
    public static T Add<T>(Transform parent, string name, bool active = true) where T : Component {
        return Child(parent, name, active).AddComponent<T>();
    }

    static Text NewText(Transform parent, string name, string value = "") {
        var t = Add<Text>(parent, name);
        t.text = value;
        return t;
    }

    static TextMeshPro NewTMP(Transform parent, string name) {
        return Add<TextMeshPro>(parent, name);
    }

    /// <summary>
    /// The clip may be null, as for the hub's town SFX, whose source is filled in at run time.
    /// </summary>
    static AudioSource NewAudio(Transform parent, string name, AudioClip clip, bool loop = false) {
        var a = Add<AudioSource>(parent, name);
        a.clip = clip;
        a.loop = loop;
        return a;
    }

    /// <summary>
    /// Sprite names are the prefix plus a zero-based index: Sprites("Pain ", 7) gives "Pain 0" to
    /// "Pain 6", and Sprites("Richard ", 4) gives one sprite per ExpressionType value.
    /// </summary>
    static Sprite[] Sprites(string prefix, int count) {
        var s = new Sprite[count];
        for (int i = 0; i < count; i++) s[i] = new Sprite(prefix + i);
        return s;
    }

    static GameObject[] Children(Transform parent, string prefix, int count, bool active) {
        var list = new GameObject[count];
        // Names run "Slot 0", "Slot 1" and so on, with a space after the prefix.
        for (int i = 0; i < count; i++) list[i] = Child(parent, prefix + " " + i, active);
        return list;
    }

    // A prefab holding a sprite (smoke puffs, highlights).
    public static GameObject SpritePrefab(string name) {
        // The sprite carries the prefab's name, so each prefab is told apart by its placeholder
        // art.
        return Host.Prefab(name, go => go.AddComponent<SpriteRenderer>().sprite = new Sprite(name));
    }

    // An RMonoButton on a sprite: its release calls method on target.
    public static RMonoButton MonoButton(GameObject go, Object target, string method) {
        var b = go.AddComponent<RMonoButton>();
        // Reads the SpriteRenderer already on the object, so callers must add it first, as
        // Building does before calling here.
        b.sr = go.GetComponent<SpriteRenderer>();
        // With a null target no listener is wired, so the button's release does nothing; the
        // houses and legendary buildings are built this way.
        if (target != null) b.releasedEvent.AddPersistentListener(target, method);
        return b;
    }

    // ---- (a) the "Game Prefab" resource ----

    // Builds the MITEVIK manager prefab and registers it as the resource "Game Prefab"; returns the prefab.
    public static GameObject RegisterGamePrefab() {
        // One smoke prefab for the manager, handed to its daily reward calendar.
        var smoke = SpritePrefab("Smoke");
        // Built as its own prefab, outside the Game Prefab; the manager keeps only its
        // RCollectibleReward component.
        var rewardPrefab = Host.Prefab("Collectible Reward", go => {
            var r = go.AddComponent<RCollectibleReward>();
            r.awardLabel = NewTMP(go.transform, "Award Label");
            r.collectibleParent = Child(go.transform, "Collectible Parent").transform;
            r.coinRewardCommon = 25;
            r.coinRewardUncommon = 50;
            r.coinRewardRare = 5;
            r.coinRewardLegendary = 10;
            // Both award events route back to the reward's own increment methods.
            r.onAwardCoins.AddPersistentListener(r, "incrementCoins");
            r.onAwardGems.AddPersistentListener(r, "incrementGems");
        });

        // Each subsystem is a child of the manager's root and is also stored in a manager field,
        // so the manager reaches it directly.
        var prefab = Host.Prefab("Game Prefab", root => {
            var m = root.AddComponent<Manager>();
            var t = root.transform;
            m.isKochavaTracking = true;
            // The town theme loops; the tutorial brings its own looping track.
            m.bgm = NewAudio(t, "BGM", new AudioClip("Town Theme", 90f), true);
            m.reward = rewardPrefab.GetComponent<RCollectibleReward>();

            // Wallet
            var wallet = Add<RWallet>(t, "Wallet");
            wallet.anim = wallet.gameObject.AddComponent<Animator>();
            wallet.coinContainer = Child(wallet.transform, "Coins");
            wallet.gemContainer = Child(wallet.transform, "Gems");
            wallet.coinText = NewText(wallet.coinContainer.transform, "Coin Text", "0");
            wallet.gemText = NewText(wallet.gemContainer.transform, "Gem Text", "0");
            m.wallet = wallet;

            // Transitions, loading and splash screens
            var transitions = Add<MITEVIK.RTransition>(t, "Transitions");
            transitions.anim = transitions.gameObject.AddComponent<Animator>();
            transitions.loadingIcon = Child(transitions.transform, "Loading Icon", false);
            m.transitions = transitions;
            // The loading screen starts hidden; its snippet text reads the Snippets XML loaded
            // through Data.
            m.loadingScreen = Child(t, "Loading Screen", false);
            var snippet = Add<RSnippetGenerator>(m.loadingScreen.transform, "Snippet");
            snippet.text = snippet.gameObject.AddComponent<Text>();
            snippet.xmlFile = Data("Snippets");
            // The splash screen is the one overlay built active.
            m.splashScreen = Child(t, "Splash Screen", true);

            // Dialogue box, sound (the mixer with its pause snapshots) and achievements
            var dialogue = Add<RDialogueBox>(t, "Dialogue Box", false);
            dialogue.text = NewText(dialogue.transform, "Text");
            m.dialogueBox = dialogue;
            var sound = Add<MITEVIK.RSoundManager>(t, "Sound Manager");
            // The mixer holds two snapshots; the pause button and Resume choose between them
            // through the bool they pass.
            sound.mixer = new AudioMixer();
            sound.paused = new AudioMixerSnapshot();
            sound.unpaused = new AudioMixerSnapshot();
            m.soundManager = sound;
            var gpg = Add<RGPGAchievements>(t, "GPG Achievements");
            gpg.beginnerTier = 100;
            gpg.noviceTier = 500;
            gpg.advancedTier = 1000;
            gpg.masterTier = 2500;
            m.gpgAchievements = gpg;

            // Pause menu and buttons, with the settings: volume sliders, the social link and the version
            m.pauseButton = Child(t, "Pause Button", false);
            var pauseClick = m.pauseButton.AddComponent<Button>();
            // Persistent listeners run in the order they were added: the manager toggles pause
            // first, then the sound manager switches snapshot with true; Resume passes false.
            pauseClick.onClick.AddPersistentListener(m, "togglePause");
            pauseClick.onClick.AddPersistentListener(sound, "togglePauseSnapshot", true);
            m.pauseMenu = Child(t, "Pause Menu", false);
            var menu = m.pauseMenu.transform;
            var resume = Add<Button>(menu, "Resume");
            resume.onClick.AddPersistentListener(m, "togglePause");
            resume.onClick.AddPersistentListener(sound, "togglePauseSnapshot", false);
            // Hidden by default; game code decides when the achievements entry shows.
            m.achievementMenuButton = Child(menu, "Achievements", false);
            m.achievementMenuButton.AddComponent<Button>().onClick.AddPersistentListener(gpg, "showAchievementUI");
            // Two sliders built the same way, differing only in name and handler.
            foreach (var (name, method) in new[] { ("SFX Volume", "setSFXVolume"), ("Music Volume", "setMusicVolume") }) {
                var slider = Add<Slider>(menu, name);
                // The value range is -80 to 0 for both sliders.
                slider.minValue = -80f;
                slider.maxValue = 0f;
                // A dynamic listener passes the slider's current value to the handler, unlike the
                // fixed arguments the buttons pass.
                slider.onValueChanged.AddDynamicPersistentListener(sound, method);
            }
            var social = Add<RSocialButton>(menu, "Facebook");
            social.url = SiteUrl;
            // The click passes an empty string; the address itself comes from the url field set
            // just above.
            social.gameObject.AddComponent<Button>().onClick.AddPersistentListener(social, "navigateToURL", "");
            var version = Add<RVersionTextSetter>(menu, "Version");
            version.buildVersionText = version.gameObject.AddComponent<Text>();
            m.gemStore = Child(t, "Gem Store", false);

            // Tutorials (the canvas is off until a tutorial shows it)
            var tut = Add<RTutorial>(t, "Tutorial", false);
            tut.anim = tut.gameObject.AddComponent<Animator>();
            tut.bgmSource = NewAudio(tut.transform, "Tutorial BGM", new AudioClip("Tutorial Theme", 60f), true);
            tut.sfxSource = NewAudio(tut.transform, "Tutorial SFX", new AudioClip("Blip", 0.05f));
            tut.tutorialText = NewText(tut.transform, "Tutorial Text");
            var richard = Add<Richard>(tut.transform, "Richard");
            richard.img = richard.gameObject.AddComponent<Image>();
            richard.expressions = Sprites("Richard ", 4);
            richard.sounds = new[] { new AudioClip("Richard Laugh", 1f) };
            tut.richard = richard;
            // Each dialogue array must be at least as long as the lines its tutorial reads, or
            // indexing past its end fails.
            tut.firstTutorialDialogue = Lines("First", 7);
            tut.storeTutorialDialogue = Lines("Store", 4);
            tut.storeTutorialDialogueInStore = Lines("In store", 21);
            tut.storeTutorialDialoguePartTwo = Lines("Store part two", 5);
            tut.galleryTutorialDialogue = Lines("Gallery", 4);
            tut.galleryTutorialDialogueInGallery = Lines("In gallery", 3);
            tut.modTutorialDialogue = Lines("Mods", 2);
            tut.dykTutorialDialogue = Lines("Did you know", 3);
            m.tutorials = tut;

            // Daily reward of the manager
            m.dailies = BuildDailies(t, smoke);

            BuildLibraries(m, t);
        });
        // Registered under the same name that RegisterSplash passes to Resources.Load, so this
        // must run before the splash scene is built.
        Host.RegisterResource("Game Prefab", prefab);
        return prefab;
    }

    // The three libraries: cards, mods and collectibles, one folder per rarity (in Rarity order).
    static void BuildLibraries(Manager m, Transform t) {
        var cards = Add<RCardLibrary>(t, "Card Library");
        var mods = Add<RModifierLibrary>(t, "Modifier Library");
        var collectibles = Add<RCollectibleLibrary>(t, "Collectible Library");
        // Every array holds four slots, one per rarity, indexed by (int)Rarity.
        cards.templates = new GameObject[4];
        cards.folders = new GameObject[4];
        mods.templates = new GameObject[4];
        mods.folders = new GameObject[4];
        collectibles.rarityParents = new Transform[4];
        // Chained assignment: both libraries hold the same Sprite object for each stat.
        cards.energyStatSprite = mods.energyStatSprite = new Sprite("Energy");
        cards.bloodPressureStatSprite = mods.bloodPressureStatSprite = new Sprite("Blood Pressure");
        cards.moodStatSprite = mods.moodStatSprite = new Sprite("Mood");
        cards.immunityStatSprite = mods.immunityStatSprite = new Sprite("Immunity");
        cards.concentrationStatSprite = mods.concentrationStatSprite = new Sprite("Concentration");
        cards.sleepStatSprite = mods.sleepStatSprite = new Sprite("Sleep");
        // For rarity 2, for example, this makes the inactive "Rare Template" card and mod, the
        // visible "Rare" folders and the "Rare" collectible parent.
        for (int r = 0; r < 4; r++) {
            var cardTemplate = Add<RCard>(cards.transform, RarityNames[r] + " Template", false);
            cardTemplate.rarity = (MITEVIK.Rarity)r;
            cards.templates[r] = cardTemplate.gameObject;
            // Unlike the card template, the mod template is given no rarity.
            var modTemplate = Add<MITEVIK.RModifier>(mods.transform, RarityNames[r] + " Template", false);
            mods.templates[r] = modTemplate.gameObject;
            cards.folders[r] = Child(cards.transform, RarityNames[r]);
            mods.folders[r] = Child(mods.transform, RarityNames[r]);
            collectibles.rarityParents[r] = Child(collectibles.transform, RarityNames[r]).transform;
        }
        // Host.Prefab returns the built object, and the RCollectible is added to it after its
        // builder has run; the template field keeps that component.
        collectibles.gemRewardTemplate = Host.Prefab("Gem Reward", go => {
            go.AddComponent<SpriteRenderer>().sprite = new Sprite("Gem");
            go.AddComponent<RGemCollectible>().gemText = Add<TextMeshPro>(go.transform, "Gem Text");
        }).AddComponent<RCollectible>();

        // Every entry yields three objects: a card in its rarity's card folder, a mod in the mod
        // folder, and a collectible holding its own copies of both.
        foreach (var info in Cards) {
            int r = (int)info.rarity;
            NewCard(cards.folders[r].transform, info);
            NewMod(mods.folders[r].transform, info);
            var c = Add<RCollectible>(collectibles.rarityParents[r], info.name);
            c.characterName = info.name;
            c.rarity = info.rarity;
            c.card = NewCard(c.transform, info).gameObject;
            c.mod = NewMod(c.transform, info).gameObject;
            // The collectible's mod copy starts hidden while its card copy stays active.
            c.mod.SetActive(false);
        }
        m.cardLibrary = cards;
        m.modLibrary = mods;
        m.collectibleLibrary = collectibles;
    }

    /// <summary>
    /// Stats three and four are always left empty, and the snippet is generated from the name.
    /// </summary>
    static RCard NewCard(Transform parent, CardInfo info) {
        var card = Add<RCard>(parent, info.name);
        card.cardName = info.name;
        card.rarity = info.rarity;
        card.snippet = info.name + " is good for you.";
        card.avatar = new Sprite(info.name);
        card.background = new Sprite(RarityNames[(int)info.rarity] + " Background");
        card.type = new Sprite("Food");
        card.stat1 = info.stat1;
        card.stat2 = info.stat2;
        card.stat3 = Stats.NULL;
        card.stat4 = Stats.NULL;
        return card;
    }

    /// <summary>
    /// Unlike NewCard, it sets no rarity; the rarity shows only through the background sprite name.
    /// </summary>
    static MITEVIK.RModifier NewMod(Transform parent, CardInfo info) {
        var mod = Add<MITEVIK.RModifier>(parent, info.name);
        mod.modName = info.name;
        mod.avatar = new Sprite(info.name);
        mod.background = new Sprite(RarityNames[(int)info.rarity] + " Background");
        mod.stat1 = info.stat1;
        mod.stat1Level = info.level1;
        mod.stat2 = info.stat2;
        mod.stat2Level = info.level2;
        return mod;
    }

    // The seven-slot daily calendar: its UI stays hidden until a reward is shown.
    public static RDailyReward BuildDailies(Transform parent, GameObject smoke) {
        // Used for both the manager's calendar and the hub's, each with its own parent and smoke
        // prefab.
        var d = Add<RDailyReward>(parent, "Daily Reward");
        d.smokePrefab = smoke;
        d.dailyRewardsUI = Child(d.transform, "Daily Rewards UI", false);
        var ui = d.dailyRewardsUI.transform;
        // The seven slots are active inside the hidden UI, and the arrays are indexed by slot:
        // each slot has a visible door and a hidden reward and marker.
        d.dailyRewardContainers = Children(ui, "Slot", 7, true);
        d.dailyRewardDoors = new GameObject[7];
        d.dailyRewardRewards = new GameObject[7];
        d.dailyRewardProgressMarkers = new GameObject[7];
        for (int i = 0; i < 7; i++) {
            var slot = d.dailyRewardContainers[i].transform;
            d.dailyRewardDoors[i] = Child(slot, "Door");
            d.dailyRewardRewards[i] = Child(slot, "Reward", false);
            d.dailyRewardProgressMarkers[i] = Child(slot, "Marker", false);
        }
        d.dailyRewardIndicator = Child(ui, "Indicator");
        d.cardContainer = Child(ui, "Card Container");
        d.submitButton = Add<Button>(ui, "Open Door");
        d.submitButton.onClick.AddPersistentListener(d, "onSubmit");
        return d;
    }

    // An app start as the host does it: the Game Prefab, the splash and the hub registered, the splash opened.
    public static void OpenSplash() {
        // Order matters: the prefab must be registered before the splash scene loads it, and both
        // scenes must be registered before LoadSceneNow opens "RInit", because the splash later
        // moves on to "RMain".
        RegisterGamePrefab();
        RegisterSplash("RInit");
        RegisterHub();
        Host.LoadSceneNow("RInit");
    }

    // ---- (b) the splash scene ----

    // Registers the splash scene under sceneName: the manager (as the scene holds the prefab), then the
    // logo canvas with RInit and RGPGAuthenticate.
    public static void RegisterSplash(string sceneName = "RInit") {
        // The delegate holds the scene's construction, so its Resources.Load finds the prefab only
        // if RegisterGamePrefab has already run.
        Host.RegisterScene(sceneName, () => {
            var manager = Object.Instantiate(Resources.Load("Game Prefab") as GameObject);
            // The instance is renamed, so it no longer carries the prefab's name.
            manager.name = "MITEVIK";
            new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
            var canvas = new GameObject("Splash Canvas");
            // The array is typed as MaskableGraphic to fit RInit.logoObjects and is cast back to
            // Image to set each sprite, which is named after its object.
            var logos = new MaskableGraphic[] {
                Add<Image>(canvas.transform, "Studio Logo"),
                Add<Image>(canvas.transform, "Game Logo"),
            };
            foreach (var logo in logos) ((Image)logo).sprite = new Sprite(logo.name);
            var auth = canvas.AddComponent<RGPGAuthenticate>();
            auth.debugText = NewText(canvas.transform, "GPG Debug Text");
            var init = canvas.AddComponent<RInit>();
            init.logoObjects = logos;
            init.debugText = NewText(canvas.transform, "Debug Text");
        });
    }

    // ---- (c) the hub scene "RMain" ----

    // Registers "RMain": camera, RMain with its mod menu and tally, the town with its buildings, the daily calendar.
    public static void RegisterHub() {
        // These prefabs are made once, at registration, and every build of RMain reuses them.
        var smoke = SpritePrefab("Smoke");
        var highlight = Host.Prefab("Mod Highlight", go => {
            go.AddComponent<SpriteRenderer>().sprite = new Sprite("Highlight");
            go.AddComponent<RModHighlighter>();
        });
        Host.RegisterScene("RMain", () => BuildHub(smoke, highlight));
    }

    static void BuildHub(GameObject smoke, GameObject highlight) {

        var cam = new GameObject("Main Camera").AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);

        // RMain and the town are separate root objects; the town is linked to RMain only through
        // its fields.
        var main = new GameObject("RMain").AddComponent<MITEVIK.RMain>();
        var mt = main.transform;
        main.anim = main.gameObject.AddComponent<Animator>();
        main.townSFX = NewAudio(mt, "Town SFX", null);
        main.gameStartSFX = new AudioClip("Game Start", 1f);
        main.scoreboard = Child(mt, "Scoreboard", false);

        // The town and its buildings
        var town = new GameObject("Town");
        main.town = town;
        main.panning = town.AddComponent<RTownPanning>();
        main.panning.startX = 10f;
        // The Arcade starts a game, and the Blimp opens the modifier selection, although both use
        // RArcadeBuilding.
        main.gameButton = Building<RArcadeBuilding>(town.transform, "Arcade", smoke, main, "loadGame");
        main.blimpButton = Building<RArcadeBuilding>(town.transform, "Blimp", smoke, main, "enableModSelect");
        main.galleryButton = Building<RGalleryBuilding>(town.transform, "Gallery", smoke, main, "loadGallery");
        main.storeButton = Building<RStoreBuilding>(town.transform, "Store", smoke, main, "loadStore");
        main.dykButton = Building<RDYKBuilding>(town.transform, "DYK", smoke, main, "loadGameShow");
        // The DYK building also gets an animator and a reference to the RMonoButton that Building
        // added.
        var dyk = main.dykButton.GetComponent<RDYKBuilding>();
        dyk.anim = main.dykButton.AddComponent<Animator>();
        dyk.button = main.dykButton.GetComponent<RMonoButton>();
        // Three houses with intKey values 0, 2 and 4; with no target they have no listener.
        for (int i = 0; i < 3; i++)
            Building<RDefaultBuilding>(town.transform, "House " + i, smoke, null, null).GetComponent<RDefaultBuilding>().intKey = i * 2;
        // With the shown Cards, this makes two legendary buildings, "Broccoli Boys" and "Golden
        // Kale", each keyed by its card name.
        foreach (var info in Cards)
            if (info.rarity == MITEVIK.Rarity.LEGENDARY)
                Building<RLegendaryBuilding>(town.transform, info.name, smoke, null, null).GetComponent<RLegendaryBuilding>().cardKey = info.name;

        // The modifier menu: one container per owned duplicate under the content object
        var modMenu = Child(mt, "Mod Menu");
        main.modContent = Child(modMenu.transform, "Mod Content");
        // Built inactive, unlike the active content object beside it.
        main.modContainer = Child(modMenu.transform, "Mod Container", false);
        main.modHighlight = highlight;
        var close = Add<Button>(modMenu.transform, "Close Mods");
        close.onClick.AddPersistentListener(main, "disableModSelect");

        // The tally of the equipped modifiers
        main.painScale = Sprites("Pain ", 7);
        main.modDifficultySpriteRenderer = Add<SpriteRenderer>(modMenu.transform, "Difficulty");
        main.modSpeedSpriteRenderer = Add<SpriteRenderer>(modMenu.transform, "Speed");
        main.heartText = NewTMP(modMenu.transform, "Heart Text");
        main.blackHeart = Child(modMenu.transform, "Black Heart", false);
        main.blackText = NewTMP(main.blackHeart.transform, "Black Text");
        main.goldHeart = Child(modMenu.transform, "Gold Heart", false);
        main.goldText = NewTMP(main.goldHeart.transform, "Gold Text");
        main.failRedo = Child(modMenu.transform, "Fail Redo", false);
        main.failRedoText = NewTMP(main.failRedo.transform, "Fail Redo Text");
        main.gameSkip = Child(modMenu.transform, "Game Skip", false);
        main.gameSkipText = NewTMP(main.gameSkip.transform, "Game Skip Text");
        main.coinMultiplierText = NewTMP(modMenu.transform, "Coin Multiplier Text");

        // The daily reward calendar of the town
        main.dailies = BuildDailies(mt, smoke);
    }

    // A town building: its sprite, collider, the RBuilding subclass, and a button calling method on target.
    static GameObject Building<T>(Transform town, string name, GameObject smoke, Object target, string method) where T : RBuilding {
        // The SpriteRenderer is added before MonoButton runs, because MonoButton reads it; the
        // BoxCollider is the 3D kind.
        var go = Child(town, name);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        go.AddComponent<BoxCollider>();
        go.AddComponent<T>().smokePrefab = smoke;
        MonoButton(go, target, method);
        return go;
    }
}
