/*
 * Lowers health by each hurt and destroys the object once health reaches zero or below.
 */
using UnityEngine;

public class Crystal : MonoBehaviour
{
    public float health;

    public void hurt(float damage)
    {
        health -= damage;
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
