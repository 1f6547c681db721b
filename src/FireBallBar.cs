/*
 * Fills the fire bar on each basket, by 1/amountOfScore for a perfect basket and half that
 * otherwise. When the bar is full it sets isBallOnFire and drains over secondsOnFire; a miss while
 * on fire switches to a 2-second drain of whatever fill remains. It works with BasketballScore
 * through the ScoreValue flags and re-finds the ball each time the old one is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireBallBar : MonoBehaviour
{
    [SerializeField] private int amountOfScore = 3;

    [SerializeField] private BallSpawnerAndTargetGroup ballFinder;
    private GameObject ball;
    private BasketballScore basketballScore;

    [Header("Loading Bar Fill Reference")]
    [SerializeField] private Image fireBallFill;
    private float progressPerfectValue;
    private float progressValue;

    [Header("Time")]
    private float timeLeft;
    private bool timerOn;

    [Header("Scriptable Objects")]
    [SerializeField] private TimeForPlay timeForPlay;
    [SerializeField] private ScoreValue scoreValue;
    [SerializeField] private ScoreBonus scoreBonus;

    private bool decreaseBarWithTime;
    private bool decreaseBarMissed;

    private void Start() 
    {
        scoreValue.canIncreaseFireBall = true;
        scoreBonus.isBallOnFire = false;

        // With amountOfScore 3, a perfect basket adds about 0.333 and a regular one about 0.167,
        // so about three perfect or six regular baskets fill the bar.
        progressPerfectValue = 1f / amountOfScore;
        progressValue = progressPerfectValue / 2;
    }

    private void Update() 
    {
        if (decreaseBarWithTime) 
        {
            DecreaseBar(timeForPlay.secondsOnFire);
        }

        if (decreaseBarMissed) 
        {
            DecreaseBar(2f);
        }
    }
    
    private void LateUpdate() 
    {
        if (!ball) 
        {
            ball = ballFinder.findBall;
            // Each shot uses a new ball from the spawner, so the BasketballScore reference is
            // refreshed with it.
            basketballScore = ball.GetComponent<BasketballScore>();
        }

        // The bar fills only while it isn't on fire and no drain timer is running.
        if (!scoreBonus.isBallOnFire && !timerOn) 
        {
            if (fireBallFill.fillAmount < 1f) 
            {
                // canIncreaseFireBall is set by each basket and cleared here, so one basket adds
                // to the bar once.
                if (scoreValue.scored && scoreValue.canIncreaseFireBall) 
                {
                    Debug.Log("canestro");
                    if (basketballScore.perfectScore) 
                    {
                        fireBallFill.fillAmount += progressPerfectValue;
                    } 
                    else 
                    {
                        fireBallFill.fillAmount += progressValue;
                    }
                    
                    scoreValue.canIncreaseFireBall = false;
                }
            } 
            else 
            {
                // Reached on the LateUpdate after the fill reaches 1, which starts the timed
                // drain.
                fireBallFill.fillAmount = 1;
                scoreBonus.isBallOnFire = true;

                decreaseBarWithTime = true;
                decreaseBarMissed = false;
            }
        }
        else if (scoreBonus.isBallOnFire && scoreValue.missed && timerOn)
        {
            timerOn = false;

            decreaseBarWithTime = false;
            decreaseBarMissed = true;
        }
    }

    private void DecreaseBar(float duration) 
    {
        if (!timerOn) 
        {
            // Time left is proportional to the current fill, so a full bar with secondsOnFire 10
            // lasts 10 seconds.
            timeLeft = fireBallFill.fillAmount * duration;
            timerOn = true;
        }

        if (timerOn) 
        {
            // The fill is written before the decrement, so the bar shows the fraction from the
            // start of this frame.
            if (timeLeft > 0)
            {
                fireBallFill.fillAmount = timeLeft / duration;
                timeLeft -= Time.deltaTime;
            }
            else 
            {
                fireBallFill.fillAmount = 0;
                timerOn = false;
                // An empty bar ends the fire state and both drain modes, so filling can start
                // again.
                scoreBonus.isBallOnFire = false;

                decreaseBarWithTime = false;
                decreaseBarMissed = false;
            }
        }
    }
}
