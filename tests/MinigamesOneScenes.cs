// Builds the prefabs of Hydrate, PBJ Cross Fire, Pizza Race, Food Grab and Hot Chocolate as the prefabs hold them
// (RunScene.MinigamePrefab adds the Animator and standard clips, and RunScene has the Clip and Anim builders; the
// small builders At, Box, Kinematic, Cam and ScreenAt are MinigamesTwoScenes').
using MITEVIK;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GameScenes;
using static MinigamesTwoScenes;
using static RunScene;

/// <summary>
/// Builds the five minigame prefabs used by the tests. Each one goes through MinigamePrefab with a
/// callback that adds the game component and wires child objects, sprites and animators into its
/// fields, plus optional extra clips whose events begin or end the round. Smaller prefabs are built
/// first with Host.Prefab and handed to the game as references to spawn or show: breads, squirts,
/// pickups, foods, marshmallows and markers. Buttons and the Hot Chocolate events are wired with
/// persistent listeners, so each instantiated copy carries its wiring with it.
/// </summary>
static class MinigamesOneScenes {
    /// <summary>
    /// Puts a SpriteRenderer on a new child and gives it a Sprite of the same name, so each image
    /// can be found by its object name. Passing active false leaves the child hidden, as the four
    /// spread layers on a bread start.
    /// </summary>
    static SpriteRenderer Sprite(Transform parent, string name, bool active = true) {
        var sr = Add<SpriteRenderer>(parent, name, active);
        sr.sprite = new Sprite(name);
        return sr;
    }

    // A UI button whose onClick calls the methods on target.
    static GameObject Button(Transform parent, string name, Object target, params string[] methods) {
        var go = Child(parent, name);
        go.AddComponent<Image>().sprite = new Sprite(name);
        var b = go.AddComponent<Button>();
        // Each method name becomes its own persistent listener, called in the given order, so one
        // click on PB Button runs SquirtPeanutButter and then PlayTapAnimation.
        foreach (string m in methods) b.onClick.AddPersistentListener(target, m);
        return go;
    }

    // ---- M7 Hydrate: the cup tilts from 0; 40–80 degrees pours into the glass, 95–130 into the drain ----
    public static GameObject Hydrate() {
        // The event passes 7 as its int, and the first Hydrate test reads this back as the water
        // sprite's sortingOrder. Setup fires it half a second in, before begin starts the round at
        // 1 s.
        var sort = new AnimationEvent(0.5f, "SetLayerPosition") { intParameter = 7 };
        var setup = Clip("Setup", 1f, (1f, "begin"));
        setup.AddEvent(sort);
        return MinigamePrefab("Hydrate", go => {
            var h = go.AddComponent<Hydrate>();
            h.pointsForFinishing = 300;
            h.rotateSpeed = 60f;
            // One Animator serves as both anim, where the tests read Win, Lose or TimeOut, and
            // hydrateAnimator.
            h.anim = h.hydrateAnimator = go.AddComponent<Animator>();
            var cup = Child(go.transform, "Cup");
            // The cup's transform is what the gyro turns. Its z angle is compared with each
            // fillable's window, so the water sprite is a child of it and tilts along.
            h.waterMovable = cup.transform;
            h.waterAnimator = cup.AddComponent<Animator>();
            h.waterSprite = Sprite(cup.transform, "Water").gameObject;
            // The glass counts as the win (winCondition true) and the drain as the loss. The 80–95
            // gap and anything below 40 lie in neither window.
            h.waterFillable = Fillable(go, "Glass", 40f, 80f, true);
            h.waterDrainable = Fillable(go, "Drain", 95f, 130f, false);
            // Animation events go to components on the Animator's own object, so SetLayerPosition
            // from Setup reaches this root-level component, which holds the water's renderer.
            go.AddComponent<HydrateSortingLayer>().targetSprite = h.waterSprite.GetComponent<SpriteRenderer>();
        }, setup);
    }

    /// <summary>
    /// Both fillables get the same end size and fill speed. Only the angle window and whether
    /// filling counts as a win differ between the glass and the drain.
    /// </summary>
    static HydrateWaterFillable Fillable(GameObject root, string name, float min, float max, bool win) {
        var f = Sprite(root.transform, name).gameObject.AddComponent<HydrateWaterFillable>();
        f.endWaterSize = 2f;
        f.fillSpeed = 1f;
        f.changeMinAngle = min;
        f.changeMaxAngle = max;
        f.winCondition = win;
        return f;
    }

