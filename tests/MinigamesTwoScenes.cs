// Builds the prefabs of Topping Removal, Salt Shaker, Sky Divers, Slendr, Treadmill and Food March, and the Checkout
// and Food Factory parts, as their prefabs and scenes would hold them.
using System;
using System.Collections.Generic;
using MITEVIK;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GameScenes;
using static RunScene;

/// <summary>
/// Builds minigame prefabs and two small scenes in code for the tests, wiring each manager's fields
/// to the child objects, colliders and animator clips it creates. Each prefab builder first
/// registers the child prefabs it needs through Host.Prefab, so their references can be stored on
/// the parts that use them. It then passes MinigamePrefab a lambda that adds the round manager
/// through Root and fills in its references, followed by the root's extra clips with their event
/// times. Checkout and FoodFactory instead build loose objects inside Host.BuildScene. They copy
/// the created components out through locals the lambda captures, because out parameters cannot be
/// used inside a lambda. The small builders At, Box, Kinematic, Cam and ScreenAt are also used by
/// the test class through a static import.
/// </summary>
static class MinigamesTwoScenes {
    // ---- small builders ----

    public static GameObject At(Transform parent, string name, float x, float y, float z = 0f, bool active = true) {
        // Child creates the object under parent with the given active flag, and the position is
        // then set locally, so x and y are relative to the parent and not world coordinates.
        var go = Child(parent, name, active);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    // A BoxCollider2D of the prefab's size, a trigger if asked.
    public static void Box(GameObject go, float width, float height, bool isTrigger = false) {
        var b = go.AddComponent<BoxCollider2D>();
        b.size = new Vector2(width, height);
        b.isTrigger = isTrigger;
    }

    // A kinematic Rigidbody2D: the object's own scripts move it, and it takes part in contacts.
    public static Rigidbody2D Kinematic(GameObject go) {
        var rb = go.AddComponent<Rigidbody2D>();
        rb.isKinematic = true;
        // Returned so callers can keep it, as the topping prefab does in its rb field.
        return rb;
    }

    // The orthographic camera of a 2D minigame (5 units half height) with the raycaster pointer events need.
    public static Camera Cam(Transform parent) {
        var cam = Add<Camera>(parent, "Camera");
        // At z -10 the camera sits in front of the sprites at z 0, which it faces along +z.
        cam.transform.localPosition = new Vector3(0f, 0f, -10f);
        cam.gameObject.AddComponent<Physics2DRaycaster>();
        return cam;
    }

    /// <summary>
    /// Converts a world point to screen pixels through Camera.main and drops the depth. Tests use
    /// it to aim pointer presses and mouse moves at world objects, such as the Food March
    /// platforms, so a main camera must exist.
    /// </summary>
    public static Vector2 ScreenAt(Vector3 world) {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        return new Vector2(s.x, s.y);
    }

    /// <summary>
    /// Adds the round manager T to the prefab root with a one-second setup and the given time
    /// limit. The loss test for Topping Removal expects an analytics event whose data starts with
    /// this mgName.
    /// </summary>
    static T Root<T>(GameObject root, string mgName, float timeLimit) where T : MITEVIK.RMinigame {
        var m = root.AddComponent<T>();
        m.mgName = mgName;
        m.setupLength = 1f;
        m.timeLimit = timeLimit;
        return m;
    }

    static TextMeshProUGUI Tmp(Transform parent, string name) { return Add<TextMeshProUGUI>(parent, name); }

    // ---- Topping Removal (M12) ----

    // numToppings toppings of the given calories on a pizza of 500 calories, target 200, five removals allowed.
    public static GameObject ToppingRemoval(float calories) {
        // Built first so the topping prefab below can hold it as coinBonusDisplay. A test looks
        // for its "Coin Bonus(Clone)" after a catch.
        var coin = Host.Prefab("Coin Bonus", go => {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<RToppingCoinBonus>();
        });
        // Every topping carries the calories passed in and a 25-point bonus, which the catch test
        // reads back as bonusPoints. Its 0.4 box is solid rather than a trigger.
        var topping = Host.Prefab("Topping", go => {
            var p = go.AddComponent<RToppingPizza>();
            p.calories = calories;
            p.toppingSprite = go.AddComponent<SpriteRenderer>();
            p.rb = Kinematic(go);
            p.animator = go.AddComponent<Animator>();
            p.coinBonusDisplay = coin;
            p.bonusAmt = 25;
            p.maxJuggle = 1;
            p.bonusDisplayOffset = new Vector3(0f, 0.5f, 0f);
            Box(go, 0.4f, 0.4f);
        });
        return MinigamePrefab("Topping Removal", root => {
            var t = root.transform;
            Cam(t);
            // The ten-second limit is why the time-out test runs the second round for 10.2 s.
            var tr = Root<RToppingRemoval>(root, "Topping Removal", 10f);
            tr.numToppings = 6;
            // Start 500, target 200: with 100-calorie toppings, three removals give 500 − 300 =
            // 200. The gauge's target marker is expected at 200/500 of the gauge width of 4, which
            // is x 1.6.
            tr.targetCalories = 200;
            tr.currentCalories = 500;
            tr.toppingsLeft = 5;
            // Only one prefab is listed, so every topping is a clone of it.
            tr.toppingPrefabs = new List<GameObject> { topping };
            tr.toppingMaster = Child(t, "Toppings").transform;
            var pizza = Child(t, "Pizza");
            // The 3 by 3 trigger covers the pizza from −1.5 to 1.5. A topping dropped back inside
            // it, as the loss test does at (0.3, −0.3), leaves toppingsLeft unchanged.
            Box(pizza, 3f, 3f, true);
            tr.toppingContainer = pizza;
            tr.centerMarker = pizza.transform;
            // The Explode clip fires OnExplode at its end, 0.3 s in. After a loss the tests find
            // the topping container inactive.
            tr.pizzaAnimator = Anim(pizza, null, Clip("Explode", 0.3f, (0.3f, "OnExplode")));
            var explode = pizza.AddComponent<RToppingPizzaTrigger>();
            // The explosion effect starts inactive.
            explode.explosionFx = Child(pizza.transform, "Explosion", false);
            explode.toppingMaster = tr.toppingMaster.gameObject;
            tr.locationTransforms = Child(t, "Topping Spots").transform;
            // Six spots on a circle of radius 0.8 at angles 0 to 5 radians. For example, spot 1
            // sits at (cos 1 × 0.8, sin 1 × 0.8) ≈ (0.432, 0.673).
            for (int i = 0; i < 6; i++)
                At(tr.locationTransforms, "Spot " + i, (float)Math.Cos(i) * 0.8f, (float)Math.Sin(i) * 0.8f);
            // New toppings appear 4 units above the pizza's centre.
            tr.initalToppingSpawnLoc = At(t, "Spawn", 0f, 4f).transform;
            tr.calorieGauge = Add<TargetValueGauge>(t, "Calorie Gauge");
            tr.calorieGauge.fill = Child(tr.calorieGauge.transform, "Fill").transform;
            tr.calorieGauge.targetMarker = Child(tr.calorieGauge.transform, "Target Marker").transform;
            tr.calorieGauge.gaugeWidth = 4f;
            tr.toppingUI = Add<RToppingUICounter>(t, "Topping Counter");
            tr.toppingUI.manager = tr;
            // One icon for each of the five allowed removals. Each icon's OnToppingRemove clip
            // ends in OnDestroy, so after three removals the win test counts two icons left.
            for (int i = 0; i < 5; i++) {
                var icon = Add<RToppingUICount>(tr.toppingUI.transform, "Icon " + i);
                icon.animator = Anim(icon.gameObject, null, Clip("OnToppingRemove", 0.3f, (0.3f, "OnDestroy")));
            }
            // Lies 15 units below the pizza and is 40 wide, so toppings that fall off the pizza
            // are caught here. The catch test waits for one to be destroyed.
            var kill = At(t, "Kill Zone", 0f, -15f);
            kill.AddComponent<RToppingKillZone>();
            Box(kill, 40f, 2f);
        });
    }

    // ---- Salt Shaker (M13) ----

    public static GameObject SaltShaker() {
        // Each salt pawn's Remove clip fires OnRemoveEnd at its end, 0.3 s in.
        var salt = Host.Prefab("Salt", go => {
            go.AddComponent<SpriteRenderer>();
            Anim(go, null, Clip("Remove", 0.3f, (0.3f, "OnRemoveEnd")));
            go.AddComponent<ShakePawn>();
        });
        return MinigamePrefab("Salt Shaker", root => {
            var t = root.transform;
            // With the eight-second limit, the time-out test waits 8.2 s.
            var s = Root<SaltShaker>(root, "Salt Shaker", 8f);
            var sm = Add<ShakerManager>(t, "Shaker Manager");
            // Five salts on easy. The medium and hard counts (6 and 8) are set on the minigame
            // below, and the hard test expects 8. Eight spots are built, enough for the hard
            // count.
            sm.numberToSpawn = 5;
            sm.spawnables = new List<GameObject> { salt };
            sm.spawnableParent = Child(t, "Salt").transform;
            sm.spawnPositionMaster = Child(t, "Salt Spots").transform;
            for (int i = 0; i < 8; i++) At(sm.spawnPositionMaster, "Spot " + i, i * 0.2f - 0.7f, 0.3f);
            s.shakerManager = sm;
            // The same transform as the manager's spawn parent, so tests can count the salts still
            // on the pretzel through either reference.
            s.shakeableParent = sm.spawnableParent;
            s.mediumShakeableToSpawn = 6;
            s.hardShakeableToSpawn = 8;
            // The win test ends with four of five salts gone and a game score of 400, which is 100
            // for each.
            s.scorePerShakeable = 100;
            s.shakeableRemainingGoal = 2;
            var pretzel = Child(t, "Pretzel");
            s.item = pretzel.transform;
            s.itemSprite = pretzel.AddComponent<SpriteRenderer>();
            // PretzelSad fires OnSetupEnd as it finishes. PretzelHappy has no event, and the win
            // test expects it to be the last state played.
            s.itemAnimator = Anim(pretzel, null, Clip("PretzelSad", 0.5f, (0.5f, "OnSetupEnd")), Clip("PretzelHappy", 0.5f));
            pretzel.AddComponent<SaltPretzelAnimationEvents>();
            s.itemSmallSize = new Vector3(1f, 1f, 1f);
            s.itemLargeSize = new Vector3(1.3f, 1.3f, 1f);
            s.itemStates = new[] { new Sprite("Pretzel"), new Sprite("Pretzel Shaken") };
            s.screenCracks = new[] { new Sprite("Crack 0"), new Sprite("Crack 1"), new Sprite("Crack 2") };
            // Three crack sprites share this one renderer.
            s.crackSprite = Add<SpriteRenderer>(t, "Cracks");
            s.endMessageUI = Tmp(t, "End Message");
            s.succeedMessage = "Salt be gone!";
            s.failMessage = "Still too salty!";
        }, Clip("Setup", 1f, (0.2f, "SetupActions"), (1f, "begin")));
    }

    // ---- Sky Divers (M14) ----

    // One spawn point above catcher A (Fruit, at x 1 on the plate); catcher B (Vegetable) sits across the plate.
    public static GameObject SkyDivers(FoodType food) {
        // The splat prefab is left behind when a food misses. The wrong-catcher test finds its
        // clone.
        var splat = Host.Prefab("Splat", go => go.AddComponent<SpriteRenderer>());
        var sky = Host.Prefab("Sky Food", go => {
            var f = go.AddComponent<SkyDiversFood>();
            // Every spawned food is of the single type passed in, so the game's outcome depends
            // only on which catcher is under the spawn point.
            f.foodTypes = new[] { food };
            f.foodArt = Child(go.transform, "Art").transform;
            f.shadow = Add<SpriteRenderer>(go.transform, "Shadow");
            f.particleFx = Add<ParticleSystem>(go.transform, "Particles");
            Anim(go, null);
            f.splat = splat;
            f.fallSpeed = 4f;
            f.parachuteDrag = 0.5f;
            f.startHeight = 5f;
            // Sky Divers uses 3D colliders and a 3D Rigidbody, unlike the other minigames. The
            // catchers also get 3D BoxCollider triggers, since 2D and 3D physics never report
            // contacts with each other.
            go.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
            go.AddComponent<Rigidbody>();   // kinematic: Translate moves it
        });
        return MinigamePrefab("Sky Divers", root => {
            var t = root.transform;
            var sd = Root<SkyDivers>(root, "Sky Divers", 10f);
            sd.spawnRate = 2f;
            // The spawn list holds the component on the prefab itself.
            sd.spawnableFood = new List<SkyDiversFood> { sky.GetComponent<SkyDiversFood>() };
            sd.spawnPositions = Child(t, "Spawn Points");
            // The only spawn point is at x 1, straight above Catcher A, so the food lands on A
            // unless the plate is turned.
            At(sd.spawnPositions.transform, "Above A", 1f, 5f);
            sd.inputHandler = Add<SkyDiversInputHandler>(t, "Input");
            sd.inputHandler.plate = Child(t, "Plate");
            sd.inputHandler.rotateSpeed = 1f;
            Catcher(sd, "Catcher A", FoodType.Fruit, 1f);
            Catcher(sd, "Catcher B", FoodType.Vegetable, -1f);
            // The shake component and the scene's Camera share one object named "Camera".
            sd.camShake = Add<RCameraShake>(t, "Camera");
            sd.camShake.gameObject.AddComponent<Camera>();
            sd.camShake.shakeDuration = 0.5f;
            sd.camShake.shakeMagnitude = 0.1f;
            sd.endTip = Tmp(t, "End Tip");
            // The three end positions sit right, left and below centre.
            sd.endPosR = At(t, "End R", 3f, 0f).transform;
            sd.endPosL = At(t, "End L", -3f, 0f).transform;
            sd.endPosC = At(t, "End C", 0f, -2f).transform;
        }, Clip("Success", 1f, (1f, "end")));
    }

    /// <summary>
    /// Catchers are children of the plate, so turning the plate swings them. At x ±1, A and B start
    /// on opposite sides, and B is the plate's second child, which the wrong-catcher test grabs by
    /// index. Each catcher has one end slot, "End 0".
    /// </summary>
    static void Catcher(SkyDivers sd, string name, FoodType type, float x) {
        var c = Add<SkyDiversFoodCatcher>(sd.inputHandler.plate.transform, name);
        c.transform.localPosition = new Vector3(x, 0f, 0f);
        c.gameManager = sd;
        c.targetFoodType = type;
        c.endPositions = Child(c.transform, "End Positions");
        Child(c.endPositions.transform, "End 0");
        c.gameObject.AddComponent<BoxCollider>().isTrigger = true;
    }

    // ---- Slendr (M15) ----

    public static GameObject Slendr() {
        // One healthy card and one unhealthy card. The manager's profiles array holds their
        // components in that order.
        var salad = Card("Salad Card", true);
        var donut = Card("Donut Card", false);
        return MinigamePrefab("Slendr", root => {
            var t = root.transform;
            // The 11 s limit is why the Slendr time-out test runs 11.2 s.
            var sl = Root<Slendr>(root, "Slendr", 11f);
            sl.canvas = Child(t, "Canvas");
            sl.introElements = Child(t, "Intro");
            // The cast holds because adding an Image gives its object a RectTransform.
            sl.sidePanel = (RectTransform)Add<Image>(sl.canvas.transform, "Side Panel").transform;
            sl.eggplantAnim = Anim(Child(t, "Eggplant"), null);
            sl.scoreDisplay = Tmp(sl.canvas.transform, "Score");
            sl.endText = Tmp(sl.canvas.transform, "End Text");
            // 100 points per card: the win test's six correct swipes give 600.
            sl.pointsPerProfile = 100;
            sl.profiles = new[] { salad.GetComponent<SlendrProfile>(), donut.GetComponent<SlendrProfile>() };
            // The current card sits at the origin. Swiped cards go 6 units right or left, and the
            // next card starts 8 units below.
            sl.currentProfileLoc = At(t, "Current", 0f, 0f).transform;
            sl.swipedRightLoc = At(t, "Right", 6f, 0f).transform;
            sl.swipedLeftLoc = At(t, "Left", -6f, 0f).transform;
            sl.profileStartPos = At(t, "Start", 0f, -8f).transform;
        }, Clip("Succeed", 1f, (1f, "onEnd")), Clip("Fail", 1f, (0.2f, "eggplantShockInit"), (1f, "onEnd")));
    }

    /// <summary>
    /// Builds one card prefab. Its Yum and Yuck stamps start inactive, and its Stamp Layer child
    /// has its own SpriteRenderer with a target sorting order of 5.
    /// </summary>
    static GameObject Card(string name, bool isHealthy) {
        return Host.Prefab(name, go => {
            var p = go.AddComponent<SlendrProfile>();
            p.isHealthy = isHealthy;
            p.anim = Anim(go, null, Clip("Fail", 0.5f));
            p.profile = Child(go.transform, "Profile");
            p.yumStamp = Child(go.transform, "Yum", false);
            p.yuckStamp = Child(go.transform, "Yuck", false);
            p.rotationLimit = 15f;
            var layer = Add<SlendrLayerTrigger>(go.transform, "Stamp Layer");
            layer.sr = layer.gameObject.AddComponent<SpriteRenderer>();
            layer.targetOrder = 5;
        });
    }

    // ---- Treadmill (M16) ----

    public static GameObject Treadmill() {
        return MinigamePrefab("Treadmill", root => {
            var t = root.transform;
            // Five seconds on easy and seven on hard, as the hard test checks through the timer.
            var tm = Root<Treadmill>(root, "Treadmill", 5f);
            tm.timeLimitHard = 7f;
            // The broccoli starts at x 1, between the left limit of −1 and the right limit of 3.
            // The loss tests fall behind past the left limit and overshoot past the right one.
            var broc = At(t, "Broccoli", 1f, 0f);
            tm.player = broc.transform;
            // BroccoliVictoryIntro fires OnVictoryEnd at its end.
            tm.playerAnimator = Anim(broc, null, Clip("BroccoliVictoryIntro", 0.5f, (0.5f, "OnVictoryEnd")));
            // The notifier holds the manager so that animation events on the broccoli can reach
            // it.
            broc.AddComponent<TreadmillAnimationNotifier>().treadmillManager = tm;
            tm.brocAnimator = Anim(Child(broc.transform, "Face"), null);
            tm.treadmillAnimator = Anim(Child(t, "Belt"), null);
            // Treadmill uses legacy UI Text, where the other minigames use TextMeshPro.
            tm.endMessage = Add<Text>(t, "End Message");
            tm.endMessageFg = Add<Text>(t, "End Message Fg");
            tm.pointsForCompleting = 500;
            tm.leftLimit = -1f;
            tm.rightLimit = 3f;
            tm.playerFriction = 0.9f;
            // Run and belt speeds rise by about a fifth per difficulty step. The hard test reads
            // 1.4 as the belt speed.
            tm.playerRunSpeed = 0.1f;
            tm.playerRunSpeedMedium = 0.12f;
            tm.playerRunSpeedHard = 0.14f;
            tm.treadmillSpeed = 1f;
            tm.treadmillSpeedMedium = 1.2f;
            tm.treadmillSpeedHard = 1.4f;
        }, Clip("Failure", 1f, (1f, "end")));
    }

    // ---- Food March ----

    // Foods march right along y 0: the left platform's Happiness catcher (x 2) takes them unless raised out of
    // the lane, then the right platform's Energy catcher (x 4) does. The foods of the round come in that order.
    public static GameObject FoodMarch(params FoodEffect[] foods) {
        return MinigamePrefab("Food March", root => {
            var t = root.transform;
            Cam(t);
            var fm = Root<FoodMarchManager>(root, "Food March", 10f);
            // Three foods win the round. The second loss round has only two foods, so it can only
            // end by time-out.
            fm.foodsToWin = 3;
            fm.scoreText = Tmp(t, "Score");
            // One AnimationEventNotifier on the root serves as both the intro and the outro
            // notifier of both catchers.
            var notifier = root.AddComponent<AnimationEventNotifier>();
            var input = Add<FoodMarchInputManager>(t, "Input");
            // Input stays off at first.
            input.enabled = false;
            // This must be set before Platform runs, because Platform reads fm.inputManager to
            // wire the button listeners.
            fm.inputManager = input;
            input.leftPlatform = Platform(fm, notifier, "Left Platform", 2f, FoodEffect.Happiness, "Left");
            input.rightPlatform = Platform(fm, notifier, "Right Platform", 4f, FoodEffect.Energy, "Right");
            // The food container starts inactive.
            fm.foods = Child(t, "Foods", false);
            for (int i = 0; i < foods.Length; i++) {
                var p = Add<FoodMarchPawn>(fm.foods.transform, foods[i] + " Food");
                // Foods start 5 units apart, moving leftward from −2: the first at −2, the second
                // at −7, the third at −12. They therefore reach the catchers in the order given.
                p.transform.localPosition = new Vector3(-2f - 5f * i, 0f, 0f);
                // Each food carries one effect, which the catcher compares with its own.
                p.foodEffect = new[] { foods[i] };
                p.marchSpeed = 2f;
                Kinematic(p.gameObject);
                Box(p.gameObject, 0.6f, 0.6f);
            }
        }, Clip("Setup", 1f, (0.5f, "IntroAnimationComplete"), (1f, "begin")),
            Clip("Success", 1f, (0.5f, "OutroAnimationComplete"), (1f, "end")),
            Clip("Fail", 1f, (0.5f, "OutroAnimationComplete"), (1f, "end")));
    }

    /// <summary>
    /// Builds a platform at x along y 0 under the manager's object, with a catcher child that moves
    /// with it. Its RMonoButton calls input-manager methods by name on press and release. These
    /// names are "OnClick…Movable" and "OnRelease…Moveable", spelled as given, and must match
    /// exactly.
    /// </summary>
    static GameObject Platform(FoodMarchManager fm, AnimationEventNotifier notifier, string name, float x, FoodEffect effect, string side) {
        var go = At(fm.transform, name, x, 0f);
        go.AddComponent<SpriteRenderer>();
        // A default-size 2D collider lets the camera's Physics2DRaycaster deliver pointer presses
        // to the button.
        go.AddComponent<BoxCollider2D>();
        var b = go.AddComponent<RMonoButton>();
        b.pressedEvent.AddPersistentListener(fm.inputManager, "OnClick" + side + "Movable");
        b.releasedEvent.AddPersistentListener(fm.inputManager, "OnRelease" + side + "Moveable");
        var c = Add<FoodMarchFoodCatcher>(go.transform, effect + " Catcher");
        c.targetEffect = effect;
        c.gameManager = fm;
        c.teleportFx = Add<ParticleSystem>(c.transform, "Teleport");
        c.introAnimNotifier = notifier;
        c.outroAnimNotifier = notifier;
        // The catcher's 0.8 trigger sits on the food lane, y 0, while the platform is down.
        Box(c.gameObject, 0.8f, 0.8f, true);
        return go;
    }

    // ---- Checkout ----

    // Two conveyors (3 units either side of their centre): A along y 0, B along y 4; a food riding A from its start.
    public static CheckoutFood Checkout(out CheckoutConveyor a, out CheckoutConveyor b) {
        // Locals are needed because out parameters cannot be assigned inside the builder lambda.
        CheckoutFood food = null;
        CheckoutConveyor ca = null, cb = null;
        Host.BuildScene(() => {
            // A null parent puts the camera at the scene root.
            Cam(null);
            ca = Conveyor("Conveyor A", 0f);
            cb = Conveyor("Conveyor B", 4f);
            var go = new GameObject("Apple");
            // The apple starts at A's start point, world (−3, 0).
            go.transform.position = ca.startPos.position;
            go.AddComponent<SpriteRenderer>();
            food = go.AddComponent<CheckoutFood>();
            var ctrl = go.AddComponent<CheckoutController>();
            ctrl.food = food;
            ctrl.moveSpeed = 0.5f;
            ctrl.currentProgress = 1f;
            // The apple's starting position is recorded for the controller.
            ctrl.initPos = go.transform.position;
            food.controller = ctrl;
            go.AddComponent<CheckoutDraggable>().controller = ctrl;
            Kinematic(go);
            Box(go, 0.6f, 0.6f);
        });
        // These are null unless Host.BuildScene has run the builder by the time it returns.
        a = ca;
        b = cb;
        return food;
    }

    /// <summary>
    /// Conveyors are placed in world space. Start and end lie 3 units either side of the centre,
    /// and the 6 by 1 trigger spans exactly that length.
    /// </summary>
    static CheckoutConveyor Conveyor(string name, float y) {
        var c = new GameObject(name).AddComponent<CheckoutConveyor>();
        c.transform.position = new Vector3(0f, y, 0f);
        c.startPos = At(c.transform, "Start", -3f, 0f).transform;
        c.endPos = At(c.transform, "End", 3f, 0f).transform;
        Box(c.gameObject, 6f, 1f, true);
        return c;
    }

    // ---- Food Factory ----

    // A swinging barrel at the origin, a sliding barrel 6 units above it, and a food dropping into the first.
    public static FoodFactoryPawn FoodFactory(out FoodFactoryBarrel swinger, out FoodFactoryBarrel slider) {
        // Locals again, since out parameters cannot be captured by the lambda.
        FoodFactoryPawn pawn = null;
        FoodFactoryBarrel b1 = null, b2 = null;
        Host.BuildScene(() => {
            var manager = new GameObject("Food Factory").AddComponent<FoodFactoryManager>();
            manager.lerpSpeed = 0.5f;
            // The course manager shares the manager's object.
            var course = manager.gameObject.AddComponent<FoodFactoryCourseManager>();
            b1 = Barrel(manager, "Swinging Barrel", 0f);
            // Swings between −30 and 30 degrees.
            b1.isRotator = true;
            b1.minAngle = -30f;
            b1.maxAngle = 30f;
            b2 = Barrel(manager, "Sliding Barrel", 6f);
            b2.isMover = true;
            // The slider moves between x −2 and 2, 6 units up, in the manager's space, which sits
            // at the origin.
            b2.pathStart = At(manager.transform, "Path Start", -2f, 6f).transform;
            b2.pathEnd = At(manager.transform, "Path End", 2f, 6f).transform;
            // The course order is the swinger, then the slider.
            course.coursePosition = new[] { b1.gameObject, b2.gameObject };
            // The tomato starts 3 units above the swinger.
            var go = At(manager.transform, "Tomato", 0f, 3f);
            pawn = go.AddComponent<FoodFactoryPawn>();
            pawn.foodEffect = new[] { FoodEffect.Immunity };
            pawn.launchForce = 12f;
            // Unlike the other foods, this Rigidbody2D is left dynamic, so gravity drops the
            // tomato into the swinger below.
            go.AddComponent<Rigidbody2D>();
            Box(go, 0.6f, 0.6f);
        });
        swinger = b1;
        slider = b2;
        return pawn;
    }

    /// <summary>
    /// Places a barrel on the manager's axis at height y, with a 1 by 1 trigger to take the food.
    /// </summary>
    static FoodFactoryBarrel Barrel(FoodFactoryManager manager, string name, float y) {
        var b = Add<FoodFactoryBarrel>(manager.transform, name);
        b.transform.localPosition = new Vector3(0f, y, 0f);
        b.gameManager = manager;
        Box(b.gameObject, 1f, 1f, true);
        return b;
    }
}
