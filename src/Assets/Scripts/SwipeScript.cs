/*
 * Swipe-to-throw control for the player. A throw is possible only while StartThrow and Onwall are
 * true. A touch start records its time and position, and the touch end pushes the body along the
 * swipe with force proportional to swipe speed. Side-wall collisions set Onwall again and make the
 * player cling to the wall.
 */
using UnityEngine;

public class SwipeScript : MonoBehaviour
{
    private Vector2 startPos;
    private Vector2 endPos;
    private Vector2 direction;

    private float touchTimeStart;
    private float touchTimeFinish;
    private float timeInterval;

    public Rigidbody2D rb;
    

    [Range(0.05f, 1f)]
    public float throwForse = 0.3f;

    private bool throwAllowed = true;


    public bool StartThrow;
    public bool Onwall;

    public bool velzero;

    AudioManager audiom;

    // Start is called before the first frame update
    void Start()
    {
        audiom = FindObjectOfType<AudioManager>();
        rb = GetComponent<Rigidbody2D>();
        StartThrow = true;
        Onwall = true;

    }

    void Update()
    {
        if (StartThrow)
        {
            if (Onwall)
            {
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        // A new touch restores normal time, ending any star slowdown early.
                        Time.timeScale = 1f;
                        Time.fixedDeltaTime = 0.02f;
                        // Clearing velzero stops OnCollisionStay2D from zeroing the launch
                        // velocity while the player still touches the wall.
                        velzero = false;
                        throwAllowed = true;
                        touchTimeStart = Time.time;
                        startPos = Input.GetTouch(0).position;
                    }
                }
                if (Input.touchCount > 0)
                {

                    if (Input.GetTouch(0).phase == TouchPhase.Ended && throwAllowed == true)
                    {
                        FindObjectOfType<CameraShakeManager>().canShake = true;
                        touchTimeFinish = Time.time;
                        timeInterval = touchTimeFinish - touchTimeStart;
                        endPos = Input.GetTouch(0).position;

                        direction = startPos - endPos;
                        rb.isKinematic = false;
                        // The force equals (end − start) / duration × throwForse; for example, a
                        // 300 px rightward swipe in 0.2 s at 0.3 gives 450 to the right.
                        rb.AddForce(-direction / timeInterval * throwForse);
                        // A new touch start is needed before another throw.
                        throwAllowed = false;
                        Onwall = false;
                        audiom.PlayWoosh();

                    }
                }
            }



        }
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "SideWall")
        {

            // A small upward speed on contact, then Stay zeroes velocity while velzero is true.
            rb.velocity = new Vector2(0, 0.2f);
            Onwall = true;
            velzero = true;
        }
        
    }
    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "SideWall")
        {

            Onwall = true;

            // Half gravity while clinging; OnCollisionExit2D restores 1.
            rb.gravityScale = 0.5f;
            if (velzero)
            {
                rb.velocity = Vector2.zero;
            }

        }

    }

    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "SideWall")
        {
            Onwall = false;
            rb.gravityScale = 1;
        }
    }
}