    // ---- M8 PBJ Cross Fire: breads slide in (SetInPosition), squirts land (CheckSquirtAction) and go ----
    public static GameObject PBJ(int breads) {
        // The bread starts in the Enter state, whose SetInPosition event fires 0.3 s in. The tests
        // wait for isInPosition before squirting. The two FailureOverload clips cover a second
        // layer of jelly or peanut butter.
        var bread = Host.Prefab("Bread", go => {
            var b = go.AddComponent<PBJBread>();
            b.peanutButter1 = Sprite(go.transform, "PB 1", false);
            b.peanutButter2 = Sprite(go.transform, "PB 2", false);
            b.jelly1 = Sprite(go.transform, "Jelly 1", false);
            b.jelly2 = Sprite(go.transform, "Jelly 2", false);
            b.animator = Anim(go, "Enter", Clip("Enter", 1f, (0.3f, "SetInPosition")), Clip("ExitSuccess"), Clip("ExitFailure"),
                Clip("FailureOverloadJ"), Clip("FailureOverloadPB"));
        }).GetComponent<PBJBread>();
        return MinigamePrefab("PBJCrossFire", go => {
            var p = go.AddComponent<PBJCrossFire>();
            var t = go.transform;
            // The game spawns more breads than this at Difficulty.HARD: one bread becomes three in
            // the hard test.
            p.itemsToSpawn = breads;
            // Each fully spread bread is worth 100, so two breads give the game a score of 200.
            p.itemPointValue = 100;
            p.anim = p.animator = go.AddComponent<Animator>();
            p.loseMessage = Add<TextMeshProUGUI>(t, "Lose Message");
            p.bread = bread;
            p.pbSquirt = Squirt("PB Squirt", false);
            p.jSquirt = Squirt("Jelly Squirt", true);
            // Peanut butter squirts start on the left at (−3, 2) and jelly squirts mirror them at
            // (3, 2).
            p.spawnPosPB = At(t, "PB Spawn", -3f, 2f).transform;
            p.spawnPosJ = At(t, "Jelly Spawn", 3f, 2f).transform;
            p.cursorAnimator = Anim(Child(t, "Cursor"), null, Clip("Tap"));
            p.grapeAnimator = Add<Animator>(t, "Grape");
            // Both spread buttons also play the cursor's Tap clip. Next Button only moves on, and
            // a half-spread bread it sends away leaves with ExitFailure.
            Button(t, "PB Button", p, "SquirtPeanutButter", "PlayTapAnimation");
            Button(t, "Jelly Button", p, "SquirtJelly", "PlayTapAnimation");
            Button(t, "Next Button", p, "NextBread");
        });
    }

    /// <summary>
    /// A squirt clone's Squirt clip fires CheckSquirtAction at 0.2 s and DestroySelf at 0.3 s. This
    /// is why the tests run 0.4 s after a click and then find no squirt clone left.
    /// </summary>
    static PBJSquirt Squirt(string name, bool isJelly) {
        return Host.Prefab(name, go => {
            var s = go.AddComponent<PBJSquirt>();
            s.isJelly = isJelly;
            Anim(go, "Squirt", Clip("Squirt", 1f, (0.2f, "CheckSquirtAction"), (0.3f, "DestroySelf")));
        }).GetComponent<PBJSquirt>();
    }

