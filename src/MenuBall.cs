/*
 * Animates the menu ball. ThrowBall starts a 2-second arc toward shotTarget, plays the rules-in
 * timeline and turns off rotation. When the arc ends, physics takes over. RePositionBall puts the
 * ball back at ballPos as kinematic, plays rules-out and turns rotation back on.
 */
using UnityEngine;
using UnityEngine.Playables;

public class MenuBall : MonoBehaviour
{
    [SerializeField] private Transform shotTarget;
    [SerializeField] private Transform ballPos;

    [SerializeField] private PlayableDirector rulesIn;
    [SerializeField] private PlayableDirector rulesOut;

    [Header("Scriptable Objects")]
    [SerializeField] private OptionsValue optionsValue;

    private Rigidbody rb;
    private float t;
    private bool canThrow;
    private Vector3 startPos;

    private void Start() 
    {
        rb = transform.GetComponent<Rigidbody>();
        // The arc always starts from this first position, even after RePositionBall moves the ball
        // to ballPos.
        startPos = transform.position;
    }

    private void Update()
    {
        if (canThrow) 
        {
            t += Time.deltaTime;

            float duration = 2f; // time in second
            float progress = t / duration;

            Vector3 firstStep = Vector3.Lerp(startPos, shotTarget.transform.position, progress);
            // The sine term is 0 at both ends and peaks halfway, so at progress 0.5 the ball is
            // 2.5 units above the straight path.
            Vector3 parabolicStep = Vector3.up * 2.5f * Mathf.Sin(progress * 3.14f);

            transform.position = firstStep + parabolicStep;

            if (progress >= 1) 
            {
                // Handing the ball to physics at the end lets gravity take over from the scripted
                // arc.
                rb.isKinematic = false;
                canThrow = false;
            }
        }
    }

    public void ThrowBall() 
    {
        optionsValue.canRotate = false;

        canThrow = true;

        rulesIn.Play();
        rulesOut.Stop();
    }

    public void RePositionBall() 
    {
        // Resetting t is needed before the next throw; otherwise progress would already be 1 or
        // more and the arc would end at once.
        t = 0;

        // The body stays kinematic while it is placed by hand, so physics doesn't move it again.
        rb.isKinematic = true;
        transform.position = ballPos.position;

        rulesIn.Stop();
        rulesOut.Play();

        optionsValue.canRotate = true;
    }
}
