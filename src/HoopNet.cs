/*
 * Keeps the net cloth colliding with both balls. When either reference is gone, it fetches the
 * current player and NPC balls from their spawners and replaces the cloth's sphere colliders with
 * one for each ball.
 */
using UnityEngine;

public class HoopNet : MonoBehaviour
{
    [SerializeField] private BallSpawnerAndTargetGroup ballSpawnerAndTargetGroup;
    [SerializeField] private NPCBasketballSpawner npcBasketballSpawner;
    [SerializeField] private Cloth cloth;

    [SerializeField] private GameObject ball;
    [SerializeField] private GameObject npcBall;

    private void Start() 
    {

    }

    private void LateUpdate() 
    {
        if (!ball || !npcBall) 
        {
            ball = ballSpawnerAndTargetGroup.findBall;
            npcBall = npcBasketballSpawner.findBall;

            ClothSphereColliderPair[] colliders = new ClothSphereColliderPair[2];
            // Each pair wraps a single sphere, so each ball collides with the cloth as a plain
            // sphere.
            colliders[0] = new ClothSphereColliderPair(ball.GetComponent<SphereCollider>());
            colliders[1] = new ClothSphereColliderPair(npcBall.GetComponent<SphereCollider>());

            cloth.sphereColliders = colliders;
        }
    }
}
