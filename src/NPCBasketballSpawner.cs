/*
 * Each frame, if no NPC ball is cached or the cached one was destroyed, spawns the ball prefab at
 * this object's position, starts the dribbling animation, and caches whatever object carries the
 * "Ball NPC" tag.
 */
using UnityEngine;

public class NPCBasketballSpawner : MonoBehaviour
{
    [HideInInspector]
    public GameObject findBall;

    [SerializeField]
    private GameObject ballPrefab;

    [SerializeField]
    private PlayerAnimations anim;

    private void Update()
    {
        if(!findBall)
        {
            // instantiate the ball
            Instantiate(ballPrefab, transform.position, Quaternion.identity);
            anim.Animate("isDribbling");

            // find ball npc
            findBall = GameObject.FindGameObjectWithTag("Ball NPC");
        }
    }
}
