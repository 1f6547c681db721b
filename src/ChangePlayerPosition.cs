/*
 * Splits the play time into three checkpoints and moves the player and the NPC between three spots
 * around the hoop as the remaining time passes each checkpoint. Both turn to face the hoop every
 * frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangePlayerPosition : MonoBehaviour
{
    public float[] times;
    public Transform[] targets;

    [SerializeField] private Transform targetC;
    [SerializeField] private Transform targetL;
    [SerializeField] private Transform targetR;
    [SerializeField] private Transform hoop;
    [SerializeField] private Transform player;
    [SerializeField] private Transform npc;

    [SerializeField] private TimerAndScoreManager timerAndScoreManager;

    [Header("Scriptable Objects")]
    [SerializeField] private TimeForPlay timeForPlay;
    [SerializeField] private ScoreValue scoreValue;

    public int timesIndexPlayer;
    private int timesIndexNPC;

    private float secondsBackup;

    private void Start() 
    {
        secondsBackup = timeForPlay.seconds;

        // The order is right, left, center. The player index starts at 1, so the player moves to
        // left first and then to center.
        targets = new Transform[] {targetR, targetL, targetC};
        times = new float[3];

        timesIndexPlayer = 1;
        timesIndexNPC = times.Length - 1;

        // With 60 seconds the checkpoints are 60, 40 and 20, and 20 is stored as
        // secondAtCenterField.
        times[0] = secondsBackup;
        for (int i = 1; i < times.Length; i++)
        {
            secondsBackup -= timeForPlay.seconds / times.Length;
            times[i] = secondsBackup;
        }

        timeForPlay.secondAtCenterField = (int) times[times.Length - 1];
    }

    private void Update() 
    {
        if (timesIndexPlayer < times.Length) 
        {
            // A move waits until canShot is set, so the players never jump between spots in the
            // middle of a shot.
            if (times[timesIndexPlayer] > timerAndScoreManager.timeLeft && scoreValue.canShot) 
            {
                player.position = targets[timesIndexPlayer].position;
                npc.position = targets[timesIndexNPC].position;

                timesIndexPlayer++;
                timesIndexNPC++;
            }

            // The first frame resets the NPC index from 2 to 0. The first move therefore puts the
            // player left and the NPC right, and the second puts the player center and the NPC
            // left before the index wraps again.
            if (timesIndexNPC >= times.Length - 1) timesIndexNPC = 0;
        }

        player.LookAt(hoop.position);
        npc.LookAt(hoop.position);
    }
}
