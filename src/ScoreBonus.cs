/*
 * Shared flags for two bonus states: a blinking backboard and a ball on fire.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Score Bonus")]
public class ScoreBonus : ScriptableObject
{
    public bool isBackboardBlinking;
    public bool isBallOnFire;
}
