/*
 * Runs a level's stage flow. CheckStages shows the stage object whose index equals `stage`, hides
 * the others and records where the Star objects sit so ResetAllStars can respawn any that were
 * eaten. StartButtonShowup runs after an enemy is eaten and GameOverStartButton after the player
 * dies. Both compare Target with ClearedTarget for the current stage, then retry, advance to the
 * next stage, or finish the game. Finishing saves Stagesave through Playerstat and reloads
 * Stagename. Every branch also returns the time scale and background animator to normal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameM : MonoBehaviour
{
    public GameObject[] spikes;
    public GameObject spikesdie;
    public GameObject Starperfab;

    public Vector3 positionRecord;
    public Vector3[] StarsPlace;

    public GameObject[] Stars;
    public GameObject StarDust;

    public GameObject[] enemy_Target;
    public GameObject eff;

    public Animator bg;
    public Animator nextStage;

    public float Revivetime;
    public float Stagesave;
    public GameObject StartButton;

    public bool NextStage;
    public string Stagename;
    bool ReadytoCleared;

    public float[] ClearedTarget;
    public float Target;
    public float stage;

    public GameObject[] stages;

    AudioManager audiom;
    Playerstat player;

    void Start()
    {
        player = FindObjectOfType<Playerstat>();
        // The starting revive count comes from saved data; PlayerSlime lowers this copy, not the
        // saved value.
        Revivetime = player.Rtime;
        bg = GameObject.FindGameObjectWithTag("Blur").GetComponent<Animator>();
        audiom = FindObjectOfType<AudioManager>();
        stage = 0;
        StartCoroutine(CheckStages());
    }

    public void StartButtonShowup()
    {
        // Target counts enemies eaten in this stage; for example, with ClearedTarget[stage] = 3,
        // the third enemy makes Target 3 and takes the clear branch below.
        if (Target < ClearedTarget[(int)stage])
        {
            ResetAllStars();
            StartCoroutine(CheckStages());
        }
        else if (Target >= ClearedTarget[(int)stage])
        {
            // ReadytoCleared is set by CheckStages only when the last stage is shown, so this
            // branch means the stage was not the final one.
            if (!ReadytoCleared)
            {
                
                DestroyAll();
                audiom.Playstageclear();
                nextStage.SetTrigger("NextStage");
                Target = 0;
                stage++;
                StartCoroutine(CheckStages());

            }
            else
            {
                
                // After the final stage, stage++ moves past the last index, so CheckStages leaves
                // every stage object as it is while goBack saves progress and reloads the scene.
                GetandDestroy();
                stage++;
                Target = 0;
                DestroyAll();
                StartCoroutine(CheckStages());
                nextStage.SetTrigger("Clear");
                audiom.PlayGameClear();
                StartCoroutine(goBack());
            }
        }
    }
    public void GameOverStartButton()
    {
        if (Target < ClearedTarget[(int)stage])
        {
            // PlayerSlime lowers Revivetime only after this call, so this sees the count before
            // the death is subtracted; with a count of 3, the first three deaths retry and the
            // fourth ends the game.
            if (Revivetime > 0)
            {
                StartButton.SetActive(true);
                ResetAllStars();
                FindObjectOfType<UIController>().CheckRtime();
            }

            else if (Revivetime <= 0)
            {
                GetandDestroy();
                Revivetime = 0;
                FindObjectOfType<UIController>().CheckRtime();
                StartCoroutine(Gameover());
                DestroyAll();
            }
        }
        else if (Target >= ClearedTarget[(int)stage])
        {
            if (!ReadytoCleared)
            {

                DestroyAll();
                audiom.Playstageclear();
                nextStage.SetTrigger("NextStage");
                Target = 0;
                stage++;
                StartCoroutine(CheckStages());

            }
            else
            {

                GetandDestroy();
                stage++;
                Target = 0;
                DestroyAll();
                StartCoroutine(CheckStages());
                nextStage.SetTrigger("Clear");
                audiom.PlayGameClear();
                StartCoroutine(goBack());
            }
        }


    }
    /// <summary>
    /// Destroy is deferred until the end of the frame, so each object's position can still be read
    /// after the Destroy call to place its effect.
    /// </summary>
    public void GetandDestroy()
    {
        spikes = GameObject.FindGameObjectsWithTag("Spike");
        if (spikes != null)
        {
            for (int j = 0; j < spikes.Length; j++)
            {
                Destroy(spikes[j].gameObject);
                Debug.Log("destroyallSpikes");
                Instantiate(spikesdie, spikes[j].transform.position, transform.rotation);
            }
        }

        Stars = GameObject.FindGameObjectsWithTag("Star");
        if (Stars != null)
        {
            for (int j = 0; j < Stars.Length; j++)
            {
                
                Destroy(Stars[j].gameObject);
                
                
                
                Instantiate(StarDust, Stars[j].transform.position, transform.rotation);
            }
        }
        enemy_Target = GameObject.FindGameObjectsWithTag("Enemy");
        if (enemy_Target != null)
        {
            for (int i = 0; i < enemy_Target.Length; i++)
            {
                Destroy(enemy_Target[i].gameObject);
                Instantiate(eff, enemy_Target[i].transform.position, transform.rotation);
            }
        }
        GameObject[] Buttons = GameObject.FindGameObjectsWithTag("Button");
        if (Buttons != null)
        {
            for (int j = 0; j < Buttons.Length; j++)
            {
                Destroy(Buttons[j].gameObject);
                Instantiate(eff, Buttons[j].transform.position, transform.rotation);
            }
        }
    }
    public IEnumerator CheckStages()
    {
        bool cleared = true;
        // A stage index below the current one is hidden before the one-second wait, and one above
        // it only after the wait.
        for (int i = 0; i < stages.Length; i++)
        {
            if (stage == i)
            {
                yield return new WaitForSeconds(1f);
                if (i < stages.Length)
                {
                    StartButton.SetActive(true);
                }
                else if (i >= stages.Length)
                {
                    StartButton.SetActive(false);
                    
                }
                stages[i].SetActive(true);
                // StarsPlace is filled by index, so it needs at least as many entries as there are
                // Star objects in the active stage.
                if (Stars != null)
                {
                    Stars = GameObject.FindGameObjectsWithTag("Star");
                    for (int j = 0; j < Stars.Length; j++)
                    {
                        positionRecord = Stars[j].transform.position;
                        StarsPlace[j] = positionRecord;
                    }
                }
                NextStage = false;
                if (stage == (stages.Length - 1))
                {
                    ReadytoCleared = true;
                }
            }
            else
            {
                // Once stage is past the last index, the loop leaves every stage object untouched
                // instead of hiding it.
                if ((stage >= stages.Length) && cleared)
                {
                    continue;
                }
                stages[i].SetActive(false);
            }


        }

    }

    public IEnumerator Gameover()
    {
        yield return new WaitForSeconds(0.8f);
        // Reloads Stagename after a short delay so the death effects can play.
        SceneManager.LoadScene(Stagename);
    }
    public IEnumerator goBack()
    {

        bg.SetTrigger("Normal");
        // Time is restored before the wait, so the 1.5 seconds run at normal speed.
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        Debug.Log("goback");
        // StageSave writes only when Stagesave is higher than the saved stage count.
        player.StageSave(Stagesave);
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(Stagename);
    }

    public void DestroyAll()
    {
        // Stars are removed without a dust effect, unlike in GetandDestroy.
        Stars = GameObject.FindGameObjectsWithTag("Star");
        
        for (int j = 0; j < Stars.Length; j++)
        {
            
            Destroy(Stars[j].gameObject);
           
        }
        bg.SetTrigger("Normal");
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
    }
    public void ResetAllStars()
    {
        bg.SetTrigger("Normal");
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        
        for (int j = 0; j < Stars.Length; j++)
        {
            // A destroyed Unity object compares equal to null, so only eaten stars are respawned,
            // each at the position recorded for its index.
            if (Stars[j] == null)
            {
                Stars[j] = Instantiate(Starperfab, StarsPlace[j], Starperfab.transform.rotation);

            }


        }
    }

}