    // ---- M9 Pizza Race: lanes at x -2, 0, 2; pickups every 3 units from z 6; finish line at z 24 ----
    // Water (+0.5 hydration, 100 points, the bonus 300) or soda (-0.5, no points).
    public static GameObject PizzaRace(bool soda = false) {
        // With soda set, both item slots hold the same Soda prefab. Every pickup then drains 0.5
        // hydration and scores nothing, which is how the soda test reaches zero hydration before
        // the finish.
        var water = soda ? Pickup("Soda", -0.5f, 0) : Pickup("Water", 0.5f, 100);
        var bonus = soda ? water : Pickup("Bonus Water", 0.5f, 300);
        return MinigamePrefab("PizzaRace", go => {
            var r = go.AddComponent<PizzaRace>();
            var t = go.transform;
            r.timeLimit = 2f;
            r.debugButtonPanel = Child(t, "Debug Panel", false);
            r.items = new[] { water, bonus };
            // Lane x values: the tap test finds Position.Right leaves the car at x 2, and the
            // steering helper compares (int)playerPos with a pickup's x.
            r.lanePositions = new[] { -2, 0, 2 };
            r.itemCount = 3;
            r.raceLengthTime = 2f;
            r.playerSpeed = 1f;
            // Pickups begin at z 6. After a second InitPizzaRace the nearest soda is again at z 6.
            r.obstacleSpawnStart = 6f;
            r.hydrateDecayAmt = 1f;
            r.spawnPosition = At(t, "Spawn", 0f, 1f, 0f).transform;
            var player = At(t, "Player", 0f, 1f, 0f);
            player.AddComponent<SpriteRenderer>().sprite = new Sprite("Car");
            player.AddComponent<CharacterController>();
            var mover = player.AddComponent<PizzaRacePlayer>();
            mover.player = player;
            mover.friction = 0.9f;
            mover.playerSprite = player.GetComponent<SpriteRenderer>();
            mover.playerAnimator = Anim(player, null, Clip("ChangeLanes"), Clip("Death"));
            r.player = player;
            r.cameraPosition = At(player.transform, "Camera Position", 0f, 3f, -6f).transform;
            r.playerCam = Add<Camera>(t, "Player Camera");
            // This z is not where races end: once a hard race starts, the line is read at 37.5 (3
            // × 13.5 − 3), so the game places it itself.
            var finish = At(t, "Finish Line", 0f, 2f, 40f);
            var across = finish.AddComponent<BoxCollider>();   // across the three lanes
            // A width of 6 spans x −3 to 3, covering the lanes at −2, 0 and 2 with a unit either
            // side.
            across.size = new Vector3(6f, 1f, 1f);
            across.isTrigger = true;
            var line = finish.AddComponent<PizzaRaceInteractable>();
            line.isFinishLine = true;
            line.gameManager = r;
            line.animator = Anim(finish, null, Clip("FinishLineComplete"));
            r.finishLine = finish;
            r.hydrationBar = Add<Image>(t, "Hydration Bar");
            r.slideAnimator = Add<Animator>(t, "Slide");
            var input = Add<PizzaRaceInput>(t, "Input");
            input.player = mover;
            // A swipe must pass these pixel thresholds. The steering helper moves 200, above both,
            // while a touch that ends where it began is a tap, and its screen half picks the lane.
            input.swipeDeadZone = 40f;
            input.swipeMinimum = 100f;
        });
    }

    /// <summary>
    /// Every pickup is a trigger box and a hydrating interactable. The hydration amount is signed,
    /// so soda's −0.5 takes hydration away.
    /// </summary>
    static GameObject Pickup(string name, float hydration, int score) {
        return Host.Prefab(name, go => {
            go.AddComponent<BoxCollider>().isTrigger = true;
            var i = go.AddComponent<PizzaRaceInteractable>();
            i.isHydrating = true;
            i.hydrationAmt = hydration;
            i.scoreValue = score;
            i.scoreText = Add<TextMeshPro>(go.transform, "Score Text");
            i.animator = Anim(go, null, Clip("SplashWater"), Clip("SplashSoda"));
        });
    }

