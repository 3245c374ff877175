/*
 * Trigger handling for the launched player. Eating an enemy destroys both, raises GameM.Target and
 * asks GameM whether the stage is cleared. A dead zone or spike reports the death to GameM, then
 * spends one revive. Touching a star stops the player mid-air, lets it be swiped again and slows
 * time briefly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSlime : MonoBehaviour
{
    GameM GM;
    public GameObject playerdieEff;
    public GameObject eff;
    public GameObject grassEff;
    AudioManager audiom;

    Rigidbody2D rig;
    public GameObject StarDust;
    

    
    // Start is called before the first frame update
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        audiom = FindObjectOfType<AudioManager>();
        GM = FindObjectOfType<GameM>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D col2d)
    {
        if (col2d.tag == "Enemy")
        {

            Instantiate(playerdieEff, col2d.transform.position, transform.rotation);
            Instantiate(eff, col2d.transform.position, transform.rotation);
            audiom.PlayEat();
            col2d.GetComponent<Animator>().SetTrigger("Touched");
            Destroy(col2d.gameObject);
		    Destroy(gameObject);

            // Target is raised before StartButtonShowup so its comparison counts this enemy.
            FindObjectOfType<GameM>().Target++;
            FindObjectOfType<GameM>().StartButtonShowup();

        }


        if (col2d.tag == "DeadZone")
            {
            
             audiom.PlayDie();
             GM.GameOverStartButton();
             // The revive is subtracted after GameOverStartButton has checked the count, so the
             // count can drop below zero once the game is over.
             FindObjectOfType<GameM>().Revivetime -= 1;
             FindObjectOfType<UIController>().CheckRtime();
  
            Destroy(gameObject);
         
            Instantiate(eff, col2d.transform.position, transform.rotation);
         }

        if (col2d.tag =="Spike")
        {
            audiom.PlayDie();
            GM.GameOverStartButton();
            FindObjectOfType<GameM>().Revivetime -= 1;
            FindObjectOfType<UIController>().CheckRtime();
        
            Destroy(gameObject);

            Instantiate(eff, col2d.transform.position, transform.rotation);
        }

        if (col2d.tag == "Grass")
        {
            Instantiate(grassEff, col2d.transform.position, transform.rotation);
        }
        if (col2d.tag == "Star")
        {
            audiom.PlayEat();
            rig.velocity = Vector2.zero;
            Destroy(col2d.gameObject);
            // Onwall lets SwipeScript accept another throw while the player is stopped in mid-air.
            FindObjectOfType<SwipeScript>().Onwall = true;
            Instantiate(StarDust, transform.position, transform.rotation);
            StartCoroutine(SlowdownTime());

        }
    }

    public IEnumerator SlowdownTime()
    {
        // At scale 0.2 the 0.25 s scaled wait lasts about 1.25 s of real time.
        Time.timeScale = 0.2f;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
        GM.bg.SetTrigger("Slow");
        yield return new WaitForSeconds(0.25f);
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
        GM.bg.SetTrigger("Normal");
    }
}
