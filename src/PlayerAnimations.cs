using UnityEngine;

/// <summary>
/// Drives the player's and the rival's Animator: one of the four states is true at a time.
/// </summary>
public class PlayerAnimations : MonoBehaviour
{
    private static readonly string[] states = { "isDribbling", "isScoring", "hasScored", "hasNotScored" };

    private Animator animator;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void Animate(string state)
    {
        foreach (string s in states)
        {
            animator.SetBool(s, s == state);
        }
    }
}
