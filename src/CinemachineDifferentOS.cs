/*
 * Sets the group composer's maximum field of view at start from one of two CameraFovValue assets,
 * one for Android and one for the Windows or macOS player. Other platforms, including the editor,
 * keep the composer's existing value.
 */
using Cinemachine;

using UnityEngine;

public class CinemachineDifferentOS : MonoBehaviour
{
    [SerializeField] private CameraFovValue cameraAndroid;
    [SerializeField] private CameraFovValue cameraDesktop;

    private CinemachineVirtualCamera cinemachineVirtualCamera;
    [SerializeField] private CinemachineGroupComposer cinemachineGroupComposer;

    private void Start() 
    {
        Debug.Log(Application.platform.ToString());

        cinemachineVirtualCamera = gameObject.GetComponent<CinemachineVirtualCamera>();
        // Replaces the serialized reference with the composer found on this virtual camera.
        cinemachineGroupComposer = cinemachineVirtualCamera.GetCinemachineComponent<CinemachineGroupComposer>();

        if (Application.platform == RuntimePlatform.Android) 
        {
            cinemachineGroupComposer.m_MaximumFOV = cameraAndroid.maxFov;
        } 

        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer) 
        {
            cinemachineGroupComposer.m_MaximumFOV = cameraDesktop.maxFov;
        }
    }
}
