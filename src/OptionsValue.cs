/*
 * Shared options asset: a language index, line counts and levels for the music and SFX volumes,
 * and a rotation toggle.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Options Value")]
public class OptionsValue : ScriptableObject
{
    public int language;
    public int volumeMusicLine;
    public int volumeSFXLine;
    public float volumeMusic;
    public float volumeSFX;
    public bool canRotate;
}
