/*
 * Shared scoring asset: point values for normal, perfect and backboard shots, plus flags for the
 * shot's outcome, for celebrations and bonuses, and for whether a shot is allowed.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Score Value")]
public class ScoreValue : ScriptableObject
{
    public int scoreValue;
    public int perfectScoreValue;
    public int backboardScoreValue;
    public int backboardPerfectScoreValue;
    public bool scored;
    public bool missed;
    public bool canCelebrate;
    public bool canIncreaseFireBall;
    public bool canAddTarget;
    public bool canShot;
}
