/*
 * Shakes the object once each time canShake is set: Shakeonce clears the flag and starts a
 * coroutine that offsets x and y randomly by up to magnitude on every frame for duration seconds
 * of scaled time, then restores the position.
 */
using System.Collections;
using UnityEngine;

public class CameraShakeManager : MonoBehaviour
{
    public bool canShake;
    public float duration;
    public float magnitude;

    // one shake a throw: SwipeScript sets canShake on each throw
    public void Shakeonce()
    {
        if (canShake)
        {
            canShake = false;
            StartCoroutine(Shake());
        }
    }

    IEnumerator Shake()
    {
        Vector3 origin = transform.position;
        float elapsed = 0f;
        while (elapsed < duration)
        {
            transform.position = new Vector3(origin.x + Random.Range(-magnitude, magnitude), origin.y + Random.Range(-magnitude, magnitude), origin.z);
            elapsed += Time.deltaTime;
            yield return null;
        }
        transform.position = origin;
    }
}
