/*
 * Controls one FMOD VCA, named by vcaName, and shows its level as a row of line objects. Start
 * places howManyLines + 1 copies of the line prefab, restores the level and line count from
 * OptionsValue, using the music fields when the object is named "Music Manager" and the SFX fields
 * otherwise, and lights lines up to that count. SetVolume, called by VolumeChanger buttons, moves
 * the level one step at a time and writes both values back to the asset.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;

public class VolumeMixerManager : MonoBehaviour
{
    VCA vcaMusic;

    /// <summary>
    /// Number of volume steps. Start creates one more line than this, for levels 0 to howManyLines,
    /// and VolumeChanger derives its step size from it.
    /// </summary>
    public int howManyLines = 5;

    [SerializeField]
    private string vcaName;

    float vcaVolume;

    [SerializeField]
    private GameObject volumeLine;

    [SerializeField]
    private Material volumeLineMatOn;

    [SerializeField]
    private Material volumeLineMatOff;

    [SerializeField]
    private GameObject[] volumeLines;
    Vector3 volumeLinePos;
    Quaternion volumeLineRot;

    float dist;

    /// <summary>
    /// Index of the highest lit line, kept in step with vcaVolume by VolumeUp and VolumeDown.
    /// </summary>
    int currentVolume;

    [SerializeField]
    private OptionsValue optionsValue;

    private void Start()
    {
        vcaMusic = RuntimeManager.GetVCA("vca:/" + vcaName);
        volumeLines = new GameObject[howManyLines + 1];

        Vector3 volumeLinePosOffset = new Vector3(.05f, 0f, 0f);
        // When child 1 lies to the left of child 0 on x, the endpoints are pulled 0.05 inward;
        // children 1.1 apart on x give a dist of 1.0, which with 5 lines means a spacing of 0.2.
        dist = Vector3.Distance(gameObject.transform.GetChild(0).transform.position - volumeLinePosOffset, gameObject.transform.GetChild(1).transform.position + volumeLinePosOffset);

        volumeLinePos = new Vector3(gameObject.transform.GetChild(0).transform.position.x - volumeLinePosOffset.x, gameObject.transform.GetChild(0).transform.position.y, gameObject.transform.GetChild(0).transform.position.z);

        volumeLineRot = volumeLine.transform.rotation;

        volumeLines[0] = Instantiate(volumeLine, volumeLinePos, volumeLineRot, gameObject.transform);
        for (int i = 1; i <= howManyLines; i++)
        {
            // Each line sits dist/howManyLines further along negative x than the one before it,
            // keeping the previous line's y, z and rotation.
            volumeLinePos = new Vector3(volumeLines[i-1].transform.position.x - dist / howManyLines, volumeLines[i-1].transform.position.y, volumeLines[i - 1].transform.position.z);
            volumeLineRot = volumeLines[i-1].transform.rotation;

            volumeLines[i] = Instantiate(volumeLine, volumeLinePos, volumeLineRot, gameObject.transform);
        }

        // The object's name decides which pair of asset fields is used.
        if (gameObject.name == "Music Manager")
        {
            currentVolume = optionsValue.volumeMusicLine;
            vcaVolume = optionsValue.volumeMusic;
        }
        else
        {
            currentVolume = optionsValue.volumeSFXLine;
            vcaVolume = optionsValue.volumeSFX;
        }

        vcaMusic.setVolume(vcaVolume);

        // One line per volume level, 0 to howManyLines, so the loop may include currentVolume.
        for (int i = 0; i <= currentVolume; i++)
        {
            volumeLines[i].transform.GetChild(0).GetComponent<MeshRenderer>().material = volumeLineMatOn;
        }  
    }

    public void SetVolume(float volume)
    {
        // Rounding to tenths absorbs small float error from FMOD so the exact comparisons with 0
        // and 1 below can match; 0.6000001 becomes 0.6.
        vcaVolume = Mathf.Round(vcaVolume * 10f) / 10f;

        // Strictly between 0 and 1, steps in either direction are accepted. At exactly 0, only
        // upward steps are accepted, and at exactly 1 only downward ones; all other requests are
        // ignored.
        if (vcaVolume > 0 && vcaVolume < 1)
        {
            if (volume > 0)
            {
                VolumeUp(volume);
            }
            else
            {
                VolumeDown(volume);
            }
        }
        else if (vcaVolume == 0 && volume > 0)
        {
            VolumeUp(volume);
            
        }

        else if (vcaVolume == 1 && volume < 0)
        {
            VolumeDown(volume);
        }
    }

    private void VolumeUp(float volume)
    {
        vcaMusic.setVolume(vcaVolume + volume);
        // The level is read back from FMOD so that vcaVolume matches the value the VCA actually
        // holds.
        vcaMusic.getVolume(out vcaVolume);
        currentVolume++;

        if (gameObject.name == "Music Manager")
        {
            optionsValue.volumeMusicLine = currentVolume;
            optionsValue.volumeMusic = vcaVolume;
        }
        else
        {
            optionsValue.volumeSFXLine = currentVolume;
            optionsValue.volumeSFX = vcaVolume;
        }
        Debug.Log(optionsValue.volumeMusic);

        volumeLines[currentVolume].transform.GetChild(0).GetComponent<MeshRenderer>().material = volumeLineMatOn;
    }

    private void VolumeDown(float volume)
    {
        volumeLines[currentVolume].transform.GetChild(0).GetComponent<MeshRenderer>().material = volumeLineMatOff;
        vcaMusic.setVolume(vcaVolume + volume);
        vcaMusic.getVolume(out vcaVolume);
        currentVolume--;

        if (gameObject.name == "Music Manager")
        {
            optionsValue.volumeMusicLine = currentVolume;
            optionsValue.volumeMusic = vcaVolume;
        }
        else
        {
            optionsValue.volumeSFXLine = currentVolume;
            optionsValue.volumeSFX = vcaVolume;
        }
    }
}
