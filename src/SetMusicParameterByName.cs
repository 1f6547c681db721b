/*
 * Starts an FMOD event instance on an object that survives scene loads, and exposes a setter for
 * the event's "Dry Level" parameter.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;

public class SetMusicParameterByName : MonoBehaviour
{
    EventInstance instance;

    [SerializeField]
    private EventReference fmodEvent;

    [SerializeField]
    [Range(-1f, 1f)]
    private float dryLevel;

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        instance = RuntimeManager.CreateInstance(fmodEvent);
        instance.start();
    }

    /// <summary>
    /// Has an effect only after Start has created and started the instance.
    /// </summary>
    public void SetDryLevel(float dryLevel)
    {
        instance.setParameterByName("Dry Level", dryLevel);
    }
}
