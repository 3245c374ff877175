/*
 * Enemy reaction to the player. Touches with health above 1 lower health, play "Touched" and,
 * after 0.05 s, stop the player and let it be swiped again. At 1 or less only "Hurt" plays.
 * Destroymyself drops coins and credits money to Playerstat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Monster : MonoBehaviour
{
    Animator anim;
    SwipeScript ss;
    public GameObject coin;

    public float health;

    Playerstat player;
    public float money;
    AudioManager audiom;


    void Start()
    {
        audiom = FindObjectOfType<AudioManager>();
        player = FindObjectOfType<Playerstat>();
        anim = GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D col)  
    {
        if (col.tag == "Player")
        {

            if (health <= 1)
            {
                anim.SetTrigger("Hurt");
            }
            else
            {

                anim.SetTrigger("Touched");
                health--;
                ss = col.GetComponent<SwipeScript>();
                StartCoroutine(delayFly());
            }
            

        }
        if (col.tag == "Crystal")
        {
            col.GetComponent<Crystal>().hurt(1f);
        }
    }

    IEnumerator delayFly()
    {
        yield return new WaitForSeconds(0.05f);
        // Zeroing velocity and setting Onwall makes the player stick here and accept a new swipe.
        ss.rb.velocity = Vector2.zero;


        ss.Onwall = true;
    }

    public IEnumerator slowdown()
    {
        audiom.Monshurt();
        Time.timeScale = 0.7f;
        // Fixed step scales with time scale so physics keeps the same steps per game second; the
        // 0.12 s wait is scaled time, about 0.17 s real.
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
        yield return new WaitForSeconds(0.12f);
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
    }
    

    public void Destroymyself()
    {
        // The int overload excludes the upper bound, giving 5 to 9 coins.
        float coinCount = Random.Range(5, 10);
        
        for (int i = 0; i < coinCount;i++)
        {
            GameObject coin1 = Instantiate(coin, transform.position, transform.rotation);
            float x = Random.Range(-100, 100);
            float y = Random.Range(20 , 150);
            coin1.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));
            coin1.GetComponent<Coins_state>().coinDie();
            // Money is credited and saved once per coin; for example, money 2 with 7 coins adds
            // 14.
            player.CoinSave(money);
            FindObjectOfType<RPGUIshow>().textUpdate();
        }
        audiom.MoneyDrop();
        Destroy(gameObject);
    }

}