    // ---- M10 Food Grab: healthy carrots among candy; the monster's goal sits at the origin ----
    public static GameObject FoodGrab(int healthy, int unhealthy) {
        // Carrots fill healthyFoods and candy fills unhealthyFoods; the game spawns the counts
        // passed in from these one-entry lists.
        var carrot = Food("Carrot", true, FoodEffect.Energy);
        var candy = Food("Candy", false, FoodEffect.Happiness);
        var splat = Host.Prefab("Splat", go => go.AddComponent<SpriteRenderer>());
        // IntroEnd fires at 0.9 s, just before begin at 1 s, so the intro is over when the round
        // starts.
        var setup = Clip("Setup", 1f, (0.9f, "IntroEnd"), (1f, "begin"));
        return MinigamePrefab("FoodGrab", go => {
            var g = go.AddComponent<RFoodGrab>();
            var t = go.transform;
            g.scorePerFood = 100;
            g.healthyFoodToSpawn = healthy;
            g.unHealthyFoodToSpawn = unhealthy;
            g.cam = Cam(t);
            g.healthyFoods.Add(carrot);
            g.unhealthyFoods.Add(candy);
            g.spawnParent = Child(t, "Spawns").transform;
            // Three spawn points: two above the origin at x ±2 and one below it.
            At(g.spawnParent, "Spawn 0", -2f, 3f);
            At(g.spawnParent, "Spawn 1", 2f, 3f);
            At(g.spawnParent, "Spawn 2", 0f, -3f);
            g.introLocation = Add<Image>(t, "Intro").transform;
            g.tutorialMessage = Add<TextMeshProUGUI>(t, "Tutorial Message");
            g.endMessage = Add<TextMeshProUGUI>(t, "End Message");
            g.foodCountUI = Add<Text>(t, "Food Count");

            var monsterGo = Child(t, "Monster");
            // The monster's box (2.4) is larger than the goal box inside it (1.6).
            Box(monsterGo, 2.4f, 2.4f, true);
            var mc = monsterGo.AddComponent<FoodGrabMonsterController>();
            // The controller starts disabled; in the second Food Grab round at HARD the monster is
            // seen to roam between meals, so the game switches it on.
            mc.enabled = false;
            mc.monsterMoveRange = 2f;
            mc.minimumMoveDistance = 1f;
            mc.minWaitTime = 0.5f;
            mc.maxWaitTime = 1f;
            mc.moveSpeed = 0.2f;
            mc.eatAnimationTime = 0.5f;
            mc.monsterSprite = monsterGo.AddComponent<SpriteRenderer>();
            mc.monsterAnimator = Anim(monsterGo, null, Clip("MonsterIdle"), Clip("MonsterEat"), Clip("MonsterBeginMove"),
                Clip("MonsterEndMove"), Clip("MonsterBarfBegin"));
            var monster = monsterGo.AddComponent<FoodGrabMonster>();
            monster.controller = mc;
            monster.mouthPosLeft = At(monsterGo.transform, "Mouth Left", -0.5f, 0.5f).transform;
            monster.mouthPosRight = At(monsterGo.transform, "Mouth Right", 0.5f, 0.5f).transform;
            g.monsterController = mc;

            // The goal is a child of the monster, so it follows the monster as it roams. Foods are
            // dropped on goal1's position, wherever that is at the time.
            var goalGo = Child(monsterGo.transform, "Goal");
            Box(goalGo, 1.6f, 1.6f, true);
            var goal = goalGo.AddComponent<FoodGrabGoal>();
            goal.gameManager = g;
            goal.monster = monster;
            goal.title = Add<TextMeshPro>(goalGo.transform, "Title");
            goal.splatFx = splat;
            // The goal's Animator is added with no clips.
            goal.animator = goalGo.AddComponent<Animator>();
            g.goal1 = goal;
        }, setup, Clip("FoodGrabEnd", 1f, (1f, "end")), Clip("FoodGrabEndFail", 1f, (1f, "end")));
    }

    /// <summary>
    /// Both foods are built the same way: a kinematic 0.8 box with a sprite named after the food.
    /// Only healthy and the single food effect set them apart.
    /// </summary>
    static FoodGrabPawn Food(string name, bool healthy, FoodEffect effect) {
        return Host.Prefab(name, go => {
            Kinematic(go);
            Box(go, 0.8f, 0.8f);
            var p = go.AddComponent<FoodGrabPawn>();
            p.FoodName = default(FoodName);
            p.foodEffect = new[] { effect };
            // The food types are an empty array, not null.
            p.foodType = new FoodType[0];
            p.isHealthy = healthy;
            p.destroyTime = 0.5f;
            p.juiceColor = Color.red;
            p.foodSprite = go.AddComponent<SpriteRenderer>();
            p.foodSprite.sprite = new Sprite(name);
            p.animator = Anim(go, null, Clip("WalkLeft"), Clip("WalkRight"), Clip("RunLeft"), Clip("RunRight"),
                Clip("Selected"), Clip("Idle"), Clip("Sorted"), Clip("OnFail"));
            // The controller starts disabled, yet the tests see a candy walk away from where it
            // spawned during the round.
            var c = go.AddComponent<FoodGrabController>();
            c.enabled = false;
            c.animator = p.animator;
            p.controller = c;
            // The draggable, the controller and the pawn all share one Animator, so walking, being
            // selected and being sorted play on the same state machine.
            var d = go.AddComponent<FoodGrabDraggable>();
            d.animator = p.animator;
            d.pawn = p;
        }).GetComponent<FoodGrabPawn>();
    }

