/*
 * Counts the match down from the TimeForPlay asset. Along the way, it raises the NPC shot flag at
 * a fixed interval, starts the backboard blink at a random second, and starts a horn that repeats
 * through the last ten seconds. When time runs out, it waits until a ball is cached that has not
 * been thrown, then saves a new high score to PlayerPrefs and loads scene 3 two seconds later.
 * Player and NPC scores live in PlayerPrefs and are reset to zero at start.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TimerAndScoreManager : MonoBehaviour
{
    [Header("Time")]
    [HideInInspector]
    public float timeLeft;
    private float timeNPCShots;
    private bool timerOn;

    [SerializeField]
    private TextMeshProUGUI timerText;
    [SerializeField]
    private TextMeshProUGUI timerTextScreen;

    [SerializeField]
    private BackboardBonusManager backboardBonusManager;
    bool canBlink = true;
    bool canHonkSound = true;

    [Header("Scriptable Objects")]
    [SerializeField]
    private TimeForPlay timeForPlay;

    [SerializeField]
    private ScoreBonus scoreBonus;

    [SerializeField]
    private NPCValue npcValue;

    int secondOfBackboardBonus;

    [SerializeField]
    private BallSpawnerAndTargetGroup ballFinder;

    GameObject ball;
    ShotBallSwipe shotBallSwipe;

    public FMODUnity.EventReference soundHonk;

    [SerializeField]
    private SceneHolder sceneHolder;
    int score;
    int highScore;

    private void Start()
    {
        secondOfBackboardBonus = 0;

        score = 0;
        PlayerPrefs.SetInt("PlayerScore", score);
        PlayerPrefs.SetInt("NPCScore", score);

        highScore = PlayerPrefs.GetInt("PlayerHighScore");

        timeLeft = timeForPlay.seconds;
        // timeNPCShots marks the time of the last NPC trigger; a 60 s match with a 5 s interval
        // fires at 55, 50, 45 and so on.
        timeNPCShots = timeLeft;

        timerOn = true;
    }

    private void Update()
    {
        if (timerOn)
        {
            if (timeLeft > 0)
            {
                // This fires at most once per frame, and the threshold moves down by one interval
                // each time.
                if (timeLeft <= timeNPCShots - npcValue.secondsBetweenShots)
                {
                    npcValue.canNPCShot = true;
                    timeNPCShots -= npcValue.secondsBetweenShots;
                }

                // Until LateUpdate copies the manager's random second, secondOfBackboardBonus is
                // 0, and this test cannot pass while timeLeft is above 0.
                if (timeLeft<=secondOfBackboardBonus && canBlink)
                {
                    scoreBonus.isBackboardBlinking = true;
                    canBlink = false;
                }

                // canHonkSound makes the horn coroutine start only once; it then repeats every
                // second until the timer stops.
                if(timeLeft<=10 && canHonkSound)
                {
                    StartCoroutine(PlayHonk());
                    canHonkSound = false;
                }

                timeLeft -= Time.deltaTime;
                // The display is refreshed every frame from the remaining time.
                UpdateTimer(timeLeft);
            }
            else
            {
                if (ball)
                {
                    // While the cached ball has been thrown, game over waits. If no ball is
                    // cached, nothing ends.
                    if (shotBallSwipe.swiped) return;

                    // GameOver clears timerOn before its first yield, so this branch starts it
                    // only once.
                    StartCoroutine(GameOver());
                }
            }
        }

    }

    private void LateUpdate()
    {
        // Copied once the manager's value is nonzero; a value of 0 is read again each frame.
        if (secondOfBackboardBonus == 0)
            secondOfBackboardBonus = backboardBonusManager.randomSecond;

        if (!ball)
        {
            // When no ball is held or the cached one was destroyed, caches the finder's current
            // ball and its swipe script; this requires the finder to already hold a ball.
            ball = ballFinder.findBall;
            shotBallSwipe = ball.GetComponent<ShotBallSwipe>();
        }
    }

    public void UpdateTimer(float currentTime)
    {
        // Adding one rounds the display up: 0.5 s left shows 00 : 01, and 59.3 s shows 01 : 00.
        currentTime += 1;

        float minutes = Mathf.FloorToInt(currentTime / 60);
        float seconds = Mathf.FloorToInt(currentTime % 60);

        timerText.text = string.Format("{0:00} : {1:00}", minutes, seconds);
        timerTextScreen.text = string.Format("{0:00} : {1:00}", minutes, seconds);
    }

    IEnumerator PlayHonk()
    {
        while (timerOn)
        {
            FMODUnity.RuntimeManager.PlayOneShot(soundHonk);
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator GameOver()
    {
        Debug.Log("Game Over");
        timeLeft = 0f;
        timerOn = false;

        // Disabling the swipe script stops its Update and FixedUpdate, so no new throw can start.
        shotBallSwipe.enabled = false;

        score = PlayerPrefs.GetInt("PlayerScore");

        // Only a strictly higher score replaces the stored best.
        if (score > highScore)
        {
            PlayerPrefs.SetInt("PlayerHighScore", score);
        }

        yield return new WaitForSeconds(2f);

        // Scene 3 is loaded by build index through SceneHolder, which also resets the time scale.
        sceneHolder.ChangeScene(3);
    }
}
