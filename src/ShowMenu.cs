/*
 * Toggles a pause menu: one Pause call shows it and slows time to a tenth, and the next hides it
 * and restores normal speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject pauseMenu;

    bool isPaused;

    public void Pause()
    {
        if (isPaused)
        {
            Resume();
            return;
        }

        isPaused = true;
        pauseMenu.SetActive(true);
        // Time is slowed rather than stopped, so scaled motion goes on at 10%.
        Time.timeScale = .1f;
    }

    private void Resume()
    {
        isPaused = false;
        pauseMenu.SetActive(false);
        Time.timeScale = 1f;
    }
}
