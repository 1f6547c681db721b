/*
 * Shakes the camera as a single globally reachable instance. ShakeCamera swaps in a noise profile
 * and amplitude, and Update counts down and then restores the saved profile. isOver tells callers
 * whether a shake is still running.
 */
using Cinemachine;

using UnityEngine;

public class CinemachineShake : MonoBehaviour
{
    public static CinemachineShake Instance {get; private set;}

    [SerializeField] private NoiseSettings newNoiseProfile;

    [HideInInspector] public bool isOver;
    private float shakeTimer;
    private NoiseSettings oldNoiseProfile;
    private CinemachineVirtualCamera cinemachineVirtualCamera;

    private void Awake() 
    {
        isOver = true;
        // If several instances exist, whichever Awake runs last becomes Instance.
        Instance = this;
        cinemachineVirtualCamera = GetComponent<CinemachineVirtualCamera>();
    }

    public void ShakeCamera(float intensity, float time) 
    {
        isOver = false;
        CinemachineBasicMultiChannelPerlin cinemachineBasicMultiChannelPerlin = 
            cinemachineVirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        
        // Call this only while isOver is true; otherwise the shake profile itself would be saved
        // as the one to restore.
        oldNoiseProfile = cinemachineBasicMultiChannelPerlin.m_NoiseProfile;
        
        cinemachineBasicMultiChannelPerlin.m_NoiseProfile = newNoiseProfile;
        cinemachineBasicMultiChannelPerlin.m_AmplitudeGain = intensity;
        shakeTimer = time;
    }

    private void Update() 
    {
        if (shakeTimer > 0) 
        {
            shakeTimer -= Time.deltaTime;
            // A time of 0.1 ends after about six frames at 60 fps.
            if (shakeTimer <= 0f) 
            {
                CinemachineBasicMultiChannelPerlin cinemachineBasicMultiChannelPerlin = 
                    cinemachineVirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();

                // The gain returns to 1, not to whatever it was before the shake.
                cinemachineBasicMultiChannelPerlin.m_AmplitudeGain = 1f;
                cinemachineBasicMultiChannelPerlin.m_NoiseProfile = oldNoiseProfile;
                isOver = true;
            }
        }
    }
}
