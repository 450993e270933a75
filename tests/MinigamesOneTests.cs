// M7–M11: Hydrate, PBJ Cross Fire, Pizza Race, Food Grab and Hot Chocolate, each a round
// inside MITEVIK.RGame (scene "RGame"): Setup's event begins it, a result clip's event ends it, RGame scores it.
using System.Linq;
using MITEVIK;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static RunScene;
using S = MinigamesOneScenes;

/// <summary>
/// Each test plays a round with Play, drives it by gyro, touches, clicks or drags, and calls
/// Processed with the round's number to run it to the end and get the game for checking score and
/// lives.
/// </summary>
public class MinigamesOneTests : EngineTest {
    /// <summary>
    /// Fails the test if the named object is missing or the pointer click does not land.
    /// </summary>
    static void Click(string button) { Assert.True(Pointer.Click(GameObject.Find(button))); }

    /// <summary>
    /// Sets a single touch at height 900 and runs one frame, so each phase of a gesture arrives in
    /// its own frame. Only x matters to the lane input.
    /// </summary>
    static void Touch(float x, TouchPhase phase) {
        Input.SetTouches(new Touch { position = new Vector2(x, 900f), phase = phase });
        Host.Frame();
    }

    // ---- M7 Hydrate ----

    [Fact]
    public void Hydrate_TiltingTheCupPoursTheGlassFullAndWins() {
        var h = Play<Hydrate>(S.Hydrate());
        Assert.Equal(7, h.waterSprite.GetComponent<SpriteRenderer>().sortingOrder);   // Setup's SetLayerPosition event
        Input.gyro.rotationRateUnbiased = new Vector3(0f, 0f, 1f);                     // 60 degrees a second
        // At 60 degrees a second the cup passes 55 within about a second, inside the glass's 40–80
        // window.
        Assert.True(Host.RunUntil(() => h.waterMovable.eulerAngles.z > 55f, 2));
        Input.gyro.rotationRateUnbiased = Vector3.zero;                                // held inside the glass's window
        var game = Processed(1);
        Assert.True(h.isWin);
        Assert.Equal("Win", h.anim.lastPlayedState);
        Assert.True(h.waterFillable.currentFillAmt >= 1f);
        Assert.Equal(300, game.score);
        Assert.False(Input.gyro.enabled);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Hydrate_OverTiltingFillsTheDrainAndLoses_HoldingStillTimesOut() {
        var h = Play<Hydrate>(S.Hydrate());
        Input.gyro.rotationRateUnbiased = new Vector3(0f, 0f, 2f);                     // sweeps past the glass
        // At 120 degrees a second the cup crosses the glass window in about a third of a second
        // and stops past 100, inside the drain's 95–130 window.
        Assert.True(Host.RunUntil(() => h.waterMovable.eulerAngles.z > 100f, 2));
        Input.gyro.rotationRateUnbiased = Vector3.zero;                                // held over the drain
        var game = Processed(1);
        Assert.False(h.isWin);
        Assert.Equal("Lose", h.anim.lastPlayedState);
        float poured = h.waterFillable.currentFillAmt;
        // The glass was filled only during that short sweep, so its fill lies strictly between
        // empty and full.
        Assert.InRange(poured, 0.1f, 0.9f);
        Assert.Equal((int)(300 * poured), h.score);                                    // points scaled by the glass's fill
        // A lost round adds none of its own score to the game, and it takes one of the three
        // lives.
        Assert.Equal(0, game.score);
        Assert.Equal(2, game.numLives);

        // The next cup starts at the device's roll minus 90 degrees (10), outside both windows: time runs out.
        Input.gyro.attitude = Quaternion.Euler(0f, 0f, 100f);
        var h2 = RunScene.Round() as Hydrate;
        // 100 − 90 gives the 10 degrees, below the glass's 40.
        Assert.Equal(10f, h2.waterMovable.eulerAngles.z, 2);
        Processed(2);
        Assert.False(h2.isWin);
        Assert.Equal("TimeOut", h2.anim.lastPlayedState);
        Assert.Equal(0, h2.score);
        Assert.Equal(1, game.numLives);
        Assert.Empty(Host.exceptions);
    }

    // ---- M8 PBJ Cross Fire ----

    // Waits for the bread to slide in, then squirts the spreads it lacks and lets them land.
    static void Spread(PBJCrossFire p) {
        // Waits up to 2 s for a bread to exist and report that it has settled.
        Assert.True(Host.RunUntil(() => p.currentBread != null && p.currentBread.isInPosition, 2));
        // Only missing spreads are squirted: a second layer of either one overloads the bread and
        // loses.
        if (!p.currentBread.isPeanutButtered) Click("PB Button");
        if (!p.currentBread.isJellied) Click("Jelly Button");
        // 0.4 s covers the squirt's CheckSquirtAction at 0.2 s and its DestroySelf at 0.3 s.
        Host.Run(0.4f);
    }

    [Fact]
    public void PBJ_SpreadingEveryBreadWins() {
        // A fixed seed makes the breads' random starting spreads repeat from run to run.
        Random.InitState(1);
        var p = Play<PBJCrossFire>(S.PBJ(2));
        for (int i = 0; i < 2; i++) {
            Spread(p);
            Assert.True(p.currentBread.isPeanutButtered && p.currentBread.isJellied);
            if (i == 1) Assert.True(Host.RunUntil(() => p.game.timer.timerImage.fillAmount < 0.1f, 5));   // time runs out as Win plays
            // On the second bread, Next ends the round as a win.
            Click("Next Button");
        }
        Assert.Equal("Tap", p.cursorAnimator.lastPlayedState);
        Assert.Null(GameObject.Find("PB Squirt(Clone)") ?? GameObject.Find("Jelly Squirt(Clone)"));   // DestroySelf
        var game = Processed(1);
        Assert.True(p.isWin);
        // Other states may play after the result, so the last Win or Lose played is checked
        // instead.
        Assert.Equal("Win", p.anim.playedStates.Last(s => s == "Win" || s == "Lose"));
        Assert.Equal(200, game.score);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PBJ_ASecondLayerAMissingSpreadOrTheTimeOutLoses() {
        Random.InitState(3);
        var p = Play<PBJCrossFire>(S.PBJ(4));
        Spread(p);
        // A second jelly on an already jellied bread turns on jelly2 and loses with "Too Much
        // Jelly!".
        Click("Jelly Button");
        Host.Run(0.4f);
        Assert.True(p.currentBread.jelly2.gameObject.activeSelf);
        var game = Processed(1);
        Assert.False(p.isWin);
        Assert.Equal("Too Much Jelly!", p.loseMessage.text);

        var p2 = RunScene.Round() as PBJCrossFire;
        Assert.True(Host.RunUntil(() => p2.currentBread.isInPosition, 2));
        while (p2.currentBread.isJellied && p2.currentBread.isPeanutButtered) {   // a bread already spread passes
            Click("Next Button");
            Assert.True(Host.RunUntil(() => p2.currentBread.isInPosition, 2));
        }
        var half = p2.currentBread;
        // Sending on a bread with one spread missing plays ExitFailure and loses the round.
        Click("Next Button");
        Assert.Equal("ExitFailure", half.animator.lastPlayedState);
        Processed(2);
        Assert.False(p2.isWin);

        var p3 = RunScene.Round() as PBJCrossFire;
        // Left untouched, the third round times out with "Not Fast Enough!". That third loss uses
        // the last life and ends the run.
        Processed(3);
        Assert.False(p3.isWin);
        Assert.Equal("Not Fast Enough!", p3.loseMessage.text);
        Assert.Equal(0, game.numLives);
        Assert.True(RunScene.Over());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PBJ_HardAddsTwoBreads() {
        var p = Play<PBJCrossFire>(S.PBJ(1), Difficulty.HARD);
        for (int i = 0; i < 3; i++) {
            Assert.True(p.isRunning && !p.isWin);
            Spread(p);
            Click("Next Button");
        }
        // One bread at HARD becomes three, and 3 × 100 = 300.
        Assert.Equal(300, Processed(1).score);
        Assert.Empty(Host.exceptions);
    }

    // ---- M9 Pizza Race ----

    // Each frame, swipes toward the lane of the next pickup ahead until the race ends.
    static void SteerToPickups(PizzaRace r) {
        var mover = r.player.GetComponent<PizzaRacePlayer>();
        // Stops when the first round has been counted, or after 600 frames.
        for (int f = 0; f < 600 && RunScene.Game.numGamesPlayed == 0; f++) {
            // The target is the nearest pickup more than half a unit ahead of the car.
            var next = r.GetComponentsInChildren<PizzaRaceInteractable>().Where(i => !i.isFinishLine
                && i.transform.position.z > r.player.transform.position.z + 0.5f).OrderBy(i => i.transform.position.z).FirstOrDefault();
            // This comparison relies on Position's numbers matching the lane x values of −2, 0 and
            // 2.
            int lane = (int)mover.playerPos;
            if (next == null || (int)next.transform.position.x == lane) { Host.Frame(); continue; }
            // A 200-pixel swipe clears both the 40 dead zone and the 100 minimum, and a swipe
            // takes three frames.
            float dx = next.transform.position.x > lane ? 200f : -200f;
            Touch(540f, TouchPhase.Began);
            Touch(540f + dx, TouchPhase.Moved);
            Touch(540f + dx, TouchPhase.Ended);
        }
    }

    [Fact]
    public void PizzaRace_SwipingOntoWaterKeepsTheRunnerHydratedToTheFinish() {
        var r = Play<PizzaRace>(S.PizzaRace());    // its 2 s timer runs out mid-race: nothing listens
        SteerToPickups(r);
        var game = Processed(1);
        Assert.True(r.isWin);
        Assert.Equal("Succeed", r.anim.lastPlayedState);
        Assert.True(r.currentHydration > 0f);
        Assert.True(r.score >= 200);                                                  // two or more pickups' points
        Assert.Equal(r.score, game.score);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PizzaRace_TapsChangeLaneByScreenHalf_HydrationAtZeroLoses() {
        var r = Play<PizzaRace>(S.PizzaRace(soda: true));
        var mover = r.player.GetComponent<PizzaRacePlayer>();
        // 900 counts as the right half of the screen and 100 as the left, so a tap at 900 moves
        // the car one lane right.
        Touch(900f, TouchPhase.Began);
        Touch(900f, TouchPhase.Ended);
        Assert.Equal(PizzaRacePlayer.Position.Right, mover.playerPos);
        // 0.4 s gives the car time to slide to x 2.
        Host.Run(0.4f);
        Assert.Equal(2f, r.player.transform.position.x, 3);
        Touch(100f, TouchPhase.Began);
        Touch(100f, TouchPhase.Ended);
        Assert.Equal(PizzaRacePlayer.Position.Center, mover.playerPos);
        // Every pickup is soda and hydration keeps draining, so it hits zero before the finish
        // line: the round plays Fail and the car plays Death.
        var game = Processed(1);
        Assert.False(r.isWin);
        Assert.Equal("Fail", r.anim.lastPlayedState);
        Assert.Equal(0f, r.currentHydration);
        Assert.False(mover.isAlive);
        Assert.Equal("Death", mover.playerAnimator.lastPlayedState);
        Assert.True(r.player.transform.position.z < r.finishLine.transform.position.z);
        Assert.Equal(2, game.numLives);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PizzaRace_HardMakesTheRaceLongerFasterFullerAndDrainSlower() {
        var r = Play<PizzaRace>(S.PizzaRace(soda: true), Difficulty.HARD);
        Assert.Equal(3f * 13.5f - 3f, r.finishLine.transform.position.z);           // one unit longer
        Assert.Equal(6, r.GetComponentsInChildren<PizzaRaceInteractable>().Count(i => !i.isFinishLine));  // 2 more items
        Assert.Equal(1.5f, r.player.GetComponent<PizzaRacePlayer>().acceleration);
        // Hydration drains linearly: over 0.25 s that is 0.25 / 2.1 ≈ 0.119.
        float before = r.currentHydration;
        Host.Run(0.25f);
        Assert.Equal(0.25f / (3f * 0.7f), before - r.currentHydration, 3);           // drains over 2.1 s, not 2

        r.InitPizzaRace();                                                            // a race again on the same copy
        Host.Frame();
        var sodas = r.GetComponentsInChildren<Transform>().Where(t => t.name == "Soda(Clone)");
        Assert.Equal(6, sodas.Count());                                               // the last race's went
        Assert.Equal(6f, sodas.Min(t => t.position.z));                               // and these start at 6 again
    }

    // ---- M10 Food Grab ----

    static FoodGrabPawn Next(RFoodGrab g, bool healthy) { return g.activeFoodList.First(f => f.isHealthy == healthy); }

    [Fact]
    public void FoodGrab_FeedingEveryHealthyFoodWins() {
        // Two carrots and two candies.
        var g = Play<RFoodGrab>(S.FoodGrab(2, 2));
        var intro = g.introLocation.GetChild(0).GetComponent<UnityEngine.UI.Image>();
        // The intro's first image shows the target pawn's sprite as its override.
        Assert.Equal(g.targetPawn.foodSprite.sprite, intro.overrideSprite);
        Assert.True(g.goal1.isEnabled);
        var candy = Next(g, false);
        candy.transform.position = g.monsterController.transform.position;  // a wandering food meets the monster
        Host.Frame();
        Assert.Equal(0.5f, candy.controller.moveSpeed);                       // and runs off to the edge
        for (int i = 0; i < 2; i++) {
            var food = Next(g, true);
            // Each carrot dropped on the goal is sorted and adds 100; the second one meets the
            // goal and wins.
            DragTo(food, g.goal1.transform.position);
            Assert.True(food.isSorted);
        }
        var game = Processed(1);
        Assert.True(g.isWin);
        Assert.Equal("FoodGrabEnd", g.anim.lastPlayedState);
        Assert.Equal("Good Food Choices!", g.endMessage.text);
        Assert.True(g.monsterController.monsterAnimator.GetBool("isVictory"));
        // 2 × 100.
        Assert.Equal(200, game.score);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void FoodGrab_UnhealthyFoodOrTheTimeOutLoses_HarderPaysMorePerFood() {
        var g = Play<RFoodGrab>(S.FoodGrab(2, 2));
        var candy = Next(g, false);
        Vector3 wanderFrom = candy.transform.position;
        DragTo(Next(g, true), g.goal1.transform.position);
        // 100 per food at normal difficulty.
        Assert.Equal(100, g.score);
        Assert.NotEqual(wanderFrom, candy.transform.position);               // FoodGrabController walks it about
        // Feeding the monster candy ends the round as a loss, and the monster plays its barf clip.
        DragTo(candy, g.goal1.transform.position);
        var game = Processed(1);
        Assert.False(g.isWin);
        Assert.Equal("FoodGrabEndFail", g.anim.lastPlayedState);
        Assert.Equal("Maybe Next Time!", g.endMessage.text);
        Assert.Equal("MonsterBarfBegin", g.monsterController.monsterAnimator.lastPlayedState);

        // Set before the next round starts, HARD pays 150 per food, 1.5 times the normal 100.
        game.difficulty = Difficulty.HARD;
        var g2 = RunScene.Round() as RFoodGrab;
        DragTo(Next(g2, true), g2.goal1.transform.position);
        Assert.Equal(150, g2.score);
        Transform monster = g2.monsterController.transform;
        Vector3 monsterFrom = monster.position;
        Assert.True(Host.RunUntil(() => Vector3.Distance(monster.position, monsterFrom) > 0.1f, 3));   // the monster roams between meals
        // The second round times out a loss too. The game score is still 0, because the first
        // round's 100 was never added.
        Processed(2);
        Assert.False(g2.isWin);
        Assert.Equal(0, game.score);
        Assert.Equal(1, game.numLives);
        Assert.Empty(Host.exceptions);
    }

    // ---- M11 Hot Chocolate ----

    static RToppingHotChocolate[] Toppings(RHotChocolate h) {
        // Only draggable toppings are counted, so marshmallows taken out of the cup drop out of
        // the array.
        return h.itemParent.GetComponentsInChildren<RToppingHotChocolate>().Where(t => t.isDraggable).ToArray();
    }

    [Fact]
    public void HotChocolate_RemovingTheGoalByTimeOutWins() {
        var h = Play<RHotChocolate>(S.HotChocolate(4, 2));
        var markers = h.uiManager.itemPanel.GetComponentsInChildren<Animator>();
        Assert.Equal(2, markers.Length);
        // Index 3 is the last of the four marshmallows spawned.
        var last = Toppings(h)[3];
        Vector3 from = last.transform.position;
        // Each drag takes whichever marshmallow is first and drops it at (0, 4), outside the 2 × 2
        // cup.
        for (int i = 0; i < 2; i++) DragTo(Toppings(h)[0], new Vector3(0f, 4f, 0f));
        Assert.All(markers, m => Assert.Equal("Remove", m.lastPlayedState));
        Assert.Equal(2, Toppings(h).Length);
        Assert.True(h.isRunning);
        Host.Run(0.5f);
        Assert.NotEqual(from, last.transform.position);                       // RHotChocolateRotator turns it
        // The rotator moves it round the centre, keeping it exactly 1 unit away.
        Assert.Equal(1f, Vector3.Distance(last.transform.position, h.itemParent.position), 3);
        var game = Processed(1);
        Assert.True(h.isWin);
        Assert.Equal("Win", h.anim.lastPlayedState);
        // Two removed at 100 each.
        Assert.Equal(200, game.score);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void HotChocolate_TheBonusStageEndsWhenAllAreOut_BelowTheGoalAtTimeOutLoses() {
        var h = Play<RHotChocolate>(S.HotChocolate(4, 2));
        // All four are taken out, which starts the bonus stage and empties the cup.
        for (int i = 0; i < 4; i++) DragTo(Toppings(h)[0], new Vector3(0f, 4f, 0f));
        Assert.True(h.isBonusStage);
        var game = Processed(1, 2);                                               // before the 5 s time-out
        Assert.True(h.isWin);
        Assert.Equal(3 * 100 + 50, game.score);                                // the third starts the bonus stage

        var h2 = RunScene.Round() as RHotChocolate;
        var kept = Toppings(h2)[0];
        DragTo(kept, new Vector3(0.5f, 0.5f, 0f));                             // dropped back in the cup
        Assert.True(kept.isDraggable);
        Assert.Equal("InContainer", kept.animator.lastPlayedState);
        // Only one marshmallow leaves the cup, short of the goal of 2.
        DragTo(Toppings(h2)[1], new Vector3(0f, 4f, 0f));
        Processed(2);
        Assert.Equal(1, h2.currentRemovedAmt);
        Assert.False(h2.isWin);
        Assert.Equal("Lose", h2.anim.lastPlayedState);
        // The loss adds nothing, so the score stays at the first round's 350.
        Assert.Equal(350, game.score);
        Assert.Equal(2, game.numLives);
        Assert.Empty(Host.exceptions);
    }
}
