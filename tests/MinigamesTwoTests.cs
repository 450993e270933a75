// Issue 6: Topping Removal, Salt Shaker, Sky Divers, Slendr, Treadmill and Food March played as rounds of MITEVIK.RGame
// (Setup clip → begin, result clip → end, RGame.processResults), and the Checkout and Food Factory parts.
using System.Linq;
using MITEVIK;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static MinigamesTwoScenes;
using static RunScene;

/// <summary>
/// Plays each minigame prefab as a round through Play&lt;T&gt; and drives it with simulated drags,
/// taps, mouse presses, gyro readings and Host.Run time steps. It then checks the manager's fields,
/// the last clip played and, through Processed, the game's wins, lives and score. Loss tests start
/// a second round with RunScene.Round and let its time run out, so lives fall from 2 to 1. The
/// Checkout and Food Factory tests build bare scenes and follow one food across conveyors or
/// barrels. Most tests finish by asserting that Host.exceptions is empty.
/// </summary>
public class MinigamesTwoTests : EngineTest {
    // ---- M12 Topping Removal ----

    [Fact]
    public void ToppingRemoval_DraggingToppingsOffToTheTargetWinsTheRound() {
        // With 100-calorie toppings, three removals bring 500 down to exactly 200.
        var tr = Play<RToppingRemoval>(ToppingRemoval(100f));
        Assert.Equal(6, tr.toppingMaster.childCount);
        // The marker is expected at x 1.6 on a gauge 4 wide, which is 200/500 = 0.4.
        Assert.Equal(0.4f, tr.calorieGauge.targetMarker.localPosition.x / 4f, 3);
        for (int i = 0; i < 3; i++) {
            // y 4.4 is far above the pizza's trigger, whose top is at 1.5, so each drag takes the
            // topping off.
            DragTo(tr.toppingMaster.GetChild(i), new Vector3(0f, 4.4f, 0f));
            Host.Run(0.2f);
        }
        Assert.True(tr.isWin);
        Assert.Equal("Succeed", tr.anim.lastPlayedState);
        Assert.Equal("Victory", tr.pizzaAnimator.lastPlayedState);
        Assert.Equal(200, tr.currentCalories);
        // The fill scale shows the current share of 500: 200/500 = 0.4.
        Assert.Equal(0.4f, tr.calorieGauge.fill.localScale.x, 3);
        Host.Run(0.5f);
        Assert.Equal(2, tr.toppingUI.transform.childCount);   // each removal's icon played out and went
        var game = Processed();
        Assert.Equal(1, game.numGamesWon);
        Assert.Equal(300, game.score);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ToppingRemoval_RunningOutOfRemovalsOrTimeLosesAndThePizzaExplodes() {
        // 40-calorie toppings: five removals only reach 500 − 200 = 300, still above the target,
        // so running out of removals loses.
        var tr = Play<RToppingRemoval>(ToppingRemoval(40f));
        // Dropped inside the pizza's trigger, the topping uses up no removal.
        DragTo(tr.toppingMaster.GetChild(5), new Vector3(0.3f, -0.3f, 0f));   // put back on the pizza
        Assert.Equal(5, tr.toppingsLeft);
        for (int i = 0; i < 5; i++) {
            DragTo(tr.toppingMaster.GetChild(i), new Vector3(0f, 4.4f, 0f));
            Host.Run(0.1f);
        }
        Assert.False(tr.isWin);
        Assert.Equal("Fail", tr.anim.lastPlayedState);
        Assert.Equal(300, tr.currentCalories);
        Host.Run(0.5f);
        Assert.False(tr.toppingMaster.gameObject.activeSelf);   // the Explode clip's OnExplode
        Assert.Equal(2, Processed().numLives);

        var second = (RToppingRemoval)RunScene.Round();
        // 10.2 s passes the ten-second limit, so the second round ends in TimeOut.
        Host.Run(10.2f);
        Assert.Equal("TimeOut", second.anim.lastPlayedState);
        Assert.Equal(1, Processed(2).numLives);
        Assert.Equal(0, RunScene.Game.numGamesWon);
        Assert.Contains(Kochava.firedEvents, e => e.data.StartsWith("Topping Removal"));
    }

    [Fact]
    public void ToppingRemoval_CatchingAFallingToppingPaysItsBonus_TheKillZoneTakesTheRest() {
        var tr = Play<RToppingRemoval>(ToppingRemoval(40f));
        var caught = tr.toppingMaster.GetChild(0);
        var dropped = tr.toppingMaster.GetChild(1);
        // Dropped outside the pizza, the topping falls. Dragging it again while it is still in the
        // air catches it.
        DragTo(caught, new Vector3(2.4f, 2.8f, 0f));
        Assert.True(Host.RunUntil(() => caught.transform.position.y < 0f, 3f));
        DragTo(caught, caught.transform.position + new Vector3(0f, 1f, 0f));
        Assert.Equal(25, tr.bonusPoints);
        Assert.NotNull(GameObject.Find("Coin Bonus(Clone)"));
        Assert.False(caught.GetComponent<Collider2D>().enabled);

        // The other topping falls into the kill zone at y −15 and is destroyed.
        DragTo(dropped, new Vector3(-2.4f, 2.8f, 0f));
        Assert.True(Host.RunUntil(() => dropped == null, 5f));
        Assert.Equal(80, tr.score);
        Processed();
        // 105 is the 80 already scored plus the 25 bonus, added once.
        Assert.Equal(105, tr.score);   // time-out, then disable: the bonus once
        Assert.Empty(Host.exceptions);
    }

    // ---- M13 Salt Shaker ----

    [Fact]
    public void SaltShaker_ShakingSaltOffToTheGoalWinsTheRound() {
        var s = Play<SaltShaker>(SaltShaker());
        Assert.Equal(5, s.shakeableParent.childCount);
        // A strong reading on the y and z axes is enough to shake salt off until the End clip
        // plays.
        Input.gyro.userAcceleration = new Vector3(0f, 1f, 1f);
        Assert.True(Host.RunUntil(() => s.anim.lastPlayedState == "End", 3f));
        Assert.True(s.isWin);
        Assert.Equal(1, s.shakeableParent.childCount);
        Assert.Equal("Salt be gone!", s.endMessageUI.text);
        Assert.True(s.itemAnimator.enabled);
        Assert.Equal("PretzelHappy", s.itemAnimator.lastPlayedState);
        Assert.False(Input.gyro.enabled);
        var game = Processed();
        Assert.Equal(1, game.numGamesWon);
        // Four salts shaken off at 100 each give 400.
        Assert.Equal(400, game.score);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SaltShaker_AShakeCountsOnlyPastTheTarget_AccelerationPlusTwist() {
        var s = Play<SaltShaker>(SaltShaker());
        Input.gyro.userAcceleration = new Vector3(0f, 0.5f, 0.5f);   // 0.4 after dampening: under 0.6
        Host.Run(1f);
        Assert.Equal(5, s.shakeableParent.childCount);
        // The twist alternates between +40 and −40 each frame. Added to the weak acceleration, it
        // pushes the shake past the threshold.
        for (int i = 0; i < 30; i++) {
            Input.gyro.rotationRateUnbiased = new Vector3(i % 2 == 0 ? 40f : -40f, 0f, 0f);
            Host.Frame();
        }
        Assert.True(s.shakeableParent.childCount < 5);
    }

    [Fact]
    public void SaltShaker_TimeOutLoses_HardSpawnsMoreSalt() {
        // Hard spawns eight salts, one for each spot.
        var s = Play<SaltShaker>(SaltShaker(), Difficulty.HARD);
        Assert.Equal(8, s.shakeableParent.childCount);
        Host.Run(8.2f);
        Assert.False(s.isWin);
        Assert.Equal("Still too salty!", s.endMessageUI.text);
        Assert.Equal(2, Processed().numLives);
    }

    // ---- M14 Sky Divers ----

    [Fact]
    public void SkyDivers_EveryFoodLandingOnItsCatcherWinsTheRound() {
        var sd = Play<SkyDivers>(SkyDivers(FoodType.Fruit));
        // _isRunning drops when the round ends. With no input, every fruit falls from x 1 onto
        // Catcher A.
        Assert.True(Host.RunUntil(() => !sd._isRunning, 10f));
        Assert.True(sd.isWin);
        Assert.Equal(3, sd._score);
        Assert.Equal("Success", sd.anim.lastPlayedState);
        var game = Processed();
        Assert.Equal(1, game.numGamesWon);
        Assert.Equal(150, game.score);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SkyDivers_TurningTheWrongCatcherUnderTheFoodLoses_MediumDropsFourWithMoreTime() {
        var sd = Play<SkyDivers>(SkyDivers(FoodType.Fruit), Difficulty.MEDIUM);
        Assert.Equal(4, sd.totalFoodsToSpawn);
        Assert.Equal(12.3f, sd.game.timer.timeLimit);
        // Child 1 of the plate is Catcher B, the Vegetable catcher. The mouse starts at (900, 900)
        // and moves 10 px left each frame for up to 60 frames, until B reaches x 0.95 under the
        // spawn point.
        var wrong = sd.inputHandler.plate.transform.GetChild(1);
        Input.SetMousePosition(new Vector3(900f, 900f, 0f));
        Input.PressMouse(0);
        Host.Frame();
        for (int i = 0; i < 60 && wrong.position.x < 0.95f; i++) {
            Input.SetMousePosition(Input.mousePosition - new Vector3(10f, 0f, 0f));
            Host.Frame();
        }
        Input.ReleaseMouse(0);
        Assert.True(wrong.position.x >= 0.95f);
        Assert.True(Host.RunUntil(() => !sd._isRunning, 5f));
        Assert.False(sd.isWin);
        Assert.Equal("Fail", sd.anim.lastPlayedState);
        // The tip names the type of the food that was missed.
        Assert.Equal("Fruit", sd.endTip.text);
        Assert.NotNull(GameObject.Find("Splat(Clone)"));
        Assert.Equal(2, Processed().numLives);
        Assert.Empty(Host.exceptions);
    }

    // ---- M15 Slendr ----

    static void Swipe(Slendr sl, float dx) {
        // Drags the current card horizontally by dx pixels from (540, 960). Positive values are
        // right swipes and negative values are left swipes.
        Pointer.Drag(sl.currentProfile.gameObject, new Vector2(540f, 960f), new Vector2(540f + dx, 960f));
    }

    [Fact]
    public void Slendr_SwipingEveryCardTheRightWayWinsTheRound() {
        var sl = Play<Slendr>(Slendr());
        Assert.True(sl.canvas.activeSelf);
        Assert.False(sl.introElements.activeSelf);
        for (int i = 0; i < 6; i++) {
            // Healthy cards go right and unhealthy cards go left.
            Swipe(sl, sl.currentProfile.isHealthy ? 300f : -300f);
            Host.Run(0.2f);   // the next swipe comes while this card still slides off
        }
        Host.Run(0.5f);
        Assert.True(sl.isWin);
        Assert.Equal("6/6", sl.scoreDisplay.text);
        // Every card that was swiped has been removed.
        Assert.Null(GameObject.Find("Salad Card(Clone)"));
        Assert.Null(GameObject.Find("Donut Card(Clone)"));
        var game = Processed();
        Assert.Equal(600, game.score);
        Assert.Equal(-20f, ((RectTransform)game.timer.transform).anchoredPosition.y);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Slendr_AShortSwipeSortsNothing_AWrongSwipeOrTimeOutLoses() {
        var sl = Play<Slendr>(Slendr());
        var card = sl.currentProfile;
        Swipe(sl, card.isHealthy ? 150f : -150f);   // under 15% of 1080 px
        // A 150 px swipe leaves the same card in place.
        Assert.Same(card, sl.currentProfile);
        Swipe(sl, card.isHealthy ? -300f : 300f);
        Assert.False(sl.isWin);
        // The message depends on which kind of card was swiped the wrong way.
        Assert.Equal(card.isHealthy ? "That Was a Healthy Food!" : "That's Not a Healthy Food!", sl.endText.text);
        Assert.Equal(2, Processed().numLives);

        var second = (Slendr)RunScene.Round();
        Host.Run(11.2f);
        Assert.Equal("Not Fast Enough!", second.endText.text);
        Assert.Equal(1, Processed(2).numLives);
    }

    // ---- M16 Treadmill ----

    [Fact]
    public void Treadmill_TappingToStayOnTheBeltUntilTimeOutWinsTheRound() {
        var tm = Play<Treadmill>(Treadmill());
        // Taps about once every 0.95 s and stops as soon as the Victory clip plays.
        for (int i = 0; i < 5 && tm.anim.lastPlayedState != "Victory"; i++) {
            Tap();
            Host.Run(0.95f);
        }
        Assert.True(Host.RunUntil(() => tm.anim.lastPlayedState == "Victory", 1f));
        Assert.True(tm.isWin);
        Assert.Equal("Good Hustle!", tm.endMessage.text);
        var game = Processed();
        Assert.Equal(500, game.score);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Treadmill_FallingBehindOrOvershootingLoses_HardRunsLongerOnAFasterBelt() {
        var tm = Play<Treadmill>(Treadmill(), Difficulty.HARD);
        Assert.Equal(7f, tm.game.timer.timeLimit);
        Assert.Equal(1.4f, tm.treadmillSpeed);
        // Without taps, the faster hard belt carries the broccoli past the left limit within 1.5
        // s.
        Host.Run(1.5f);
        Assert.Equal("Run Faster!", tm.endMessage.text);
        Assert.Equal("Failure", tm.anim.lastPlayedState);
        Processed();

        tm = (Treadmill)RunScene.Round();
        // Five taps in one frame push the broccoli past the right limit of 3.
        for (int i = 0; i < 5; i++) Tap();
        Host.Run(0.5f);
        Assert.Equal("Not So Fast!", tm.endMessage.text);
        Assert.False(tm.isWin);
        Assert.Equal(1, Processed(2).numLives);
    }

    // ---- Food March ----

    // Raises (up) or lowers the left platform: press on it, move the pointer, release.
    static void MoveLeftPlatform(FoodMarchManager fm, float y) {
        // Presses at the platform's screen point and moves the mouse to (2, y) in world space. It
        // runs 0.1 s so the input manager can follow the pointer, then releases.
        var platform = fm.inputManager.leftPlatform;
        Pointer.Down(platform, ScreenAt(platform.transform.position));
        Input.SetMousePosition(ScreenAt(new Vector3(2f, y, 0f)));
        Host.Run(0.1f);
        Pointer.Up(platform, ScreenAt(new Vector3(2f, y, 0f)));
    }

    [Fact]
    public void FoodMarch_SteeringEachFoodToItsCatcherWinsTheRound() {
        var fm = Play<FoodMarchManager>(FoodMarch(FoodEffect.Happiness, FoodEffect.Energy, FoodEffect.Happiness));
        // The first Happiness food reaches the lowered left catcher.
        Assert.True(Host.RunUntil(() => fm.score == 1, 3f));
        // Asking for 3 leaves the platform at its 1.5 top, out of the lane, so the Energy food
        // passes on to the right catcher.
        MoveLeftPlatform(fm, 3f);
        Assert.Equal(1.5f, fm.inputManager.leftPlatform.transform.position.y);   // clamped at the top
        Assert.True(Host.RunUntil(() => fm.score == 2, 4f));
        // Lowered again, the platform takes the last Happiness food.
        MoveLeftPlatform(fm, 0f);
        Assert.True(Host.RunUntil(() => !fm.isRunning, 5f));
        Assert.True(fm.isWin);
        Assert.Equal("3/3", fm.scoreText.text);
        var game = Processed();
        // One point per food caught correctly.
        Assert.Equal(3, game.score);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void FoodMarch_AFoodReachingTheWrongCatcherOrTimeOutLoses() {
        var fm = Play<FoodMarchManager>(FoodMarch(FoodEffect.Happiness, FoodEffect.Energy));
        // The platform is raised before the first food arrives.
        MoveLeftPlatform(fm, 1.5f);   // the Happiness food passes on to the Energy catcher
        Assert.True(Host.RunUntil(() => fm.anim.lastPlayedState == "Fail", 4f));
        Assert.Equal(0, fm.score);
        Host.Run(0.6f);
        // The right catcher's child is hidden by the outro.
        Assert.False(fm.inputManager.rightPlatform.transform.GetChild(0).gameObject.activeSelf);   // outro hid it
        Assert.Equal(2, Processed().numLives);

        fm = (FoodMarchManager)RunScene.Round();
        Assert.True(Host.RunUntil(() => fm.score == 1, 3f));
        MoveLeftPlatform(fm, 1.5f);
        Assert.True(Host.RunUntil(() => fm.score == 2, 4f));
        Assert.True(Host.RunUntil(() => fm.anim.lastPlayedState == "Fail", 8f));   // 2 of 3 when time ran out
        Assert.Equal(1, Processed(2).numLives);
    }

    // ---- Checkout and Food Factory parts ----

    [Fact]
    public void Checkout_AFoodRidesItsConveyorAndIsDraggedOntoAnother() {
        // The food starts at A's start point, x −3. After 1 s on A it has moved right along y 0.
        var food = Checkout(out var a, out var b);
        Host.Run(1f);
        Assert.Same(a, food.lastConveyorHit);
        Assert.Equal(0f, food.transform.position.y, 3);
        Assert.True(food.transform.position.x > -2.2f);
        // Dropped onto B at y 4, the food keeps moving right along B.
        DragTo(food, new Vector3(0f, 4f, 0f));
        Assert.Same(b, food.lastConveyorHit);
        float x = food.transform.position.x;
        Host.Run(0.5f);
        Assert.Equal(4f, food.transform.position.y, 3);
        Assert.True(food.transform.position.x > x);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void FoodFactory_ABarrelSwingsWithTheFoodInside_Fire1LaunchesItIntoTheNext() {
        var pawn = FoodFactory(out var swinger, out var slider);
        // The tomato falls from y 3 into the swinger and becomes its child.
        Assert.True(Host.RunUntil(() => pawn.transform.parent == swinger.transform, 2f));
        Assert.True(swinger.isActive);
        float angle = swinger.transform.eulerAngles.z;
        Host.Run(0.3f);
        Assert.NotEqual(angle, swinger.transform.eulerAngles.z);
        // Waits until the swing angle is within 1 degree of 0. IEEERemainder turns 359.5 into
        // −0.5, so angles just below 360 count too. The barrel then points straight up at the
        // slider 6 units above.
        Assert.True(Host.RunUntil(() => System.Math.Abs(System.Math.IEEERemainder(swinger.transform.eulerAngles.z, 360.0)) < 1.0, 4f));
        // By the test's name, the tap stands for Fire1, which launches the tomato.
        Tap();
        Assert.True(Host.RunUntil(() => pawn.transform.parent == slider.transform, 2f));
        Assert.False(swinger.isActive);
        Assert.True(slider.isActive);
        float x = slider.transform.position.x;
        Host.Run(0.3f);
        Assert.NotEqual(x, slider.transform.position.x);
        // The tomato rides exactly at the slider's position while the slider moves.
        Assert.Equal(slider.transform.position, pawn.transform.position);
        Assert.Empty(Host.exceptions);
    }
}
