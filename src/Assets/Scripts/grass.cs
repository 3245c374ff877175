/*
 * Plays the grass animation while the player is inside the trigger (State 1, back to 0 on exit)
 * and shakes the camera on entry.
 */
using UnityEngine;

public class grass : MonoBehaviour
{
    Animator myanim;
    // Start is called before the first frame update
    void Start()
    {
        myanim = GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            myanim.SetInteger("State", 1);
            FindObjectOfType<CameraShakeManager>().Shakeonce();
        }

        
        
        
    }
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            myanim.SetInteger("State", 0);
        }
    }

}
