/*
 * Drives the NPC's ball. It bounces at the dribble point until npcValue.canNPCShot is set, then
 * flies a 1-second arc to a random "Target Shot NPC" object and becomes physical. Baskets use the
 * same upper-then-lower trigger check as the player ball and add to "NPCScore" with no fire
 * multiplier or backboard case. Three seconds after each shot, the ball dissolves through
 * Dissolve.Dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPCBasketballBehaviour : MonoBehaviour
{

    [SerializeField] private Transform shotStartTarget;
    [SerializeField] private Transform dribbleTarget;
    [SerializeField] private GameObject[] shotTargets;

    [SerializeField] private string upperHoopScoreTechnology;
    [SerializeField] private string lowerHoopScoreTechnology;

    [Header("Scriptable Objects")]
    [SerializeField] private ScoreValue scoreValue;
    [SerializeField] private NPCValue npcValue;

    private bool isBallInHands = true;
    private int randomShotTarget;
    private bool isBallFlying;
    private float t;
    private GameObject player;
    private PlayerAnimations anim;

    private int scoreCheck;
    private bool canCheckCollisionField;

    private bool perfectScore;
    private bool scored;

    private void Start() 
    {
        // The serialized targets are replaced with objects found by tag. The dribble point's
        // parent is the NPC, and its first child is where shots start.
        dribbleTarget = GameObject.FindGameObjectWithTag("Basketball Spawner NPC").transform;
        player = dribbleTarget.parent.gameObject;

        shotTargets = GameObject.FindGameObjectsWithTag("Target Shot NPC");
        shotStartTarget = player.transform.GetChild(0).transform;
        anim = player.GetComponent<PlayerAnimations>();

        // Clearing the shared flag keeps a new ball from shooting at once on a value left over
        // from the last one.
        npcValue.canNPCShot = false;

        perfectScore = true;
        canCheckCollisionField = true;
        scored = false;
    }

    private void Update() 
    {
        if (isBallInHands) 
        {
            if (!npcValue.canNPCShot) 
            {
                // |sin(5t)| times 0.5 keeps the ball between 0 and 0.5 units above the dribble
                // point, with one bounce about every 0.63 seconds.
                transform.position = dribbleTarget.position + ((Vector3.up / 2) * Mathf.Abs(Mathf.Sin(Time.time * 5)));
            } 
            else 
            {
                anim.Animate("isScoring");

                isBallInHands = false;
                isBallFlying = true;
                t = 0;
                // Random.Range with ints excludes the maximum, so Length picks any target.
                randomShotTarget = Random.Range(0, shotTargets.Length);
                // The flag is used up here, so each request starts exactly one shot.
                npcValue.canNPCShot = false;

                // The dissolve timer starts at the shot, whatever the result.
                StartCoroutine(Destroy());
            }
            
        }

        if (isBallFlying) 
        {
            t += Time.deltaTime;

            float duration = 1f; // time in second
            float progress = t / duration;

            // The start point is read every frame, so the arc follows shotStartTarget if the NPC
            // moves.
            Vector3 firstStep = Vector3.Lerp(shotStartTarget.position, shotTargets[randomShotTarget].transform.position, progress);
            // The arc peaks 3 units above the straight path at progress 0.5.
            Vector3 parabolicStep = Vector3.up * 3 * Mathf.Sin(progress * 3.14f);

            transform.position = firstStep + parabolicStep;

            if (progress >= 1) 
            {
                isBallFlying = false;
                transform.GetComponent<Rigidbody>().isKinematic = false;
            }
        }
    }

    private void OnTriggerEnter(Collider other) 
    {
        if (other.gameObject.tag == upperHoopScoreTechnology) 
        {
            // This stays 1 once set, so any later entry into the lower volume counts.
            scoreCheck = 1;
        }

        if (other.gameObject.tag == lowerHoopScoreTechnology && scoreCheck == 1) 
        {
            scored = true;
            scoreValue.canCelebrate = true;
            anim.Animate("hasScored");
            
            if (perfectScore) 
            {
                // NPC baskets pay the perfect or regular value, always with a multiplier of 1.
                IncreaseScore("NPCScore", scoreValue.perfectScoreValue, 1);
            } 
            else 
            {
                IncreaseScore("NPCScore", scoreValue.scoreValue, 1);
            }
        }
    }

    private void OnCollisionEnter(Collision collision) 
    {
        if (collision.gameObject.tag == "Field" && !scored && canCheckCollisionField) 
        {
            // A field hit before scoring puts the ball back into the dribble bounce until the
            // dissolve timer ends it, and canCheckCollisionField keeps this from repeating.
            isBallInHands = true;
            anim.Animate("hasNotScored");

            canCheckCollisionField = false;
        }

        if (collision.gameObject.tag == "Hoop Ring" && !scored) 
        {
            // A ring touch before scoring drops the basket to the regular value.
            perfectScore = false;
        }
    }

    private void IncreaseScore(string playerPrefsName, int scorePoints, int onFireBonus) 
    {
        // A missing key reads as 0, so the NPC's first basket starts from zero.
        PlayerPrefs.SetInt(playerPrefsName, PlayerPrefs.GetInt(playerPrefsName) + (scorePoints * onFireBonus));
    }

    private IEnumerator Destroy() 
    {
        // Waits three seconds from the shot before dissolving the ball.
        yield return new WaitForSeconds(3);

        gameObject.GetComponent<Dissolve>().Dead();
    }
}
