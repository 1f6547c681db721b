/*
 * Tracks one player shot from throw to result. Trigger entries must hit the upper hoop volume and
 * then the lower one to count as a basket, while collisions with the ring, backboard and field set
 * the perfect, backboard and miss flags that pick the payout. State is shared with other scripts
 * through the ScoreValue and ScoreBonus assets: this code sets scored, missed and the celebrate,
 * target and fire-bar flags, and reads isBallOnFire and isBackboardBlinking. After a miss, the
 * next tap or click dissolves the ball through Dissolve.Dead.
 */
using UnityEngine;

public class BasketballScore : MonoBehaviour
{
    [HideInInspector] public bool perfectScore;
    [HideInInspector] public bool backboardScore;

    [SerializeField] private string upperHoopScoreTechnology;
    [SerializeField] private string lowerHoopScoreTechnology;

    [SerializeField] private GameObject player;
    [SerializeField] private Material freneticFresnel;

    [Header("Scriptable Objects")]
    [SerializeField] private ScoreValue scoreValue;
    [SerializeField] private ScoreBonus scoreBonus;
    
    private ShotBallSwipe shotBallSwipe;
    private PlayerAnimations anim;

    private int onFireBonus = 1;
    private bool canCheckCollisionField;
    private int scoreCheck;

    private void Start() 
    {
        // The serialized value is replaced by the parent object, so the ball must spawn as a child
        // of the player that carries PlayerAnimations.
        player = transform.parent.gameObject;
        shotBallSwipe = gameObject.GetComponent<ShotBallSwipe>();
        anim = player.GetComponent<PlayerAnimations>();

        // The material starts each new ball at 0.25, and a basket raises it to 2.5.
        freneticFresnel.SetFloat("_Wind_Density", 0.25f);
        // Every shot starts as perfect, and only a ring hit before scoring clears it.
        perfectScore = true;
        canCheckCollisionField = true;

        // ScoreValue is an asset shared across balls, so the previous ball's result would persist
        // without this reset.
        scoreValue.scored = false;
        scoreValue.missed = false;
    }

    // Viene richiamato solo una volta al frame
    private void LateUpdate() 
    {
        // Keeps the multiplier at 2 while the ball is on fire and 1 otherwise, so a payout of 3
        // points adds 6 during fire.
        if (scoreBonus.isBallOnFire && onFireBonus == 1) 
        {
            onFireBonus = 2;
        } 
        else if (!scoreBonus.isBallOnFire)
        {
            onFireBonus = 1;
        }
    }

    private void Update() 
    {
        // Quando il tiro è finito
        if (scoreValue.missed) 
        {
            // && binds tighter than ||, so either a new first touch or the Click button alone
            // triggers the dissolve.
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetButtonDown("Click"))
            {
                shotBallSwipe.shotIn.Stop();
                shotBallSwipe.shotOut.Play();
                gameObject.GetComponent<Dissolve>().Dead();
            }
        }
    }

    private void OnTriggerEnter(Collider other) 
    {
        // scoreCheck is only ever set to 1 and never cleared, so the lower volume counts only
        // after the upper one has been entered. A ball coming up through the net scores nothing.
        if (other.gameObject.tag == upperHoopScoreTechnology) 
        {
            scoreCheck = 1;
        }

        if (other.gameObject.tag == lowerHoopScoreTechnology && scoreCheck == 1) 
        {
            scoreValue.scored = true;
            scoreValue.canCelebrate = true;
            scoreValue.canAddTarget = true;
            scoreValue.canIncreaseFireBall = true;
            anim.Animate("hasScored");
            freneticFresnel.SetFloat("_Wind_Density", 2.5f);
            
            // There are four payouts: perfect or not (any ring touch), each with or without a
            // backboard bonus.
            if (perfectScore) 
            {
                Debug.Log("TIRO PERFETTO");
                if (backboardScore) 
                {
                    IncreaseScore("PlayerScore", scoreValue.backboardPerfectScoreValue, onFireBonus);

                    // Clearing the blink uses up the backboard bonus, so the next backboard hit
                    // doesn't count until it blinks again.
                    scoreBonus.isBackboardBlinking = false;
                }
                else 
                {
                    IncreaseScore("PlayerScore", scoreValue.perfectScoreValue, onFireBonus);
                }
            } 
            else 
            {
                if (backboardScore) 
                {
                    IncreaseScore("PlayerScore", scoreValue.backboardScoreValue, onFireBonus);

                    scoreBonus.isBackboardBlinking = false;
                } 
                else 
                {
                    IncreaseScore("PlayerScore", scoreValue.scoreValue, onFireBonus);
                }
            }
        }
    }

    private void OnCollisionEnter(Collision collision) 
    {
        // A field hit before any basket marks the shot missed, and canCheckCollisionField keeps
        // later bounces from repeating it.
        if (collision.gameObject.tag == "Field" && !scoreValue.scored && canCheckCollisionField) 
        {
            scoreValue.canAddTarget = true;
            scoreValue.missed = true;
            anim.Animate("hasNotScored");

            canCheckCollisionField = false;
        }

        if (collision.gameObject.tag == "Hoop Ring" && !scoreValue.scored) 
        {
            perfectScore = false;

            // A shake starts only when the previous one has ended, so quick repeated ring hits
            // don't restart it.
            if (CinemachineShake.Instance.isOver) 
            {
                CinemachineShake.Instance.ShakeCamera(5f, .1f);
            }
        }

        // The backboard counts only while it is blinking and only before a basket.
        if (collision.gameObject.tag == "Backboard" && !scoreValue.scored && scoreBonus.isBackboardBlinking) 
        {
            backboardScore = true;
        }
    }

    private void IncreaseScore(string playerPrefsName, int scorePoints, int onFireBonus) 
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first basket starts from 0. For
        // example, 3 points times multiplier 2 adds 6.
        PlayerPrefs.SetInt(playerPrefsName, PlayerPrefs.GetInt(playerPrefsName) + (scorePoints * onFireBonus));
    }
}
