/*
 * Plays a credits timeline. StartCredits plays a click sound, hides the listed objects and starts
 * the director. The director's played and stopped events switch on and off a three-times speed-up
 * while two fingers touch the screen. When playback stops, the hidden objects are shown again.
 */
using System.Collections.Generic;

using FMODUnity;
using UnityEngine;
using UnityEngine.Playables;

public class Credits : MonoBehaviour
{

    [SerializeField] private List<GameObject> creditsOff = new List<GameObject>();
    [SerializeField] private EventReference soundClick;

    private PlayableDirector playableDirector;
    private bool canDetachTouch;

    private void Start() 
    {
        playableDirector = GetComponent<PlayableDirector>();

        playableDirector.stopped += OnPlayableDirectorStopped;
        playableDirector.played += OnPlayableDirectorPlayed;
    }

    private void OnPlayableDirectorStopped(PlayableDirector aDirector)
    {
        // Both handlers receive the sending director, so each checks that the event comes from
        // this one.
        if (playableDirector == aDirector)
        {
            canDetachTouch = false;

            foreach (GameObject game in creditsOff) 
            {
                game.SetActive(true);
            }
        }
    }

    private void OnPlayableDirectorPlayed(PlayableDirector aDirector)
    {
        if (playableDirector == aDirector)
        {
            canDetachTouch = true;

            Debug.Log("Is Playing");
        }
    }

    /// <summary>
    /// Time.timeScale is set again on every fixed step, so it is 1 whenever credits aren't playing
    /// or fewer or more than two touches are down.
    /// </summary>
    private void FixedUpdate() 
    {
        if (canDetachTouch) 
        {
            if (Input.touchCount == 2)
            {
                Time.timeScale = 3f;
            }
            else
            {
                Time.timeScale = 1;
            }
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void StartCredits() 
    {
        RuntimeManager.PlayOneShot(soundClick);
        foreach (GameObject game in creditsOff) 
        {
            game.SetActive(false);
        }

        playableDirector.Play();
    }
}
