/*
 * Tracks the player's score from game events and keeps a separate display score that climbs toward
 * it. OnEnable subscribes to SpawnManager, UnitCreep and GameControl events, and their handlers
 * add wave, skip, kill and remaining-life bonuses to the static playerScore. Start sets the static
 * instance read by the static getters, resets both scores and starts the display counter. From
 * wave 2 a second coroutine adds score per interval until the game state leaves Started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour 
{
    public delegate void ScoreUpdateHandler(int score);
    public static event ScoreUpdateHandler onScoreUpdateE;

    public delegate void CleanWaveHandler(int multiplier);
    public static event CleanWaveHandler onCleanWaveE;

    public delegate void BossWaveHandler(int score);
    public static event BossWaveHandler onBossWaveE;

    /// <summary>
    /// Added to a boss wave's score before any clean-wave multiplier.
    /// </summary>
    public int  bossWaveBonus = 1;
    public int  cleanWaveComboInc = 1;

    public float timeToScoreModifier = 1.5f;
    public float unitRemainToScoreModifier = 10.0f;
    public float lifeRemainToScoreModifier = 5.0f;

    public int scoreGainOverTimeInterval = 1;
    public int scoreGainPerTimeInterval = 1;


    public bool deductScoreForCreepLost = false;

    /// <summary>
    /// Clean-wave streak; with an increment of 1, the n-th clean wave in a row multiplies its score
    /// by 1 + n.
    /// </summary>
    [HideInInspector] public int cleanWaveCombo = 0;
    /// <summary>
    /// Real score; displayScore trails it and is what the counter raises over time.
    /// </summary>
    protected static int playerScore;
    public static int displayScore;

    //score statistic
    [HideInInspector] public float timeStart = -1;
    [HideInInspector] public float timeEnd = -1;
    [HideInInspector] public int totalCreepKill = 0;
    [HideInInspector] public int totalCleanWave = 0;
    [HideInInspector] public int highestCleanWaveStreak = 0;
    [HideInInspector] public int totalTimeInterval = 0;

    /// <summary>
    /// These static getters read instance, which Start sets, so they need a started ScoreManager.
    /// </summary>
    public static int GetTotalCreepKill() { return instance.totalCreepKill; }
    public static int GetTotalCleanWave() { return instance.totalCleanWave; }
    public static int GetHighestCleanWaveStreak() { return instance.highestCleanWaveStreak; }

    public static int GetScoreGainedOverTime() { return instance.totalTimeInterval * instance.scoreGainPerTimeInterval; }
    public static int GetPlayerScore() { return playerScore; }
    public static float GetTimeEscalated() { 
        if(instance.timeEnd < 0){ return Time.time - instance.timeStart; }
        return  instance.timeEnd - instance.timeStart;
    }

    public static bool GainScoreOverTime() { if (instance.scoreGainPerTimeInterval > 0) { return true; } return false; }

    public static ScoreManager instance;
    void Awake()
    {
    }

    public void Init()
    {
    }

    public static bool InUse()
    {
        if (instance != null) return true;
        return false;
    }

    void Start()
    {
        instance = this;
        playerScore = 0;
        displayScore = 0;
        // The interval is kept at 1 second or more, so the timed gain never waits 0 or a negative
        // time.
        scoreGainOverTimeInterval = Mathf.Max(1, scoreGainOverTimeInterval);
        StartCoroutine(ScoreCounterRoutine());
    }

    IEnumerator ScoreCounterRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            // The display closes a fifth of the gap, at least 1, every 0.01 s and never passes
            // playerScore. Example: 100 against 0 gives 20, then 36; a playerScore below the
            // display makes the display drop to it at once.
            int disparity = playerScore - displayScore;
            int addVal = Mathf.Max(1, (int)(disparity * .2));
            displayScore = Mathf.Min(playerScore, displayScore += addVal);
            if (addVal != 0)
                if (onScoreUpdateE != null) onScoreUpdateE(playerScore);
        }
    }

    /// <summary>
    /// Static events hold a reference to this handler's object, so each subscription here is
    /// removed in OnDisable.
    /// </summary>
    void OnEnable()
    {
        SpawnManager.onWaveStartSpawnE += OnNewWave;
        SpawnManager.onWaveClearedE += OnWaveCleared;
        SpawnManager.onContinousWaveSkippedE += OnCWaveSkipped;
        SpawnManager.onWaveClearedSkippedE += OnWaveCSkipped;

        UnitCreep.onPlayerScoreE += OnCreepEvent;

        GameControl.onGameOverE += OnGameOver;
    }

    void OnDisable()
    {
        SpawnManager.onWaveStartSpawnE -= OnNewWave;
        SpawnManager.onWaveClearedE -= OnWaveCleared;
        SpawnManager.onContinousWaveSkippedE -= OnCWaveSkipped;
        SpawnManager.onWaveClearedSkippedE -= OnWaveCSkipped;

        UnitCreep.onPlayerScoreE -= OnCreepEvent;

        GameControl.onGameOverE -= OnGameOver;
    }

    void OnGameOver(bool flag)
    {
        int lifeLeft = GameControl.GetPlayerLife();

        playerScore += (int)(lifeLeft * lifeRemainToScoreModifier);
    }

    void OnNewWave(int waveID)
    {
        // The timed score and the elapsed-time clock start only when wave 2 starts spawning.
        if (waveID == 2)
        {
            StartCoroutine(ScoreGainOverTime());
            timeStart = Time.time;
        }
    }

    IEnumerator ScoreGainOverTime()
    {
        while (GameControl.gameState == _GameState.Started)
        {
            yield return new WaitForSeconds(scoreGainOverTimeInterval);
            totalTimeInterval += 1;
            playerScore += scoreGainPerTimeInterval;
        }

        timeEnd = Time.time;
    }

    void OnWaveCleared(int waveID)
    {
        StartCoroutine(WaveClearedRoutine(waveID));
    }

    void OnCWaveSkipped(float time)
    {
        // Truncated: 7 seconds at 1.5 gives 10.
        int addVal = (int)(time * timeToScoreModifier);

        playerScore += addVal;
    }

    void OnWaveCSkipped(int unitRemain)
    {
        int addVal = (int)(unitRemain * unitRemainToScoreModifier);

        playerScore += addVal;
    }

    IEnumerator WaveClearedRoutine(int waveID)
    {
        // Scoring waits one frame after the clear event before reading SpawnManager.
        yield return null;

        int score = SpawnManager.GetScoreOnWave(waveID);

        if (SpawnManager.IsBossWave(waveID))
        {
            score += bossWaveBonus;
            if (onBossWaveE != null) onBossWaveE(bossWaveBonus);
        }

        if (SpawnManager.IsCleanWave(waveID))
        {
            // The event gets the streak before this wave is counted. Example: base 50 with combo 0
            // and increment 1 gives combo 1 and 50 * 2 = 100.
            if(onCleanWaveE != null) onCleanWaveE(cleanWaveCombo);
            cleanWaveCombo += cleanWaveComboInc;
            score *= 1 + cleanWaveCombo;
            totalCleanWave += 1;
            if (cleanWaveCombo > highestCleanWaveStreak) highestCleanWaveStreak = cleanWaveCombo; 
        }
        else
        {
            cleanWaveCombo = 0;
        }

        playerScore += score;
    }

    void OnCreepEvent(int score)
    {
        // Negative scores are dropped unless deductScoreForCreepLost is set; only positive scores
        // count as kills, so 0 changes nothing.
        if (!deductScoreForCreepLost && score < 0) { return; }

        playerScore += score;

        if (score > 0) { totalCreepKill += 1; }
    }

    void Update()
    {
    }
}
