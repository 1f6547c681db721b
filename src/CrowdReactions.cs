/*
 * Plays one random crowd sound after a basket. Clearing canCelebrate stops it repeating in later
 * frames while scored is still true.
 */
using FMODUnity;
using UnityEngine;

public class CrowdReactions : MonoBehaviour
{
    [SerializeField] private EventReference[] scoreSounds;

    [Header("Scriptable Objects")]
    [SerializeField] private ScoreValue scoreValue;

    private int randomInt;

    private void LateUpdate() 
    {
        if (scoreValue.scored && scoreValue.canCelebrate) 
        {
            // Random.Range with ints excludes the maximum, so any sound index can be picked.
            randomInt = Random.Range(0, scoreSounds.Length);
            RuntimeManager.PlayOneShot(scoreSounds[randomInt]);

            scoreValue.canCelebrate = false;
        } 
    }
}
