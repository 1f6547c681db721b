/*
 * Shared timing asset: the match length and other durations, in whole seconds.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Time For Play")]
public class TimeForPlay : ScriptableObject
{
    public int seconds;
    public int secondsOnFire;
    public int secondAtCenterField;
}
