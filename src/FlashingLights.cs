/*
 * Makes a light double-flash forever: after the initial delay, intensity goes 6, 0, 6, 0 in 0.1 s
 * steps.
 */
using UnityEngine;
using System.Collections;

public class FlashingLights : MonoBehaviour
{
    private float timer;
    public float delay = 0f;
    public Light lightSource;

    void Start()
    {
        StartCoroutine(LightSequence(delay));
    }

    IEnumerator LightSequence(float delay)
    {
        yield return new WaitForSeconds(delay);
        lightSource.intensity = 6;
        yield return new WaitForSeconds(0.1f);

        lightSource.intensity = 0;
        yield return new WaitForSeconds(0.1f);

        lightSource.intensity = 6;
        yield return new WaitForSeconds(0.1f);
        lightSource.intensity = 0;

        // Restarting with 0.7 s gives a one-second cycle: 0.3 s of flashing, then 0.7 s dark.
        StartCoroutine(LightSequence(0.7f));
    }
}
