using UnityEngine;

public class DestroyTransition : MonoBehaviour
{
    [SerializeField] private Animator anim;

    private void Update() {
        if (!AnimatorIsPlaying()) 
        {
            Destroy(gameObject);
        }
    }

    private bool AnimatorIsPlaying() {
        // Treats the state as finished once normalizedTime passes the clip length.
        return anim.GetCurrentAnimatorStateInfo(0).length > anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

}
