/*
 * ScriptableObject asset holding a maximum camera field of view, limited to 0–70 in the Inspector.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Camera Fov Value")]
public class CameraFovValue : ScriptableObject
{
    [Range(0, 70)]
    public float maxFov;
}
