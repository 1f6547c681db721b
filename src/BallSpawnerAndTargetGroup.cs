using UnityEngine;
using Cinemachine;

public class BallSpawnerAndTargetGroup : MonoBehaviour
{
    /// <summary>
    /// Null when the ball has been destroyed, which makes Update spawn a replacement as a child of
    /// the player.
    /// </summary>
    [HideInInspector] public GameObject findBall;

    [SerializeField] private GameObject ballPrefab;
    [SerializeField] private GameObject player;

    [SerializeField] private PlayerAnimations anim;

    [SerializeField] private CinemachineTargetGroup cinemachineTargetGroup;

    [Header("Scriptable Objects")]
    [SerializeField] private ScoreValue scoreValue;

    void Update()
    {
        if (findBall == null)
        {
            Instantiate(ballPrefab, this.transform.position, Quaternion.identity, player.transform);
            anim.Animate("isDribbling");
            findBall = GameObject.FindGameObjectWithTag("Ball");
            // Passing null clears group entries whose transform was destroyed, such as the old
            // ball, before the new ball joins with weight and radius 0.3.
            RemoveMissing(null);
            cinemachineTargetGroup.AddMember(findBall.transform, 0.3f, 0.3f);
        }

        if (scoreValue.scored || scoreValue.missed)
        {
            // canAddTarget works as a one-shot latch, so the player is added only once per score
            // or miss.
            if (scoreValue.canAddTarget == true)
            {

                cinemachineTargetGroup.AddMember(player.transform, 0.1f, 1f);
                scoreValue.canAddTarget = false;
            }

        }
        else if (scoreValue.scored == false && scoreValue.canAddTarget == false)
        {
            // Once the result flags clear, the player leaves the group and the latch resets for
            // the next shot.
            RemoveMissing(player.transform);
            scoreValue.canAddTarget = true;
        }
   
    }

    void RemoveMissing(Transform targetTransform)
    {
        foreach (var target in cinemachineTargetGroup.m_Targets)
        {
            // A null argument matches destroyed transforms through Unity's equality override.
            if (target.target == targetTransform)
            {
                cinemachineTargetGroup.RemoveMember(target.target);

            }
        }
    }


}
