/*
 * Loads a scene by build index without blocking and shows a loading panel whose bar fills from the
 * load progress. NewGame plays a click sound first and then takes the same path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FMODUnity;

public class SceneHolder : MonoBehaviour
{
    [SerializeField]
    private EventReference soundClick;

    [Header("Loading Panel Reference")]
    [SerializeField]
    private GameObject loadingScreen;

    [Header("Loading Bar Fill Reference")]
    [SerializeField]
    private Image loadingBarFill;

    public void NewGame(int sceneId)
    {
        RuntimeManager.PlayOneShot(soundClick);
        ChangeScene(sceneId);
    }

    public void ChangeScene(int sceneId)
    {
        // Restores normal time, which ShowMenu lowers to 0.1 while paused.
        Time.timeScale = 1;
        Debug.Log("Sta caricando!");
        StartCoroutine(LoadSceneAsync(sceneId));
    }

    IEnumerator LoadSceneAsync(int sceneId)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneId);
        loadingScreen.SetActive(true);

        while (!operation.isDone)
        {
            // Unity reports load progress only up to 0.9 before the scene activates, so dividing
            // by 0.9 maps that to a full bar; a progress of 0.45 fills half of it.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            loadingBarFill.fillAmount = progress;
            yield return null;
        }
    }
}
