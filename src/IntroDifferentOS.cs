/*
 * Picks the intro clip by platform: portrait fitted vertically on Android, and landscape fitted
 * horizontally on the Windows or macOS player. Other platforms keep the clip already assigned.
 */
using UnityEngine;
using UnityEngine.Video;

public class IntroDifferentOS : MonoBehaviour
{
    [SerializeField] private VideoClip introPortrait;
    [SerializeField] private VideoClip introLandscape;

    private VideoPlayer vp;

    private void Start() 
    {
        vp = gameObject.GetComponent<VideoPlayer>();

        if (Application.platform == RuntimePlatform.Android) 
        {
            vp.clip = introPortrait;
            vp.aspectRatio = VideoAspectRatio.FitVertically;
        }

        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer) 
        {
            vp.clip = introLandscape;
            vp.aspectRatio = VideoAspectRatio.FitHorizontally;
        }
    }
}
