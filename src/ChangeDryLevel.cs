/*
 * Waits for an object tagged "Music" that has SetMusicParameterByName, then sets the music dry
 * level for the active scene. It eases the level toward -0.2 in "S_Fresnel" and toward -1
 * elsewhere, jumps straight to -1 in "S_Intro", and destroys itself one second after the target is
 * reached.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeDryLevel : MonoBehaviour
{

    private float dryLevel = -1f;
    private string sceneName;
    private SetMusicParameterByName setMusicParameterByName;

    private void Start() {
        Scene scene = SceneManager.GetActiveScene();
        sceneName = scene.name;
    }

    private void Update() {
        if (!setMusicParameterByName) 
        {
            // The lookup is retried every frame and returns early, so no level is set until the
            // music object exists.
            setMusicParameterByName = GameObject.FindGameObjectWithTag("Music")?.GetComponent<SetMusicParameterByName>();
            return;
        }

        if (sceneName == "S_Intro") 
        {
            setMusicParameterByName.SetDryLevel(-1);
            Destroy(gameObject, 1);
        }
        else if (sceneName == "S_Fresnel") 
        {
            // Eases by a factor of 2*deltaTime per frame. At 60 fps that factor is about 0.033, so
            // the first step goes from -1 to about -0.973.
            dryLevel = Mathf.Lerp(dryLevel, -.2f, 2.0f * Time.deltaTime);
            setMusicParameterByName.SetDryLevel(dryLevel);

            // The threshold sits just below -0.2 because the Lerp only approaches its target and
            // never quite reaches it.
            if (dryLevel > -.21f) 
            {
                Destroy(gameObject, 1);
            }

            Debug.Log(dryLevel);
        } 
        else 
        {
            dryLevel = Mathf.Lerp(dryLevel, -1, 2.0f * Time.deltaTime);
            setMusicParameterByName.SetDryLevel(dryLevel);

            if (dryLevel > -.99f) 
            {
                Destroy(gameObject, 1);
            }
        }   
    }
}
