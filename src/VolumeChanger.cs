/*
 * Clickable volume button: each click plays a sound and shifts the parent mixer's volume by one
 * step of 1/howManyLines, negated on objects tagged "Volume Down".
 */
using UnityEngine;
using FMODUnity;

public class VolumeChanger : MonoBehaviour
{
    [SerializeField]
    private float addVolume;

    VolumeMixerManager volumeMixerManager;

    [SerializeField]
    private EventReference soundClick;
    private void Start()
    {
        volumeMixerManager = GetComponentInParent<VolumeMixerManager>();
        // Overrides the Inspector value; with 5 lines, each step is 0.2.
        addVolume = 1f / volumeMixerManager.howManyLines;

        if (gameObject.tag == "Volume Down") addVolume *= -1f;
    }

    private void OnMouseDown()
    {
        RuntimeManager.PlayOneShot(soundClick);
        volumeMixerManager.SetVolume(addVolume);
    }
}
