/*
 * Shows the player score, the high score and, when a text is assigned, the NPC score, all read
 * from PlayerPrefs at start. In the scene named "S_Fresnel", it re-reads the player and NPC scores
 * after every frame's updates.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScoreText : MonoBehaviour
{
    [SerializeField]
    private TMP_Text highScoreText;

    [SerializeField]
    private TMP_Text scoreText;

    [SerializeField]
    private TMP_Text npcScoreText;

    int playerHighScore;
    int playerScore;
    int npcScore;
    private string sceneName;

    // Start is called before the first frame update
    private void Start()
    {
        playerScore = PlayerPrefs.GetInt("PlayerScore");
        playerHighScore = PlayerPrefs.GetInt("PlayerHighScore");
        // PlayerPrefs.GetInt returns 0 for keys that were never saved.
        npcScore = PlayerPrefs.GetInt("NPCScore");

        scoreText.SetText(playerScore.ToString());
        highScoreText.SetText(playerHighScore.ToString());

        if(npcScoreText)
        {
            npcScoreText.SetText(npcScore.ToString());
        }

        Scene currentScene = SceneManager.GetActiveScene();
        sceneName = currentScene.name;
    }

    private void LateUpdate()
    {
        // Only this scene refreshes the scores live, and here npcScoreText must be assigned
        // because, unlike in Start, it is not null-checked.
        if(sceneName== "S_Fresnel")
        {
            scoreText.SetText(PlayerPrefs.GetInt("PlayerScore").ToString());
            npcScoreText.SetText(PlayerPrefs.GetInt("NPCScore").ToString());
        }
    }
}
