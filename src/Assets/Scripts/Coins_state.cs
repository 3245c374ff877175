/*
 * Destroys its coin lifetime seconds after coinDie is called.
 */
using UnityEngine;

public class Coins_state : MonoBehaviour
{
    public float lifetime;

    public void coinDie()
    {
        Destroy(gameObject, lifetime);
    }
}
