/*
 * Shared asset holding a flag for when the NPC may shoot and the seconds between shots.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "NPC Value")]
public class NPCValue : ScriptableObject
{
    public bool canNPCShot;
    public int secondsBetweenShots;
}
