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
        // Treats the state as finished once normalizedTime reaches 1, the end of one play-through.
        return anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1;
    }

}
