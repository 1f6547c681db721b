/*
 * Fades the ball in when it wakes and out when Dead is called. Each fade drives the material's
 * "_Fade" value between 1 and 0 at dissolveVelocity per second, with a random sound at the start.
 * The fade-out ends by destroying the GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;

public class Dissolve : MonoBehaviour
{
    [SerializeField] private EventReference[] dissolveIn;
    [SerializeField] private EventReference[] dissolveOut;
    [SerializeField] private Material material;

    [SerializeField, Range(0f, 2f)] private float dissolveVelocity = 1;
    
    private Rigidbody rbBall;
    private float fade;
    private bool canRespawn = true;
    private int randomInt;

    private void Awake() 
    {
        rbBall = gameObject.GetComponent<Rigidbody>();

        Born();
    }

    public void Born() 
    {
        randomInt = Random.Range(0, dissolveIn.Length);
        RuntimeManager.PlayOneShot(dissolveIn[randomInt]);

        StartCoroutine(FadeIn());
    }

    public void Dead() 
    {
        // The ball stops falling and moving so it hangs in place while it dissolves.
        rbBall.useGravity = false;
        rbBall.velocity = Vector3.zero;

        randomInt = Random.Range(0, dissolveOut.Length);
        RuntimeManager.PlayOneShot(dissolveOut[randomInt]);

        StartCoroutine(FadeOut());
    }

    /// <summary>
    /// With dissolveVelocity 1 the fade lasts about one second, and with 0 it never ends.
    /// </summary>
    private IEnumerator FadeIn() 
    {
        fade = 1f;

        while (fade >= 0f) 
        {
            material.SetFloat("_Fade", fade);
            yield return null;
            // The loop exits once fade drops below 0, so the last value written is the final
            // non-negative step rather than exactly 0.
            fade -= Time.deltaTime * dissolveVelocity;
        }
    }

    private IEnumerator FadeOut() 
    {
        fade = 0f;

        while (fade <= 1f) 
        {
            material.SetFloat("_Fade", fade);
            yield return null;
            fade += Time.deltaTime * dissolveVelocity;
        }

        // canRespawn ensures this coroutine destroys the object only once.
        if (fade > 1f && canRespawn) 
        {
            Destroy(gameObject);
            canRespawn = false;
        }
    }
}
