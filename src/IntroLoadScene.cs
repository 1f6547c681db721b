/*
 * Loads build index 1 when the intro video reaches its end or on a touch or click. While loading
 * it shows a panel whose bar follows the load progress, and isLoading makes repeated requests load
 * only once.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class IntroLoadScene : MonoBehaviour
{

    [Header("Intro Video Player Reference")]
    [SerializeField] private VideoPlayer videoPlayer;

    [Header("Loading Panel Reference")]
    [SerializeField] private GameObject loadingScreen;

    [Header("Loading Bar Fill Reference")]
    [SerializeField] private Image loadingBarFill;

    private bool isLoading;

    private void Start() {
        // loopPointReached fires when playback reaches the end of the clip.
        videoPlayer.loopPointReached += CheckOver;
    }

    private void FixedUpdate() {   
        // Only exactly one touch skips the intro; two fingers do not.
        if (Input.touchCount == 1 || Input.GetButtonDown("Click")) 
        {
            StartCoroutine(LoadSceneAsync(1));
        }
    }

    // Called when the video end
    private void CheckOver(VideoPlayer vp) {
        StartCoroutine(LoadSceneAsync(1));
    }

    private IEnumerator LoadSceneAsync(int sceneId) {
        // A held finger or a tap as the video ends asks again; the scene loads only once.
        if (isLoading) yield break;
        isLoading = true;
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneId);
        loadingScreen.SetActive(true);

        while(!operation.isDone) 
        {
            // Async load progress stops at 0.9 until the scene activates, so dividing by 0.9 maps
            // it to 0–1; for example, 0.45 becomes 0.5.
            float progressValue = Mathf.Clamp01(operation.progress / 0.9f);
            loadingBarFill.fillAmount = progressValue;
            yield return null;
        }
    }
}