    // ---- M11 Hot Chocolate: marshmallows spawn 1 unit round the centre of a cup 2 units wide ----
    public static GameObject HotChocolate(int spawn, int goal) {
        // The coin bonus is a bare SpriteRenderer prefab given to each marshmallow.
        var coin = Host.Prefab("Coin Bonus", go => go.AddComponent<SpriteRenderer>());
        // Each marshmallow turns with a rotator (maxSpeed 90, speedOffset 30). In the tests it
        // keeps exactly 1 unit from the item parent while its position changes.
        var mallow = Host.Prefab("Marshmallow", go => {
            Kinematic(go);
            Box(go, 0.6f, 0.6f);
            var m = go.AddComponent<RToppingHotChocolate>();
            m.sprite = go.AddComponent<SpriteRenderer>();
            m.animator = Anim(go, null, Clip("OnInit"), Clip("PickedUp"), Clip("OffContainer"), Clip("InContainer"));
            m.rotator = go.AddComponent<RHotChocolateRotator>();
            m.rotator.maxSpeed = 90f;
            m.rotator.speedOffset = 30f;
            m.coinBonus = coin;
        });
        // The goal marker is a UI Image with a single Remove clip. The UI shows one per goal item,
        // two for a goal of 2, and each plays Remove as a marshmallow is taken out.
        var marker = Host.Prefab("Goal Marker", go => {
            go.AddComponent<Image>();
            Anim(go, null, Clip("Remove"));
        });
        var setup = Clip("Setup", 1f, (0.5f, "setup"), (1f, "begin"));
        return MinigamePrefab("HotChocolate", go => {
            var h = go.AddComponent<RHotChocolate>();
            var t = go.transform;
            h.anim = go.AddComponent<Animator>();
            h.cam = Cam(t);
            h.initSpawnAmt = spawn;
            h.removalGoal = goal;
            h.pointsPerItem = 100;
            h.bonusPointPerItem = 50;
            // The cup is a 2 × 2 box at the root. A drop at (0.5, 0.5) lands inside and the
            // marshmallow stays draggable; a drop at (0, 4) is outside the cup.
            h.container = Child(t, "Cup");
            Box(h.container, 2f, 2f, true);
            h.itemParent = Child(t, "Items").transform;
            h.spawnPosParent = Child(t, "Spawns").transform;
            // The loop runs spawn + 1 times (i from 0 to spawn), setting points evenly round a
            // unit circle. With spawn 4 that is five points at 0°, 72°, 144°, 216° and 288°, the
            // first at (1, 0).
            for (int i = 0; i <= spawn; i++) {
                // For example, i = 1 with spawn 4 gives a = 2π/5 ≈ 1.257 rad, placing that point
                // at about (0.309, 0.951).
                float a = i * 2f * System.MathF.PI / (spawn + 1);
                At(h.spawnPosParent, "Spawn " + i, System.MathF.Cos(a), System.MathF.Sin(a));
            }
            h.gameItems = new[] { mallow };
            var ui = Add<RHotChocolateUI>(t, "UI");
            var panel = Add<Image>(ui.transform, "Goal Panel");
            ui.itemPanel = (RectTransform)panel.transform;
            // The goal panel is 300 by 50.
            ui.itemPanel.sizeDelta = new Vector2(300f, 50f);
            ui.goalItem = marker;
            h.uiManager = ui;
            // These listeners are persistent, so instantiated copies keep them: removals update
            // the UI markers, and win or lose plays the named state on the root Animator.
            h.onItemRemoved.AddPersistentListener(ui, "removeItem");
            h.onWin.AddPersistentListener(h.anim, "Play", "Win");
            h.onLose.AddPersistentListener(h.anim, "Play", "Lose");
        }, setup);
    }
}
