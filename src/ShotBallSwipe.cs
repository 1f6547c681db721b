/*
 * Drives the player's ball. It bobs at a dribble point with a repeating bounce sound until a touch
 * or mouse swipe is released that is long enough and made while the shared canShot flag is set.
 * The swipe's length and duration are clamped, and the next physics step turns them into a
 * velocity. After that, the timelines switch and, three seconds later, the ball dissolves. Scene
 * objects are found by tag at start, and canShot is set 0.1 s after each ball starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using FMODUnity;

public class ShotBallSwipe : MonoBehaviour
{
    // touch input sensitive
    [SerializeField]
    [Range(0f, 200f)]
    private float sensitivity = 100f;

    /// <summary>
    /// Set once a throw fires. TimerAndScoreManager reads it to hold off game over while this ball
    /// has been thrown.
    /// </summary>
    [HideInInspector]
    public bool swiped;

    Vector2 startPos;
    Vector2 endPos;
    Vector2 direction;
    float touchTimeStart;
    float touchTimeFinish;
    /// <summary>
    /// Swipe duration clamped to [minTime, maxTime]. The forward force is divided by it, so quicker
    /// swipes throw harder.
    /// </summary>
    float timeInterval;

    [SerializeField]
    private float throwForceInX = 1f;
    [SerializeField]
    private float throwForceInY = 1f;
    [SerializeField]
    private float throwForceInZ = 50f;

    /// <summary>
    /// With minDir, bounds the swipe length after clamping; see ClampMagnitude.
    /// </summary>
    [SerializeField]
    private float maxDir = 530f;

    [SerializeField]
    private float minDir = 425f;

    [SerializeField]
    private float minTime = 0.22f;

    [SerializeField]
    private float maxTime = 0.3f;

    Vector3 arc;

    ChangePlayerPosition changePlayerPosition;

    /// <summary>
    /// Cleared by a throw, which stops both the bobbing in Update and the bounce-sound loop.
    /// </summary>
    bool canDribble = true;

    //ball dribble position
    [SerializeField]
    private Transform dribbleTarget;

    [SerializeField]
    private GameObject player;

    PlayerAnimations anim;

    [SerializeField]
    private ScoreValue scoreValue;

    Rigidbody rb;
    [SerializeField]
    private EventReference ballBounce;

    private float rbVelocityMagnitude;

    GameObject shotBallTimeline;
    [HideInInspector]
    public PlayableDirector shotIn, shotOut;

    bool swipedOnce;
    bool canAddVelocity;

    bool isBallFlying;
    float t;

    [SerializeField]
    private Transform shotStartTarget;

    [SerializeField]
    private Transform shotTarget;

    void Start()
    {
        rb = GetComponent<Rigidbody>();

        //ball dribble position
        dribbleTarget = GameObject.FindGameObjectWithTag("Basketball Spawner").transform;
        // The player, like the dribble target above, is found by tag, which overrides any value
        // set in the Inspector.
        player = GameObject.FindGameObjectWithTag("Player");
        anim = player.GetComponent<PlayerAnimations>();

        changePlayerPosition = GameObject.FindGameObjectWithTag("Player Pos").GetComponent<ChangePlayerPosition>();

        // Child 0 of the player is also where the ball is moved when it is thrown.
        shotStartTarget = player.transform.GetChild(0);
        shotTarget = GameObject.FindGameObjectWithTag("Target Shot NPC").GetComponent<Transform>();

        gameObject.transform.rotation = player.transform.rotation;

        swiped = false;
        swipedOnce = false;
        canAddVelocity = false;

        shotBallTimeline = GameObject.FindGameObjectWithTag("Shot Ball Timeline");
        // Child order matters: child 0 of the timeline holder must be the shot-in director and
        // child 1 the shot-out director.
        shotIn = shotBallTimeline.transform.GetChild(0).GetComponent<PlayableDirector>();
        shotOut = shotBallTimeline.transform.GetChild(1).GetComponent<PlayableDirector>();

        // Shooting opens only after a short delay; see SetCanShot.
        StartCoroutine(SetCanShot());
        StartCoroutine(BallBounceDribbleSound());
    }

    void Update()
    {
        if (canDribble)
        {
            // |sin(5t)| swings between 0 and 1, so the ball rises up to half a unit above the
            // target and touches it every π/5 ≈ 0.63 s.
            transform.position = dribbleTarget.position + Vector3.up / 2 * Mathf.Abs(Mathf.Sin(Time.time * 5));
        }

        // The start time and position are recorded on Began even while shooting is blocked, so a
        // later release is measured from them.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                touchTimeStart = Time.time;
                startPos = Input.GetTouch(0).position;
            }
            
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended && scoreValue.canShot)
            {

                endPos = Input.GetTouch(0).position;
                // The direction runs from the release point back to the start, so an upward swipe
                // gives a negative y; FixedUpdate negates it again.
                direction = startPos - endPos;

                // sensitivity is the minimum swipe length in pixels, and shorter releases are
                // ignored entirely.
                if (direction.magnitude >= sensitivity)
                {
                    // With the defaults, a 600-pixel swipe shrinks to 530, a 200-pixel one grows
                    // to 425, and a 450-pixel one is kept.
                    direction = ClampMagnitude(direction, maxDir, minDir);
                    Debug.Log("direction " + direction.magnitude);

                    swiped = true;
                    canDribble = false;
                    transform.position = player.transform.GetChild(0).transform.position;
                    anim.Animate("isScoring");
                    // Clearing the shared flag stops another release from firing a second throw.
                    scoreValue.canShot = false;

                    touchTimeFinish = Time.time;
                    timeInterval = touchTimeFinish - touchTimeStart;
                    // With the defaults, a 0.1 s swipe counts as 0.22 s and a 0.5 s swipe as 0.3
                    // s.
                    timeInterval = Mathf.Clamp(timeInterval, minTime, maxTime);
                    Debug.Log("time " + timeInterval);
                    // Logged only: the longest swipe done in the shortest time gives 530·0.22 /
                    // (530·0.22) = 1.0.
                    Debug.Log("fill perfect bar " + ((maxDir * minTime) / (direction.magnitude * timeInterval)));

                    // The velocity is applied in FixedUpdate, on the physics step, rather than
                    // here.
                    canAddVelocity = true;

                    StartCoroutine(Destroy());
                }
            }
        }

        // The "Click" button path repeats the touch logic, using the mouse position.
        if (Input.GetButtonDown("Click"))
        {
            touchTimeStart = Time.time;
            startPos = Input.mousePosition;
        }

        if (Input.GetButtonUp("Click") && scoreValue.canShot)
        {
            endPos = Input.mousePosition;
            direction = startPos - endPos;

            if (direction.magnitude >= sensitivity)
            {
                
                direction = ClampMagnitude(direction, maxDir, minDir);

                swiped = true;
                canDribble = false;
                transform.position = player.transform.GetChild(0).transform.position;
                anim.Animate("isScoring");
                scoreValue.canShot = false;

                touchTimeFinish = Time.time;
                timeInterval = touchTimeFinish - touchTimeStart;
                timeInterval = Mathf.Clamp(timeInterval, minTime, maxTime);
                Debug.Log("time " + timeInterval);

                canAddVelocity = true;

                StartCoroutine(Destroy());
            }
        }

        // swipedOnce makes the timeline switch happen only once per ball.
        if(swiped && !swipedOnce)
        {
            shotIn.Play();
            shotOut.Stop();
            swipedOnce = true;
        }
    }

    private void FixedUpdate()
    {
        if (canAddVelocity)
        {
            // Physics takes over from the scripted dribble position only from this point.
            rb.isKinematic = false;

            // The lateral and vertical part is the negated swipe, scaled per axis and by
            // sin(Δt·π); inside FixedUpdate Δt is the fixed step, so at 0.02 s this factor is
            // about 0.063 and an upward swipe of 530 gives y ≈ 33.
            arc = new Vector3(-direction.x * throwForceInX, -direction.y * throwForceInY, 0) * Mathf.Sin(Time.deltaTime * 3.14f);
            // Forward part with the defaults: 50 / 0.22 ≈ 227 for the quickest swipe and 50 / 0.3
            // ≈ 167 for the slowest.
            Vector3 forceShot = transform.forward * throwForceInZ / timeInterval;

            rb.velocity = arc + forceShot;
            rbVelocityMagnitude = rb.velocity.magnitude;

            Debug.Log("velocity magnitude " + (arc + forceShot).magnitude);
            Debug.Log("direction x " + arc.x);
            
            // Cleared so the velocity is set only once per throw.
            canAddVelocity = false;
        }
    }

    Vector2 ClampMagnitude(Vector2 v, float max, float min)
    {
        // Compares squared lengths as doubles to skip a square root; lengths between min and max
        // are returned unchanged. Note that max comes before min in the parameters.
        double sm = v.sqrMagnitude;
        if (sm > (double)max * max) return v.normalized * max;
        else if (sm < (double)min * min) return v.normalized * min;
        return v;
    }

    private IEnumerator BallBounceDribbleSound()
    {
        // Plays every 0.6 s and stops at the first check after canDribble is cleared.
        while (canDribble)
        {
            RuntimeManager.PlayOneShot(ballBounce);
            yield return new WaitForSeconds(.6f);
        }
    }

    IEnumerator SetCanShot()
    {
        yield return new WaitForSeconds(.1f);
        scoreValue.canShot = true;
    }

    /// <summary>
    /// Three seconds after a throw, the timelines swap back and Dead is called on this object's
    /// Dissolve component, which the object must carry.
    /// </summary>
    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(3f);
        shotIn.Stop();
        shotOut.Play();
        gameObject.GetComponent<Dissolve>().Dead();
    }
}
