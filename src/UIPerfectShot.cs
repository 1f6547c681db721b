/*
 * After a perfect shot that scored, turns this object to face away from the main camera and
 * switches its particles and text on once.
 */
using UnityEngine;

public class UIPerfectShot : MonoBehaviour
{
    [Header("Scriptable Objects")]
    [SerializeField]
    private ScoreValue scoreValue;

    [SerializeField]
    private GameObject particleVFX;

    [SerializeField]
    private GameObject txt;

    BasketballScore basketballScore;
    void Start()
    {
        // Requires a BasketballScore component on the parent.
        basketballScore = transform.parent.GetComponent<BasketballScore>();
    }

    private void LateUpdate()
    {
        if (basketballScore.perfectScore && scoreValue.scored)
        {
            // Looks at the camera's position mirrored through this object, so the forward axis
            // points directly away from the camera.
            transform.LookAt(2 * transform.position - Camera.main.transform.position, Camera.main.transform.up);

            if(!particleVFX.activeSelf)
            {
                particleVFX.SetActive(true);
                txt.SetActive(true);
            }
        }
    }
}
