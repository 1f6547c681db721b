using UnityEngine;

/// <summary>
/// Picks the second at which the backboard bonus starts, and blinks the backboard light while the
/// bonus lasts.
/// </summary>
public class BackboardBonusManager : MonoBehaviour
{
    [HideInInspector] public int randomSecond;

    [SerializeField] private GameObject backboardLight;

    [Header("Scriptable Objects")]
    [SerializeField] private TimeForPlay timeForPlay;
    [SerializeField] private ScoreBonus scoreBonus;

    private float blinkTime;

    private void Start()
    {
        scoreBonus.isBackboardBlinking = false;

        // secondAtCenterField is set by ChangePlayerPosition's Start, which runs first.
        randomSecond = Random.Range(timeForPlay.secondAtCenterField, timeForPlay.seconds);
    }

    private void Update()
    {
        if (scoreBonus.isBackboardBlinking)
        {
            // On and off four times a second.
            blinkTime += Time.deltaTime;
            backboardLight.SetActive(Mathf.FloorToInt(blinkTime * 8) % 2 == 0);
        }
        else if (backboardLight.activeSelf)
        {
            backboardLight.SetActive(false);
        }
    }
}
