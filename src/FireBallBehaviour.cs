/*
 * Shows the ball's first child while isBallOnFire and raises the material's "_Intensity" from 1.5
 * to 4, reverting both when the fire ends. The activeSelf checks make changes only on transitions.
 */
using UnityEngine;

public class FireBallBehaviour : MonoBehaviour
{
    
    [SerializeField] private Material material;

    [Header("Scriptable Objects")]
    [SerializeField] private ScoreBonus scoreBonus;

    private GameObject fire;

    private void Start() 
    {
        fire = transform.GetChild(0).gameObject;

        material.SetFloat("_Intensity", 1.5f);
    }

    private void Update() 
    {
        if (scoreBonus.isBallOnFire && !fire.activeSelf) 
        {
            fire.SetActive(true);
            material.SetFloat("_Intensity", 4f);
        } 
        else if (!scoreBonus.isBallOnFire && fire.activeSelf) 
        {
            fire.SetActive(false);
            material.SetFloat("_Intensity", 1.5f);
        }
    }
}
