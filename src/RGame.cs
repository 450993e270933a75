/*
 * Runs a play session: a coroutine loop instantiates a random minigame, waits until it stops
 * running, takes a life on failure, then plays a queue of scoreboard coroutines built for that
 * round before cleaning up. The loop ends after a round that leaves no lives, and the final queued
 * step shows the result screen and may offer an ad. Watching that ad to the end restarts the loop
 * with one life, keeping the score, speed and multipliers. Scoreboard steps share state through
 * fields such as score, scoreToAdd and lives, and all waits use WaitForSeconds and Time.deltaTime,
 * so they run faster as Time.timeScale rises.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class RGame : RLevel
{
    /// <summary>
    /// Each scoreboard step is a coroutine factory; main starts them one at a time and waits for
    /// each to finish.
    /// </summary>
    public delegate IEnumerator ScoreboardEvent();

    public RMinigame testGamePrefab;

    /// <summary>
    /// Set at the first game over and never cleared, so the ad prompt appears at most once per
    /// RGame instance; a revived run that ends again offers only the try-again button.
    /// </summary>
    private bool usedAd = false;
    /// <summary>
    /// Coins already credited from the kept score; reset only on a fresh start, so
    /// incrementCoinReward pays just the difference after a revive.
    /// </summary>
    private int coinsPaid = 0;

    public Button tryAgainButton;
    public GameObject loadingScreen;
    /// <summary>
    /// Set by processResult so main leaves the result screen up instead of calling
    /// resolveScoreboard.
    /// </summary>
    private bool isProcessingResult = false;

    public Animator scoreboardAnimator;
    public bool isDebug = false;

    public int score;
    public int lives = 3, gamesToSpeedUp = 3, gamesPlayed = 0, totalGamesPlayed = 0;
    public float timeScale = 1.0f;
    public List<int> baseMultipliers = new List<int>(), instanceMultipliers = new List<int>();
    public List<RModifier> treasures = new List<RModifier>();
    public Timer timer;

    //score field components
    public GameObject mask;
    public Text scoreText;
    public GameObject scoreField;
    public GameObject resultsField;
    //bonus field components
    public Text bonusText;
    public GameObject bonusField;
    //total field components
    public Text totalText;
    public GameObject totalField;
    public int scoreToAdd;
    //coin reward field components
    public Text coinRewardText;
    public GameObject coinRewardField;
    //speed up field components
    public GameObject speedupField;
    //lives field components
    public GameObject lifeField;

    //audio sources
    public AudioSource bgm;

    //Linking variables
    public List<RMinigame> minigamePrefabs;
    public GameObject lifePrefab;


    //storage variables
    private Type lastMinigameType = null;
    public RMinigame currentMinigame = null;
    /// <summary>
    /// Rebuilt each round by queueScoreboardEvents; the list order is the order main plays the
    /// steps.
    /// </summary>
    public List<ScoreboardEvent> scoreboardQueue;
    public ScoreboardEvent onProcessScore;
    public GameObject adObject;

    public string zoneId;

    /// <summary>
    /// Set when an ad finishes; init reads it to keep progress and give one life, then clears it so
    /// the next plain Start begins fresh.
    /// </summary>
    bool resurrect = false;

    /// <summary>
    /// Loop flag for main; processResult clears it and init sets it again, so a revive can rerun
    /// the loop.
    /// </summary>
    bool cond = true;

    public void AdYes() {
        // An empty id is passed to the ad calls as null rather than as an empty string.
        if (string.IsNullOrEmpty(zoneId)) {
            zoneId = null;
        }

        // If no ad is ready, nothing happens and the prompt stays open.
        if (Advertisement.IsReady(zoneId)) {
            ShowOptions options = new ShowOptions ();
            options.resultCallback = HandleShowResult;

            Advertisement.Show (zoneId, options);
        }
    }

    void HandleShowResult (ShowResult result)
    {
        switch (result) {
            case ShowResult.Failed:
                Debug.Log ("Failed");
                break;
            case ShowResult.Finished:
                // Only a fully watched ad revives; a failure or skip just logs and leaves the
                // prompt visible.
                resurrect = true;	
                Debug.Log ("Finished");
                adObject.SetActive (false);
                // Calling Start again launches a new main coroutine, whose init sees resurrect and
                // keeps the run's score, speed and multipliers.
                this.Start ();
                break;
            case ShowResult.Skipped:
                Debug.Log ("Skipped");
                break;
        }
    }

    /// <summary>
    /// Declining only hides the prompt; usedAd is already set, so it won't return this session.
    /// </summary>
    public void AdNo() {
        adObject.SetActive(false);
    }

    protected override void Awake()
    {
        base.Awake();
        // Registered in Awake, before any minigame's Awake reads currentLevel as an RGame to find
        // the shared timer.
        RPizzacade.instance.currentLevel = this;
    }

    // Use this for initialization
    public void Start()
    {
        StartCoroutine(main());
    }

    /// <summary>
    /// Resets round state. On a fresh start everything returns to its default; on a revive, score,
    /// coinsPaid, multipliers, speed, game counters, total text and music pitch are kept and lives
    /// is set to 1.
    /// </summary>
    void init() {
        Debug.Log (resurrect);
        tryAgainButton.enabled = false;
        
        if (!resurrect) {
            Time.timeScale = 1f;
        }
        resolveScoreboard();
        isProcessingResult = false;
        if (!resurrect) {
            baseMultipliers = new List<int>();
        }
        if (!resurrect) {
            score = 0;
            coinsPaid = 0;
        }
        Debug.Log (score);
        // Lives are set before the equipped mod is applied, so a mod adjusts from 3; for example,
        // SCORE_UP_LESS_LIFE leaves 2.
        lives = resurrect ? 1 : 3;
        if (!resurrect) {
            timeScale = 1.0f;
        }
        if (!resurrect) {
            gamesPlayed = 0;
        }
        if (!resurrect) {
            totalGamesPlayed = 0;
        }
        if (!resurrect) {
            gamesToSpeedUp = 3;
        }
        scoreText.text = "0";
        if (!resurrect) {
            totalText.text = "0";
        }
        if (!resurrect) {
            bgm.pitch = 1f;
        }
        // Mods are applied only on a fresh start, not on a revive.
        if (!resurrect && RPizzacade.instance.equippedMod != null) {
            RPizzacade.instance.equippedMod.gameObject.SetActive(false);
        }
        if (!resurrect && RPizzacade.instance != null && RPizzacade.instance.equippedMod != null) {
            applyMod(RPizzacade.instance.equippedMod);
            Destroy(RPizzacade.instance.equippedMod);
        }
        
        // Built after applyMod so the icon row matches the final count.
        populateLives();
        bgm.Play();

        cond = true;

        // Cleared last so every check above saw the revive flag.
        resurrect = false;
    }

    /// <summary>
    /// Clears the life icons and lays out one per life in a row centred on the panel, 15 units
    /// apart. Example: an icon width of 50 and 3 lives give a span of 130, so the icons sit at x =
    /// -65, 0 and 65.
    /// </summary>
    void populateLives()
    {
        int liveCountInPannel = lifeField.transform.childCount;

        // Goes from the last child down so each GetChild index is still valid.
        for (int i = liveCountInPannel - 1; i >= 0; i--)
        {
            GameObject tempLife = lifeField.transform.GetChild(i).gameObject;
            Destroy(tempLife);
        }

        float lifeOffset = 15f;
        float lifeObjectWidth = lifePrefab.GetComponent<RectTransform>().sizeDelta.x;
        float totalWidth = (lifeObjectWidth + lifeOffset) * (lives - 1);

        //this is the top left
        float startX = -totalWidth / 2;

        for (int i = 0; i < lives; i++)
        {
            // SetParent with worldPositionStays false keeps the instantiated position as the local
            // position under lifeField.
            GameObject tempGO = (GameObject)Instantiate(lifePrefab, new Vector3(startX, 0, 0), Quaternion.identity);
            tempGO.transform.SetParent(lifeField.transform, false);
            startX += lifeObjectWidth + lifeOffset;
            tempGO.SetActive(true);
        } 
    }

    /// <summary>
    /// Adjusts lives and base multipliers for one modifier; each SCORE_UP variant adds a ×2 that
    /// AEapplyBonus later multiplies in.
    /// </summary>
    void applyMod(RModifier tModifier)
    {
        switch (tModifier.type)
        {
            case ModifierType.EXTRA_LIFE:
                lives++;
                break;
            case ModifierType.SCORE_UP:
                baseMultipliers.Add(2);
                break;
            case ModifierType.SCORE_UP_LESS_LIFE:
                lives--; baseMultipliers.Add(2);
                break;
            default:
                break;
        }
        Destroy(tModifier.gameObject);
    }

    //main loop thing
    IEnumerator main()
    {
        // Each pass plays one minigame and then its scoreboard; the loop stops after a round that
        // leaves lives at 0 or below.
        init();
        while (cond)
        {
            mask.SetActive(false);
            // Passing the previous type keeps the same minigame from appearing twice in a row when
            // there is a choice.
            currentMinigame = instantiateRandomMinigame(minigamePrefabs, lastMinigameType);
            lastMinigameType = currentMinigame.GetType();
            yield return StartCoroutine(playMinigame(currentMinigame));

            //handle minigame finish states
            gamesPlayed++; totalGamesPlayed++;
            // Failure is judged after the minigame stops, so its isSuccess must be final by then.
            if (!currentMinigame.isSuccess)
            {
                lives--;
            }

            // Built after the life is taken, so the queue sees this round's lives count.
            queueScoreboardEvents(currentMinigame);

            //reset timer, process scoreboard
            mask.SetActive(true);
            timer.gameObject.SetActive(false);
            // Steps run strictly in list order, and each must finish before the next starts.
            foreach (ScoreboardEvent s in scoreboardQueue)
            {
                yield return StartCoroutine(s());
            }
            // Skipped after processResult so the result and coin fields stay visible.
            if (!isProcessingResult) //regular protocol
            {
                resolveScoreboard();
            }
            if (currentMinigame != null) Destroy(currentMinigame.gameObject);
            if (lives <= 0)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Picks a prefab uniformly at random and instantiates it; tPrefabs must be non-empty. In the
    /// editor, a set testGamePrefab is always used instead.
    /// </summary>
    public RMinigame instantiateRandomMinigame(List<RMinigame> tPrefabs, Type not = null)
    {
        RMinigame tempRM = tPrefabs[UnityEngine.Random.Range(0, tPrefabs.Count)];
        
        if (testGamePrefab != null && Application.isEditor)
        {
            tempRM = testGamePrefab;
        }
        else
        {
            // Rerolls until the type differs from not; with only one prefab the check is skipped,
            // so the loop can't spin on it.
            while (not != null && tPrefabs.Count > 1 && tempRM.GetType() == not)
            {
                tempRM = tPrefabs[UnityEngine.Random.Range(0, tPrefabs.Count)];
            }
        }
        return (RMinigame)Instantiate(tempRM);
    }

    /// <summary>
    /// Activating the minigame runs its OnEnable, which sets isRunning; this polls once per frame
    /// until the minigame clears it.
    /// </summary>
    public IEnumerator playMinigame(RMinigame tMinigame)
    {
        tMinigame.gameObject.SetActive(true);
        while (tMinigame.isRunning)
        {
            yield return null;
        }
        // Stops the shared timer if the minigame ended early.
        if (tMinigame.timer.timeLeft > 0)
        {
            tMinigame.timer.forceStop = true;
        }
    }

    /// <summary>
    /// Builds this round's steps in display order: fail if failed, treasure if any, score, bonus if
    /// any multiplier, total, then either the result when lives are exactly 0 or a speed-up every
    /// gamesToSpeedUp rounds.
    /// </summary>
    public void queueScoreboardEvents(RMinigame tMinigame)
    {
        scoreboardQueue = new List<ScoreboardEvent>();
        if (!tMinigame.isSuccess)
        {
            scoreboardQueue.Add(processFail);
        }
        else
        {
            // On success the life row is shown without the fail animation.
            lifeField.SetActive(true);
        }
        //any treasures
        if (treasures.Count > 0)
        {
            scoreboardQueue.Add(processTreasure);
        }
        //this should always be on
        scoreboardQueue.Add(processMinigameScore);
        //just bonus
        if (baseMultipliers.Count > 0 || instanceMultipliers.Count > 0)
        {
            scoreboardQueue.Add(processBonus);
        }
        scoreboardQueue.Add(processTotalScore);

        // Result takes priority, so no speed-up is queued on the last round.
        if (lives == 0)
        {
            scoreboardQueue.Add(processResult);
        }
        else if (gamesPlayed >= gamesToSpeedUp)
        {
            scoreboardQueue.Add(processSpeedUp);
        }
    }

    /// <summary>
    /// Returns the scoreboard to its hidden state, then refills and shows the timer for the next
    /// round.
    /// </summary>
    public void resolveScoreboard()
    {
        lifeField.SetActive(false);
        scoreField.SetActive(false);
        bonusField.SetActive(false);
        totalField.SetActive(false);
        speedupField.SetActive(false);
        mask.SetActive(false);
        resultsField.SetActive(false);
        coinRewardField.SetActive(false);
        timer.timerImage.fillAmount = 1f;
        timer.gameObject.SetActive(true);
    }

    IEnumerator loadingBuffer() {
        loadingScreen.SetActive(true);

        // WaitForSeconds uses scaled time, so after speed-ups this wait is shorter in real time.
        yield return new WaitForSeconds(3.0f);

        RPizzacade.instance.loadLevel("RMain");
    }

    /// <summary>
    /// endGame and returnToMainMenu do the same thing: show the loading screen and load RMain after
    /// the wait.
    /// </summary>
    public void endGame()
    {
        StartCoroutine(loadingBuffer());
    }

    public void returnToMainMenu() {
        StartCoroutine(loadingBuffer());
    }

    public IEnumerator processTotalScore()
    {
        bonusField.SetActive(false);
        totalField.SetActive(true);
        scoreboardAnimator.Play("Total");
        yield return new WaitForSeconds(1.16f);
        scoreboardAnimator.Play("RGame");
    }

    /// <summary>
    /// Raises Time.timeScale and music pitch by 10% over about one second of scaled time. Speed-ups
    /// compound: after three, the scale is 1.1³ ≈ 1.331.
    /// </summary>
    public IEnumerator processSpeedUp()
    {
        speedupField.SetActive(true);
        lifeField.SetActive(false);
        scoreField.SetActive(false);
        bonusField.SetActive(false);
        totalField.SetActive(false);
        // Resets the counter so the next speed-up comes gamesToSpeedUp rounds later.
        gamesPlayed = 0;

        float tempDuration = 1f;
        float tValue = Time.timeScale;
        float tValueTracker = tValue;
        float tTarget = Time.timeScale * 1.1f;
        while (tValueTracker < tTarget)
        {
            // Adds a fixed share of the 10% step each frame. Example: going from 1.0 toward 1.1,
            // it adds 0.1 × deltaTime, and the clamp below stops it at exactly 1.1.
            tValueTracker += (tTarget - tValue) * Time.deltaTime / tempDuration;
            if (tValueTracker > tTarget)
            {
                tValueTracker = tTarget;
            }
            bgm.pitch = tValueTracker;
            // Music pitch tracks game speed so the two rise together.
            Time.timeScale = tValueTracker;
            yield return null;
        }
    }

    /// <summary>
    /// Ends the session: stops the music, removes the minigame and shows the total and results,
    /// then after 2 s swaps to the coin field and enables try-again.
    /// </summary>
    public IEnumerator processResult()
    {
        bgm.Stop();
        Destroy(currentMinigame.gameObject);
        // Stops main's loop; main also breaks on lives, and init sets this back for a revive.
        cond = false;
        totalField.SetActive(true);
        scoreField.SetActive(false);
        mask.SetActive(true);
        resultsField.SetActive(true);
        // Tells main not to clear the scoreboard after this step.
        isProcessingResult = true;
        scoreboardAnimator.Play("Coin Reward");
        yield return new WaitForSeconds(2.0f);
        totalField.SetActive(false);
        coinRewardField.SetActive(true);
        scoreboardAnimator.Play("RGame");
        tryAgainButton.enabled = true;
        // Shown on the first game over only.
        if (!usedAd) {
            adObject.SetActive(true);
        }
        usedAd = true;
    }

    public IEnumerator processBonus()
    {
        bonusField.SetActive(true);
        scoreboardAnimator.Play("Bonus");
        yield return new WaitForSeconds(1f);
        scoreboardAnimator.Play("RGame");
    }

    public IEnumerator processMinigameScore()
    {
        scoreField.SetActive(true);
        scoreboardAnimator.Play("Score");
        yield return new WaitForSeconds(1f);
        scoreboardAnimator.Play("RGame");
    }

    public IEnumerator processTreasure()
    {
        Debug.Log("processing treasure");
        yield return new WaitForSeconds(1f);
    }

    public IEnumerator processFail()
    {
        lifeField.SetActive(true);
        scoreboardAnimator.Play("Fail");
        yield return new WaitForSeconds(1f);
        scoreboardAnimator.Play("RGame");
    }

    /// <summary>
    /// Counts scoreText up from 0 to tScore over 55/60 s. A zero or negative score skips the loop
    /// and leaves the text as it was.
    /// </summary>
    public IEnumerator incrementMinigameScore(int tScore)
    {
        float tempDuration = 55.0f / 60.0f;

        float tValue = 0;
        while (tValue < tScore)
        {
            // Per-frame step proportional to tScore, clamped so the last frame shows exactly
            // tScore.
            tValue += (tScore * Time.deltaTime) / tempDuration;
            if (tValue > tScore)
            {
                tValue = tScore;
            }
            scoreText.text = ((int)tValue).ToString();
            yield return null;
        }
    }

    /// <summary>
    /// Counts totalText from score to score + scoreToAdd over 50/60 s, then stores the new score.
    /// Example: score 300 and scoreToAdd 80 count from 300 to 380. With scoreToAdd 0 the loop is
    /// skipped and score is unchanged.
    /// </summary>
    public IEnumerator incrementTotalScore() //should operate while bonus is showing
    {
        float tempBefore = score;
        float tempAfter = score + scoreToAdd;

        float tempDuration = 50.0f / 60.0f;

        while (tempBefore < tempAfter) 
        {
            tempBefore += (scoreToAdd * Time.deltaTime) / tempDuration;
            if (tempBefore > tempAfter)
            {
                tempBefore = tempAfter;
            }
            totalText.text = ((int)tempBefore).ToString();
            yield return null;
        }

        // score is committed only here, after the count-up ends.
        score = (int)tempAfter;
    }

    /// <summary>
    /// Converts the score to coins at 100 points per coin over 1.5 s, counting the total down as
    /// coins go up. Example: 2550 points gives 25 coins, and the remainder is dropped. After a
    /// revive the kept score's coins were paid at the first result, so only the rest is paid.
    /// </summary>
    public IEnumerator incrementCoinReward()
    {
        float tempDuration = 1.5f;

        float tempScoreTrackValue = 0;
        float scoreRemaining = score;
        float tempCoinValue = 0;
        float conversionRate = 100f;
        while (tempScoreTrackValue < score)
        {
            tempScoreTrackValue += (score * Time.deltaTime) / tempDuration;
            if (tempScoreTrackValue >= score)
            {
                tempScoreTrackValue = score;
            }
            scoreRemaining = (score - tempScoreTrackValue);
            tempCoinValue = (tempScoreTrackValue / conversionRate);
            coinRewardText.text = ((int)tempCoinValue).ToString();
            totalText.text = ((int)scoreRemaining).ToString();
            yield return null;
        }
        // The coin count is truncated from the same float tracker, so it matches the last number
        // shown on coinRewardText.
        RPizzacade.instance.gameData.coins += (int)tempCoinValue - coinsPaid;
        coinsPaid = (int)tempCoinValue;
    }

    //testables, in no particular order

    public void AECoinReward()
    {
        // Makes the coin field visible before the conversion starts.
        coinRewardField.SetActive(true);
        StartCoroutine(incrementCoinReward());
    }

    public void AEscoreUpdate()
    {
        StartCoroutine(incrementMinigameScore(currentMinigame.score));
        // Sets scoreToAdd to the raw score; AEapplyBonus replaces it with the multiplied value
        // when the bonus step runs.
        scoreToAdd = currentMinigame.score;
    }

    public void AElifeDown()
    {
        // Removes the last life icon; the life row must have at least one child.
        Destroy(lifeField.transform.GetChild(lifeField.transform.childCount - 1).gameObject);
    }

    public void AEtotalUpdate()
    {
        StartCoroutine(incrementTotalScore());
    }

    public void AEapplyBonus()
    {
        // Applies only baseMultipliers. Example: a score of 40 with multipliers [2, 2] gives 160,
        // which becomes scoreToAdd and is shown in scoreText.
        int tempScore = currentMinigame.score;
        foreach (int tMultiplier in baseMultipliers)
        {
            tempScore *= tMultiplier;
        }
        scoreToAdd = tempScore;
        scoreText.text = tempScore.ToString();
    }
}
